// The code picks colours, tiers and spawn chances by position: keep the orders.
public enum GameDomain { NotSet, Tutorial, Singleplayer, Multiplayer }

/// <summary>
/// Undefined is last here but first in ItemColour, so the same colour has different numbers in the
/// two enums: Blue is 0 as a PlayerColour and 1 as an ItemColour, and a plain cast between them
/// shifts colours by one.
/// </summary>
public enum PlayerColour { Blue, Green, Red, Yellow, Gray, Undefined }

public enum ItemColour { Undefined, Blue, Green, Red, Yellow, Rainbow }

/// <summary>
/// RandomInEnum picks among the first members by count: Value&lt;ItemType&gt;(4) gives only
/// Expander, Coin, Debuff or Powerup.
/// </summary>
public enum ItemType { Expander, Coin, Debuff, Powerup, FlagEU, FlagUK, Rainbow }

public enum ObstacleType { Obstacle, Recolourer }

public enum Direction { Up, Down }

public enum InputMethod { TOUCH, MOUSEKEYBOARD, CONTROLLER }

public enum ControllerButtons { UP, DOWN, LEFT, RIGHT, BUTA, BUTB, BUTX, BUTY, LEFTTOP, RIGHTTOP, LAS_BUTTON, RAS_BUTTON, PAUSE }

public enum ControllerAnalogs { LEFTX, LEFTY, RIGHTX, RIGHTY, LEFTTRIGGER, RIGHTTRIGGER }

public enum ControllerDescription { NvidiaController, LogitechF710, LogitechRumblePad, XBOXOne, XBOXGeneric, XBOX360, Afterglow, NykoPlaypad, NykoPlaypadPro, NykoCygnus, AndroidTV, RazerServal, Blank }

public enum PrizeTier { Common, Uncommon, Rare, Epic, Legendary }

public enum QuestTask { CollectCoins, CollectItems, Colorize, CrashIntoPlayer, EvadeObstacles, NoCrash, OneManShow, Survive }

public enum AbilityCategory { itemMagnet, coinMagnet, itemMultiplier, coinMultiplier, everythingRainbow, everythingCoin, coinForClone, invulnerability, obstacleSlowdown, rainbowDrop, coinDrop }

public enum AbilityUpgrading { Duration, TriggerNumber, Effect }

public enum RessurectState { Waiting, Ressurect, Die }
