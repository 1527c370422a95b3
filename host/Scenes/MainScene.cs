/*
 * Builds the main menu scene in code: a fade overlay, a MainController with the character list,
 * input and RPG managers, and one canvas. The canvas holds the menu, HUD, pause, resurrection and
 * game-over parts, and each is wired into a GameUI component on the canvas. Helper methods below
 * build the menu's pop-up panels, the statistics grid, the experience bar and the tutorial
 * templates. Construction order matters: the click sound is attached only once every menu button
 * exists, and the game-over children are made in the order GameUI relies on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Host
{
    static partial class Scenes
    {
        // The MainScene scene, as its scene file would hold it: managers and the UI canvas
        // (menu, HUD, pause, resurrection, game over, panels). Gameplay (players, the camera riding with them,
        // spawners, QuestManager, ScoreManager and the score texts) comes with the Game scenes, loaded additively by MainController.
        public static void MainScene()
        {
            Ui.Make<EventSystem>("EventSystem");
            var fade = Ui.Obj("Fade", null, typeof(GUITexture));
            // SceneFadeInOut goes on the object created with a GUITexture component.
            Ui.Add<SceneFadeInOut>(fade);

            // Managers
            var main = Ui.Make<MainController>("MainController");
            main.characterListCSV = Ui.Csv(Host.Game.CharacterList);
            var managers = Ui.Obj("Managers").transform;
            Ui.Make<GameInput>("GameInput", managers);
            Ui.Make<PadController>("PadController", managers);
            Ui.Make<InputVariant>("InputVariant", managers);
            var rpg = Ui.Make<RPGManager>("RPGManager", managers);
            // The ability tutorial is built from AbilityTutorial below as an asset through
            // Engine.Asset, so RPGManager holds a template rather than a scene object.
            rpg.abilityTutorialPrefab = Engine.Asset(AbilityTutorial);

            var canvas = Ui.Canvas("Canvas").transform;
            // CoinManager sits among the managers, while its display label is placed directly on
            // the canvas.
            var coins = Ui.Make<CoinManager>("CoinManager", managers);
            coins.display = Ui.Label("Coins", canvas);

            var questPanel = Ui.Make<QuestPanel>("QuestPanel", canvas);
            questPanel.panelAnim = Ui.Add<Animator>(questPanel.gameObject);
            questPanel.descriptionText = Ui.Label("QuestDescription", questPanel.transform);
            questPanel.fill = Ui.Image("QuestFill", questPanel.transform);

            var gameUI = Ui.Add<GameUI>(canvas.gameObject);

            // Main menu
            var menu = Ui.Obj("MainMenu", canvas).transform;
            gameUI.MainMenuUI = menu.gameObject;
            Ui.Button("Play", menu, gameUI.StartGame);
            var characters = Ui.Button("Characters", menu, gameUI.OpenCharacters).gameObject;
            Ui.Add<Animator>(characters);
            Ui.Add<ButtonCharacters>(characters);
            Ui.Button("Singleplayer", menu, gameUI.OpenSingleplayer);
            Ui.Button("Multiplayer", menu, gameUI.OpenMultiplayer);
            Ui.Button("MultiplayerCharacters", menu, gameUI.OpenCharactersMultiplayer);
            Ui.Button("Achievements", menu, gameUI.OpenAchievements);
            Ui.Button("Leaderboards", menu, gameUI.OpenLeaderboards);
            // The language button is made without a click action. LanguageButton and its Image are
            // added first, and then NextLanguage is attached as a persistent listener.
            var language = Ui.Button("Language", menu);
            var languageButton = Ui.Add<LanguageButton>(language.gameObject);
            languageButton.buttonImage = Ui.Add<Image>(language.gameObject);
            language.onClick.AddPersistentListener(languageButton.NextLanguage);
            // Each Panel call puts its opening button into the menu, so these buttons also get the
            // click sound below.
            Panel("Settings", canvas, menu, SettingsPanel);
            Panel("Statistics", canvas, menu, StatisticsPanel);
            Panel("Credits", canvas, menu, CreditsPanel);
            // The Quit panel's fill adds a QuitPopup to the panel and binds its Exit method to an
            // Exit button inside the panel.
            Panel("Quit", canvas, menu, panel => Ui.Button("Exit", panel, Ui.Add<QuitPopup>(panel.gameObject).Exit));
            var click = Ui.Add<UIClick>(menu.gameObject);
            // This must run after the last menu button is made; passing true also collects
            // inactive children. Close buttons live in panels under the canvas, not under the
            // menu, so they get no click sound.
            foreach (Button button in menu.gameObject.GetComponentsInChildren<Button>(true))
                button.onClick.AddPersistentListener(click.SoundClick);

            // In-game HUD and pause
            var hud = Ui.Obj("HUD", canvas).transform;
            hud.gameObject.SetActive(false);
            gameUI.HUD = hud.gameObject;
            Ui.Add<CollectibleImageSwitcher>(Ui.Image("HudItem", hud).gameObject);
            var pausePanel = Ui.Obj("PausePanel", canvas);
            pausePanel.SetActive(false);
            var pause = Ui.Add<Pause>(pausePanel);
            pause.musicMute = Ui.Snapshot("MusicMute");
            pause.musicPlaying = Ui.Snapshot("MusicPlaying");
            pause.soundMute = Ui.Snapshot("SoundMute");
            pause.soundPlaying = Ui.Snapshot("SoundPlaying");
            pause.countdown = Ui.Label("Countdown", pausePanel.transform, "II");
            Ui.Button("Resume", pausePanel.transform, pause.UnpauseMe);
            // The pause menu button carries two listeners, added in this order: pause.BackToMenu,
            // then gameUI.Restart.
            var home = Ui.Button("PauseMenu", pausePanel.transform, pause.BackToMenu);
            home.onClick.AddPersistentListener(gameUI.Restart);
            var pauseButton = Ui.Button("Pause", hud, pause.PauseMe);
            gameUI.pauseButton = pauseButton.gameObject;
            // DisablePause sits on the pause panel and is given the HUD's pause button.
            Ui.Add<DisablePause>(pausePanel).pauseButton = pauseButton;

            // Resurrection
            var ressurect = Ui.Obj("Ressurection", canvas);
            ressurect.SetActive(false);
            Ui.Add<Animator>(ressurect);
            var ressurection = Ui.Add<Ressurection>(ressurect);
            gameUI.ressurectPanel = ressurection;
            ressurection.slider = Ui.Make<Slider>("RessurectTimer", ressurect.transform);
            ressurection.background = Ui.Add<Image>(ressurect);
            ressurection.panelVideo = Ui.Button("RessurectVideo", ressurect.transform, ressurection.RessurectVideo).gameObject;
            ressurection.panelCoins = Ui.Button("RessurectCoins", ressurect.transform, ressurection.RessurectCoins).gameObject;
            Ui.Button("RessurectSkip", ressurect.transform, ressurection.IncreaseSpeed);
            // The app-pause handler on the canvas holds both the pause component and the
            // resurrection panel.
            var appPause = Ui.Add<PauseOnAppPause>(canvas.gameObject);
            appPause.pauseObject = pause;
            appPause.ressurectPanel = ressurection;

            // Game over (GameUI selects its third child)
            var over = Ui.Obj("GameOver", canvas).transform;
            over.gameObject.SetActive(false);
            gameUI.GameOverUI = over.gameObject;
            // ExperienceBar, Quests and Restart are created first, second and third under
            // GameOver, so Restart is the third child. Adding a child before any of them changes
            // which object GameUI picks.
            ExperienceBar(over);
            var questsDone = Ui.Make<QuestFillBar>("Quests", over);
            questsDone.textQuestsDone = Ui.Label("QuestsDone", questsDone.transform);
            questsDone.fill = Ui.Image("QuestsFill", questsDone.transform);
            // The maxed-out effect is a separate asset with a RectTransform, not a child of the
            // bar.
            questsDone.effectMaxedOut = Engine.Asset(() => Ui.Obj("QuestsMaxedOut", null, typeof(RectTransform)));
            Ui.Button("Restart", over, gameUI.Restart);
            var items = Ui.Add<GameOverMenuItems>(over.gameObject);
            items.panelQuests = questsDone.gameObject;
            items.gift = Ui.Make<CoinGift>("Gift", over);
            Ui.Add<Animator>(items.gift.gameObject);
            items.gift.button = Ui.Button("FreeCoins", items.gift.transform, items.OpenLotteryCoins);
            items.gift.text = Ui.Label("GiftTimer", items.gift.transform);
            items.panelGift = items.gift.gameObject;
            items.ad = Ui.Make<VideoAd>("Ad", over);
            items.panelAd = items.ad.gameObject;
            Ui.Button("WatchAd", items.panelAd.transform, items.StartAd);
            items.panelLottery = Ui.Obj("Lottery", over);
            var lottery = Ui.Button("OpenLottery", items.panelLottery.transform, items.OpenLottery);
            // The lottery button gets a CharacterLotteryButton that holds the button itself and a
            // CoinsMissing label.
            items.lotteryButton = Ui.Add<CharacterLotteryButton>(lottery.gameObject);
            items.lotteryButton.button = lottery;
            items.lotteryButton.coinsMissingText = Ui.Label("CoinsMissing", lottery.transform);
            items.panelLike = Ui.Obj("Like", over);
            Ui.Button("RateApp", items.panelLike.transform, items.ToTheAppstore);
            items.particleCoins = Ui.Make<ParticleSystem>("CoinParticles", over).gameObject;
            items.particleCoins.SetActive(false);

            // Upsell of a locked character or a bundle (every 4th game over), bought through the store
            Ui.Make<StoreManager>("StoreManager", managers).IAPListCSV = Ui.Csv("IAP");
            var upsale = Ui.Make<CharacterUpsale>("Upsale", over);
            upsale.panel = Ui.Obj("UpsalePanel", upsale.transform);
            upsale.panel.SetActive(false);
            upsale.image = Ui.Image("UpsaleImage", upsale.panel.transform);
            upsale.nameText = Ui.Label("UpsaleName", upsale.panel.transform);
            upsale.priceText = Ui.Label("UpsalePrice", upsale.panel.transform);
            upsale.bonusText = Ui.Label("UpsaleBonus", upsale.panel.transform, "+100").gameObject;
            upsale.coinParticles = Ui.Make<ParticleSystem>("UpsaleCoinParticles", over).gameObject;
            upsale.coinParticles.SetActive(false);
            // The render template is a camera with an empty CharacterHolder child, built as an
            // asset.
            upsale.prefabRender = Engine.Asset(() =>
            {
                var render = Ui.Make<Camera>("UpsaleRender");
                Ui.Obj("CharacterHolder", render.transform);
                return render.gameObject;
            });
            Ui.Button("Buy", upsale.panel.transform, upsale.Buy);
            // Closing only hides the upsale panel; the Upsale object itself stays active.
            Ui.Button("UpsaleClose", upsale.panel.transform, () => upsale.panel.SetActive(false));
            var overCharacters = Ui.Button("GameOverCharacters", over, gameUI.OpenCharacters).gameObject;
            Ui.Add<Animator>(overCharacters);
            Ui.Add<ButtonCharacters>(overCharacters);
        }

        // A hidden panel under the canvas, opened by a menu button of its name and closed by its Close button.
        static void Panel(string name, Transform canvas, Transform menu, System.Action<Transform> fill)
        {
            var panel = Ui.Obj(name + "Panel", canvas);
            panel.SetActive(false);
            // Both lambdas capture the same panel. The opening button goes into the menu and the
            // Close button goes inside the panel.
            Ui.Button(name, menu, () => panel.SetActive(true));
            Ui.Button(name + "Close", panel.transform, () => panel.SetActive(false));
            // fill runs last, so the panel's own content comes after its Close button among its
            // children.
            fill(panel.transform);
        }

        static void SettingsPanel(Transform panel)
        {
            // Settings applies the saved choices on Start, so it stands beside the panel, active when the menu loads;
            // its toggles' listeners are off until then, as the scene file holds them.
            var settings = Ui.Make<Settings>("SoundSettings", panel.parent);
            // The four audio mixer snapshots match the ones the pause panel receives.
            settings.musicMute = Ui.Snapshot("MusicMute");
            settings.musicPlaying = Ui.Snapshot("MusicPlaying");
            settings.soundMute = Ui.Snapshot("SoundMute");
            settings.soundPlaying = Ui.Snapshot("SoundPlaying");
            settings.toggleMusic = Ui.Toggle("MusicOff", panel, false, settings.ToggleMusic, UnityEventCallState.Off);
            settings.toggleSound = Ui.Toggle("SoundOff", panel, false, settings.ToggleSound, UnityEventCallState.Off);
        }

        static void StatisticsPanel(Transform panel)
        {
            // Makes four Statistics blocks, one per mode and span. Each name joins Single or Multi
            // with the span's enum name, for example SingleDaily or MultiAllTime, and that name
            // prefixes every label in the block.
            foreach (GameDomain mode in new[] { GameDomain.Singleplayer, GameDomain.Multiplayer })
                foreach (Statistics.Span span in new[] { Statistics.Span.Daily, Statistics.Span.AllTime })
                {
                    string name = (mode == GameDomain.Singleplayer ? "Single" : "Multi") + span;
                    var stats = Ui.Make<Statistics>(name, panel);
                    stats.span = span;
                    stats.mode = mode;
                    stats.bestScore = Ui.Label(name + "BestScore", stats.transform);
                    stats.gamesPlayed = Ui.Label(name + "GamesPlayed", stats.transform);
                    stats.averageScore = Ui.Label(name + "AverageScore", stats.transform);
                    stats.clonesCrashed = Ui.Label(name + "ClonesCrashed", stats.transform);
                    stats.itemsCollected = Ui.Label(name + "ItemsCollected", stats.transform);
                    // Only the two singleplayer blocks get a QuestsCompleted label; the
                    // multiplayer blocks leave questsCompleted unassigned here.
                    if (mode == GameDomain.Singleplayer)
                        stats.questsCompleted = Ui.Label(name + "QuestsCompleted", stats.transform);
                }
        }

        static void CreditsPanel(Transform panel)
        {
            // Credits goes on the panel itself, and its three link methods are bound to buttons on
            // the panel.
            var credits = Ui.Add<Credits>(panel.gameObject);
            Ui.Button("PrivacyPolicy", panel, credits.OpenPrivacyPolicy);
            Ui.Button("Webpage", panel, credits.OpenWebpage);
            Ui.Button("StorePage", panel, credits.OpenStorePage);
        }

        static void ExperienceBar(Transform parent)
        {
            var bar = Ui.Make<ExperienceBar>("ExperienceBar", parent);
            bar.slider = Ui.Make<Slider>("ExperienceSlider", bar.transform);
            bar.amount = Ui.Label("Experience", bar.transform);
            bar.collectedItem = Ui.Image("CollectedItem", bar.transform);
            // Five stars named Star1 to Star5, each with an Animator that starts disabled.
            bar.stars = new Image[5];
            for (int i = 0; i < 5; i++)
            {
                bar.stars[i] = Ui.Image("Star" + (i + 1), bar.transform);
                Ui.Add<Animator>(bar.stars[i].gameObject).enabled = false;
            }
            // Yellow is the active star colour and gray the inactive one.
            bar.colourActive = Color.yellow;
            bar.colourInactive = Color.gray;
        }

        // The ability tutorial that RPGManager instantiates on the first run with an ability.
        static GameObject AbilityTutorial()
        {
            var tutorial = Ui.Make<TutorialAbilities>("AbilityTutorial");
            var root = tutorial.transform;
            // The CanvasGroup sits on the tutorial root, so it covers the background, popup,
            // reactivation button and powerup image together.
            tutorial.group = Ui.Add<CanvasGroup>(tutorial.gameObject);
            tutorial.background = Ui.Image("AbilityTutorialBackground", root).gameObject;
            tutorial.popup = Ui.Obj("AbilityTutorialPopup", root);
            tutorial.tutorialText = Ui.Label("AbilityTutorialText", tutorial.popup.transform);
            Ui.Button("AbilityContinue", tutorial.popup.transform, tutorial.Continue);
            // The popup's continue button and the reactivation button both call Continue.
            tutorial.reactivationButton = Ui.Button("AbilityReactivation", root, tutorial.Continue).gameObject;
            tutorial.powerupImage = Ui.Image("AbilityPowerup", root).gameObject;
            return tutorial.gameObject;
        }

        // The quest tutorial that QuestManager instantiates once enough runs have been played.
        static GameObject QuestTutorial()
        {
            var tutorial = Ui.Make<TutorialQuests>("QuestTutorial");
            // Holds only a text label and one continue button, with no background, canvas group or
            // reactivation button.
            tutorial.tutorialText = Ui.Label("QuestTutorialText", tutorial.transform);
            Ui.Button("QuestContinue", tutorial.transform, tutorial.Continue);
            return tutorial.gameObject;
        }
    }
}
