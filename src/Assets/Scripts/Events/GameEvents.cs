// PlayerManagerSingle names these events without a using line of its own.
global using Floaties.Events;
using UnityEngine;

namespace Floaties.Events
{
    /// <summary>
    /// EventManager dispatches on the exact runtime type of a raised event, so a listener added for
    /// GameEvent, or for any base class, never receives its subclasses.
    /// </summary>
    public class GameEvent { }

    /// <summary>
    /// These carry no data: raising one only signals that the moment happened.
    /// </summary>
    public class GameStartEvent : GameEvent { }
    public class GameOverEvent : GameEvent { }
    public class HidePauseEvent : GameEvent { }
    public class RessurectQueryEvent : GameEvent { }
    public class RecolouredEvent : GameEvent { }

    /// <summary>
    /// One instance goes to every listener of a Raise in turn, and its fields are public and
    /// writable, so a listener that changes them changes what later listeners see.
    /// </summary>
    public class CollectedItemEvent : GameEvent
    {
        /// <summary>
        /// Ability counts only Powerup here; other item types leave its counter untouched.
        /// </summary>
        public ItemType collectedItem;
        public ItemColour collectedColour;
        public PlayerColour whoCollectedItem;

        public CollectedItemEvent(ItemType collectedItem, ItemColour collectedColour, PlayerColour whoCollectedItem)
        {
            this.collectedItem = collectedItem;
            this.collectedColour = collectedColour;
            this.whoCollectedItem = whoCollectedItem;
        }
    }

    public class LifeLostEvent : GameEvent
    {
        public Vector3 position;
        public PlayerColour colour;

        public LifeLostEvent(Vector3 position, PlayerColour colour)
        {
            this.position = position;
            this.colour = colour;
        }
    }

    public class EmitParticlesEvent : GameEvent
    {
        public Vector3 position;
        public PlayerColour colour;

        public EmitParticlesEvent(Vector3 position, PlayerColour colour)
        {
            this.position = position;
            this.colour = colour;
        }
    }

    public class ColorizeEvent : GameEvent
    {
        public PlayerColour colour;
        public ColorizeEvent(PlayerColour colour) { this.colour = colour; }
    }

    public class ScoreUpdateEvent : GameEvent
    {
        public int score;
        public ScoreUpdateEvent(int score) { this.score = score; }
    }

    public class PlayerCountChangedEvent : GameEvent
    {
        public int numberOfPlayers;
        public PlayerCountChangedEvent(int numberOfPlayers) { this.numberOfPlayers = numberOfPlayers; }
    }

    public class RessurectResultEvent : GameEvent
    {
        public RessurectState state;
        public RessurectResultEvent(RessurectState state) { this.state = state; }
    }

    public class PurchaseSuccessfulEvent : GameEvent
    {
        public IAPInfo purchaseInfo;
        public PurchaseSuccessfulEvent(IAPInfo purchaseInfo) { this.purchaseInfo = purchaseInfo; }
    }

    public class InvulnerabilityEvent : GameEvent
    {
        public bool active;
        public InvulnerabilityEvent(bool active) { this.active = active; }
    }

    public class ObstacleSpeedEvent : GameEvent
    {
        /// <summary>
        /// A speed percentage, not a reduction: ObstacleSlower sends 100 - percentSlower while
        /// active (30 gives 70) and sends 100 again when the ability ends.
        /// </summary>
        public int percent;
        public ObstacleSpeedEvent(int percent) { this.percent = percent; }
    }

    public class InputChangeEvent : GameEvent
    {
        public InputMethod inputMethod;
        public InputChangeEvent(InputMethod inputMethod) { this.inputMethod = inputMethod; }
    }
}
