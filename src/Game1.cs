/*
 * Runs the game as a frame-by-frame state machine in a 1280x720 window. Update reads every gamepad
 * and the keyboard, then switches on Program.CurrentGameMode to one Update* method that changes
 * timers, menu selections and the mode itself; Draw switches on the same mode to a matching Draw*
 * method. Intro and gameplay frames are drawn into the 320x480 top-left corner of an off-screen
 * render target and then scaled onto the back buffer inside a cabinet frame, while menus draw
 * straight to the back buffer over two cabinet panels and sliding menu bars. Button presses are
 * detected by comparing this frame's pad and keyboard states with copies saved at the end of the
 * previous Update, so those copies must be stored after the mode logic has run. Options are kept
 * as a three-line text file in a storage container chosen on the title screen, and most shared
 * state lives in static members of Program.
 */
using FirebaseEncryptionLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.IO;

namespace BadCaterpillar
{
    /// <summary>
    /// Holds the screen, menu, timer and animation state for the front end. Gameplay itself lives
    /// in Program.CurrentPlayer and Program.CurrentLevel, which this class only creates, resets,
    /// updates and draws.
    /// </summary>
    public class Game1 : Game
    {

        /// <summary>
        /// Panel speed in pixels per second. At this rate the panels cover the 200-pixel opening
        /// distance in 200 / 150 ≈ 1.33 seconds, and CloseBlinds brings them back from -200 to 0 in
        /// the same time.
        /// </summary>
        private const float CABINET_OPEN_SPEED = 150.0f;
        /// <summary>
        /// The first panel must reach -200 before UpdateNormalGame starts running the player and
        /// level. Until then play is frozen while the panels slide apart.
        /// </summary>
        private const float CABINET_END_POSITION = 200.0f;

        /// <summary>
        /// Counts down from ELNORIA_INTRO_TIME in seconds and doubles as the splash image's colour
        /// multiplier. The image therefore only starts to fade once the timer drops below 1.
        /// </summary>
        private float elnoRiaIntroTimer = 3.0f;
        private const float ELNORIA_INTRO_TIME = 3.0f;
        
        /// <summary>
        /// Length in seconds of the three-slide intro. DrawIntro shows each slide for 4 seconds as
        /// introEnemiesTimer falls from 12 to 0.
        /// </summary>
        private const float INTRO_TIME = 12.0f;
        
        /// <summary>
        /// Scale of the pulsing start prompt. UpdateTextPulsing keeps it near the 1.0 to 1.5 range,
        /// and startButtonScaleUp says which way it is moving.
        /// </summary>
        private float startButtonScale = 1.0f;
        private bool startButtonScaleUp = true;

        private const float FILE_SAVE_INITIAL_TIME = 2.0f;
        /// <summary>
        /// Seconds that down has been held on a menu. UpdateMenuHeld grows it and the menu handlers
        /// reset it to zero each time they step, which gives auto-repeat.
        /// </summary>
        private float menuDownHeld = 0.0f;
        /// <summary>
        /// Same held timer as menuDownHeld, for the up direction.
        /// </summary>
        private float menuUpHeld = 0.0f;

        /// <summary>
        /// Auto-repeat period for a held up or down. At 60 frames per second (about 0.0167 s per
        /// frame) a held timer passes 0.15 after nine or ten frames, depending on float rounding,
        /// so a held direction steps roughly six times a second.
        /// </summary>
        private const float MENU_SCROLL_TIME = 0.15f;
        /// <summary>
        /// Leftmost resting X of the menu bars. At MENU_SLIDE_SPEED the bars cover the 1390 pixels
        /// from here to 0 in 0.695 seconds.
        /// </summary>
        private const float MENU_FULL_LEFT_POSITION = -1390.0f;
        private const float MENU_SLIDE_SPEED = 2000.0f;
        /// <summary>
        /// Set to INTRO_TIME only in Initialize, so the three-slide intro counts down once per run.
        /// </summary>
        private float introEnemiesTimer;
        /// <summary>
        /// Horizontal position of every menu bar drawn by DrawCabinet. UpdateMenuSlide moves it
        /// between MENU_FULL_LEFT_POSITION and 0.
        /// </summary>
        private float menuXPosition = MENU_FULL_LEFT_POSITION;

        /// <summary>
        /// Starting value of selectShipQuoteTimer. Like the splash timer it is used as a colour
        /// multiplier, so the quote stays fully opaque for about two seconds and fades during the
        /// last one.
        /// </summary>
        private const float SELECT_SHIP_TIME = 3.0f;
        /// <summary>
        /// Which of the eight promotion pages DrawOtherGames shows. UpdateOtherGames cycles it from
        /// 1 to 8, and it keeps its value when the screen is left, so a return resumes on the same
        /// page.
        /// </summary>
        private int otherGamesPage = 1;

        private Texture2D cabinetBackground1, cabinetBackground2, elnoriaIntro, pausedTexture, backBackground, yBackground;
        private Texture2D toggleOn, toggleOff, credits, highScores, highScoresBig, introEnemies, introItems, introControls, menuBar, nextGameBackground;
        private Texture2D otherGamesAbductionAction, otherGamesNasty, otherGamesHypership, otherGamesHypershipStill, otherGamesTriviaOrDie, otherGamesTriviaOrDieME , otherGamesVolchaos, otherGames2D, pressStart, buyNowBackground;
        private Texture2D selectShip1, selectShip2, selectShip3, selectShip4, selectShipBorder, selectShipTrialMode, selectShipQuoteUp, selectShipQuoteDown, upsell, acBackground, acBackgroundBig;

        private AudioEngine audioEngine;
        private WaveBank waveBank;

        /// <summary>
        /// Selected row on the options screen. Its default value 0 is not a named member, so
        /// UpdateMainMenu sets it to SoundEffectVolume when the options screen is entered.
        /// </summary>
        private OptionsMenuOption currentOptionMenuOption;

        /// <summary>
        /// Raw states of the four pads, read every frame. The All* input helpers scan these so that
        /// any pad can act on the intro and title screens, and ControllerDisconnected reads them
        /// too.
        /// </summary>
        private GamePadState player1GamePadState;
        private GamePadState player2GamePadState;
        private GamePadState player3GamePadState;
        private GamePadState player4GamePadState;
        /// <summary>
        /// Copies of the pad states from the end of the previous Update. A button that is down now
        /// but was not down here counts as a fresh press.
        /// </summary>
        private GamePadState previousPlayer1GamePadState;
        private GamePadState previousPlayer2GamePadState;
        private GamePadState previousPlayer3GamePadState;
        private GamePadState previousPlayer4GamePadState;

        /// <summary>
        /// When set, this lets UpdateNormalGame run one gameplay step even while paused. It is
        /// cleared after that step.
        /// </summary>
        private bool moveOneFrame = false;

        /// <summary>
        /// Back-buffer clear colour behind the scaled game view during play.
        /// </summary>
        private Color cabinetColor;

        /// <summary>
        /// Set when the player skips the quote with A or Start. It doubles the rate at which the
        /// quote timer counts down.
        /// </summary>
        private bool fastUpdateShipQuote = false;
        private float selectShipQuoteTimer = 0.0f;
        /// <summary>
        /// Two-line quote text chosen by SetPlayerQuote for the selected ship and drawn by
        /// DrawSelectShipQuote.
        /// </summary>
        private string playerQuote = string.Empty;


        /// <summary>
        /// Off-screen target the size of the back buffer. Intro and gameplay frames are drawn into
        /// its top-left 320x480 area before being scaled onto the screen.
        /// </summary>
        RenderTarget2D renderTarget;
        /// <summary>
        /// Only another reference to renderTarget. It is taken after the target has been unset, so
        /// that it can be drawn as an ordinary texture.
        /// </summary>
        Texture2D gameTexture;

        /// <summary>
        /// Plays the songs and holds the sound and music volume levels that the options screen
        /// edits and SaveOptions writes.
        /// </summary>
        Music currentMusic;

        /// <summary>
        /// Positions of the two cabinet panels. Both sit at 0 when closed; during play the first
        /// moves left and the second moves right by the same amounts to uncover the game view.
        /// </summary>
        private Vector2 cabinetBackground1Position = Vector2.Zero;
        private Vector2 cabinetBackground2Position = Vector2.Zero;
        /// <summary>
        /// Set by the storage selector callback FindStorageDevice and read on the title screen to
        /// finish start-up.
        /// </summary>
        private bool storageDeviceSelected = false;
        /// <summary>
        /// Latches the disconnect warning so it is raised once. It is cleared when a storage device
        /// is chosen again on the title screen.
        /// </summary>
        private bool storageDisconnected = false;

        #region Global Types

        /// <summary>
        /// Every screen the front end can be in. Update and Draw each switch on
        /// Program.CurrentGameMode and have a case for every member.
        /// </summary>
        public enum GameMode
        {
            ElnoRiaIntro,
            IntroEnemies,
            TitleScreen,
            MainMenu,
            NormalGame,
            Credits,
            HighScores,
            Options,
            OtherGames,
            SelectShip,
            SelectShipQuotes,
            Upsell,
            Arcadecraft
        }

        /// <summary>
        /// Main menu rows in top-to-bottom order. UpdateMainMenu wraps using their integer values 0
        /// to 4, and DrawMainMenu draws them at y 200 to 520 in 80-pixel steps.
        /// </summary>
        public enum MainMenuOption
        {
            StartGame,
            HighScores,
            Options,
            Credits,
            Exit
        }

        /// <summary>
        /// Starts at 1, so one step up from SoundEffectVolume gives 0. UpdateOptions detects that
        /// as below the first member and wraps to Rumble.
        /// </summary>
        public enum OptionsMenuOption
        {
            SoundEffectVolume = 1,
            MusicVolume,
            Rumble
        }

        /// <summary>
        /// Rows of the pause menu, wrapped by their integer values 0 and 1.
        /// </summary>
        public enum PauseOption
        {
            ResumeGame,
            QuitGame
        }

        /// <summary>
        /// Rows of the game-over menu, wrapped by their integer values 0 and 1.
        /// </summary>
        public enum GameOverOption
        {
            NewGame,
            QuitGame
        }

        #endregion



        /// <summary>
        /// Asks for a 1280x720 windowed back buffer and puts the game in the splash state with its
        /// timer full, so the first Update runs UpdateElnoRiaIntro.
        /// </summary>
        public Game1()
        {
            // The device manager is created in the constructor so that the preferred back-buffer
            // settings below are in place when the framework creates the graphics device.
            Program.Graphics = new GraphicsDeviceManager(this);

            Program.Graphics.PreferredBackBufferWidth = 1280;
            Program.Graphics.PreferredBackBufferHeight = 720;
            Program.Graphics.IsFullScreen = false;
            storageDeviceSelected = false;

            IsMouseVisible = false;
            Content.RootDirectory = "Content";

            Program.Paused = false;
            moveOneFrame = false;
            Program.CurrentGameMode = GameMode.ElnoRiaIntro;
            elnoRiaIntroTimer = ELNORIA_INTRO_TIME;
            Program.CurrentMainMenuOption = MainMenuOption.StartGame;

            // Rumble is on by default. LoadOptionPresets may overwrite this once a storage device
            // has been chosen.
            Program.EnableRumble = true;

            otherGamesPage = 1;

            playerQuote = String.Empty;
        }



        /// <summary>
        /// Creates the audio objects, the shared managers and the render target. The render target
        /// needs GraphicsDevice, which exists by the time Initialize runs, and base.Initialize then
        /// calls LoadContent.
        /// </summary>
        protected override void Initialize()
        {
            // The player is built before LoadContent runs and uses the same ContentManager.
            Program.CurrentPlayer = new Player(Content);

            // The audio engine, wave bank and sound bank are opened from fixed content paths.
            // Program.SoundBank is what the rest of the code uses to play cues such as MenuClick
            // and Back.
            audioEngine = new AudioEngine("Content\\Audio\\Audio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\WaveBank.xwb");
            Program.SoundBank = new SoundBank(audioEngine, "Content\\Audio\\SoundBank.xsb");
            
            Program.CurrentTextureManager = new TextureManager(Content);
            Program.CurrentParticleManager = new ParticleManager();

            // Fixed 60 Hz steps make Program.ElapsedTime about 0.0167 s per Update in normal
            // running, which the worked timings in this class assume.
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromSeconds(1.0 / 60.0);

            Program.Random = new System.Random();
            currentMusic = new Music(Content);
            Program.RumbleObject = new Rumble();

            // The intro timer is set only here, so the intro slides play once per run.
            introEnemiesTimer = INTRO_TIME;

            cabinetColor = new Color(20, 20, 20);

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            // Sized from the back buffer (1280x720 here), with mipmaps and a 24-bit depth buffer.
            // Only its top-left 320x480 area is shown on screen, by the intro and gameplay draw
            // paths.
            renderTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, true, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);

            cabinetBackground1Position = Vector2.Zero;
            cabinetBackground2Position = Vector2.Zero;

            menuXPosition = MENU_FULL_LEFT_POSITION;

            // The gamer services component must be registered for Guide and Gamer.SignedInGamers
            // to work. The menus, the buy dialog and the storage selector all use them.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            
            base.Initialize();
        }



        /// <summary>
        /// Loads every font and UI texture up front, so none of the Draw* methods here touch the
        /// content pipeline during a frame. The SpriteBatch and the fonts are published through
        /// Program for the other classes.
        /// </summary>
        protected override void LoadContent()
        {
            Program.SpriteBatch = new SpriteBatch(GraphicsDevice);
            
            cabinetBackground1 = Content.Load<Texture2D>("UI\\CabinetBackground1");
            cabinetBackground2 = Content.Load<Texture2D>("UI\\CabinetBackground2");
            
            Program.InGameUI = Content.Load<SpriteFont>("Fonts\\NormalUI");
            Program.InGameUILarge = Content.Load<SpriteFont>("Fonts\\LargeUI");
            Program.ScoreUI = Content.Load<SpriteFont>("Fonts\\ScoreUI");
            Program.QuoteUI = Content.Load<SpriteFont>("Fonts\\QuoteUI");
            Program.GameOverFont = Content.Load<SpriteFont>("Fonts\\GameOverFont");

            elnoriaIntro = Content.Load<Texture2D>("UI\\ElnoRiaIntro");

            pausedTexture = Content.Load<Texture2D>("UI\\Paused");
            
            Program.ItemDisplayText = Content.Load<SpriteFont>("Fonts\\ItemDislayText");
            
            toggleOn = Content.Load<Texture2D>("UI\\ToggleOn");
            toggleOff = Content.Load<Texture2D>("UI\\ToggleOff");
            
            credits = Content.Load<Texture2D>("UI\\Credits");
            
            highScores = Content.Load<Texture2D>("UI\\HighScores");
            highScoresBig = Content.Load<Texture2D>("UI\\HighScoresBig");

            introEnemies = Content.Load<Texture2D>("UI\\IntroEnemies");
            introItems = Content.Load<Texture2D>("UI\\IntroItems");
            introControls = Content.Load<Texture2D>("UI\\IntroControls");

            backBackground = Content.Load<Texture2D>("UI\\BackBackground");
            yBackground = Content.Load<Texture2D>("UI\\YBackground");
            upsell = Content.Load<Texture2D>("UI\\Upsell");
            menuBar = Content.Load<Texture2D>("UI\\MenuBar");
            nextGameBackground = Content.Load<Texture2D>("UI\\NextGameBackground");

            otherGamesAbductionAction = Content.Load<Texture2D>("UI\\otherGamesAbductionAction");
            otherGamesNasty = Content.Load<Texture2D>("UI\\otherGamesNasty");
            otherGamesHypership = Content.Load<Texture2D>("UI\\otherGamesHypership");
            otherGamesHypershipStill = Content.Load<Texture2D>("UI\\otherGamesHypershipStill");
            otherGamesTriviaOrDie = Content.Load<Texture2D>("UI\\otherGamesTriviaOrDie");
            otherGamesTriviaOrDieME = Content.Load<Texture2D>("UI\\otherGamesTriviaOrDieME");
            otherGamesVolchaos = Content.Load<Texture2D>("UI\\OtherGamesVolchaos");
            otherGames2D = Content.Load<Texture2D>("UI\\OtherGames2D");


            pressStart = Content.Load<Texture2D>("UI\\PressStart");
            buyNowBackground = Content.Load<Texture2D>("UI\\BuyNowBackground");

            selectShip1 = Content.Load<Texture2D>("UI\\SelectShip1");
            selectShip2 = Content.Load<Texture2D>("UI\\SelectShip2");
            selectShip3 = Content.Load<Texture2D>("UI\\SelectShip3");
            selectShip4 = Content.Load<Texture2D>("UI\\SelectShip4");
            selectShipBorder = Content.Load<Texture2D>("UI\\SelectShipBorder");
            selectShipTrialMode = Content.Load<Texture2D>("UI\\SelectShipTrialMode");
            selectShipQuoteDown = Content.Load<Texture2D>("UI\\SelectShipQuoteDown");
            selectShipQuoteUp = Content.Load<Texture2D>("UI\\SelectShipQuoteUp");

            acBackground = Content.Load<Texture2D>("UI\\ACBackground");
            acBackgroundBig = Content.Load<Texture2D>("UI\\ACBackgroundBig");

            // Pad One is the default until a press on the intro or title screen records which pad
            // was used.
            Program.LastPlayerIndex = PlayerIndex.One;

            Program.MaxXPosition = 320;
            Program.MaxYPosition = 464;

            // The high-score table is only created here. LoadHighScore runs later, once a storage
            // device exists.
            Program.CurrentHighScores = new HighScores();
        }



        /// <summary>
        /// Runs once per fixed step. It refreshes audio and input, watches the storage device and
        /// the error banner, hands the frame to the current mode's handler, and then stores this
        /// frame's input as the previous state.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The audio engine needs regular updates for cues and volume changes to take effect.
            audioEngine.Update();
            // Seconds since the last Update, shared through Program so that every timer and speed
            // scales with real frame time.
            Program.ElapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // This current-player state feeds the single-pad helpers such as ButtonAPressed.
            // LastPlayerIndex can change later in the frame, but that only affects the next
            // frame's read.
            Program.CurrentGamePadState = GamePad.GetState(Program.LastPlayerIndex);
            Program.RumbleObject.Update(Program.LastPlayerIndex);
            player1GamePadState = GamePad.GetState(PlayerIndex.One);
            player2GamePadState = GamePad.GetState(PlayerIndex.Two);
            player3GamePadState = GamePad.GetState(PlayerIndex.Three);
            player4GamePadState = GamePad.GetState(PlayerIndex.Four);

            Program.CurrentKeyboardState = Keyboard.GetState();

            // Once a chosen device reports that it is gone, a 4-second warning is raised a single
            // time. storageDisconnected stops the message from restarting every frame.
            if (!storageDisconnected)
            {
                if (Program.Device != null)
                {
                    if (!Program.Device.IsConnected)
                    {
                        Program.ErrorMessage = "Storage Device disconnected. Restart game to enable saving.";
                        Program.ErrorTimer = 4.0f;
                        storageDisconnected = true;
                    }
                }
            }

            // ErrorTimer can go slightly negative on its last frame. Draw only shows the message
            // while it is above zero.
            if (Program.ErrorTimer > 0.0f)
            {
                Program.ErrorTimer -= Program.ElapsedTime;
            }

            // Exactly one handler runs per frame. A handler that changes the mode takes effect
            // from the next frame's dispatch, and Draw in between already uses the new mode.
            switch (Program.CurrentGameMode)
            {
                case GameMode.ElnoRiaIntro:
                    {
                        UpdateElnoRiaIntro();
                        break;
                    }
                case GameMode.IntroEnemies:
                    {
                        UpdateIntroEnemies();
                        break;
                    }
                case GameMode.TitleScreen:
                    {
                        UpdateTitleScreen();
                        break;
                    }
                case GameMode.MainMenu:
                    {
                        UpdateMainMenu();
                        break;
                    }
                case GameMode.NormalGame:
                    {
                        UpdateNormalGame();
                        break;
                    }
                case GameMode.Options:
                    {
                        UpdateOptions();
                        break;
                    }
                case GameMode.Credits:
                    {
                        UpdateCredits();
                        break;
                    }
                case GameMode.HighScores:
                    {
                        UpdateHighScores();
                        break;
                    }
                case GameMode.OtherGames:
                    {
                        UpdateOtherGames();
                        break;
                    }
                case GameMode.Upsell:
                    {
                        UpdateUpsell();
                        break;
                    }
                case GameMode.SelectShip:
                    {
                        UpdateSelectShip();
                        break;
                    }
                case GameMode.SelectShipQuotes:
                    {
                        UpdateSelectShipQuote();
                        break;
                    }
                case GameMode.Arcadecraft:
                    {
                        UpdateArcadecraft();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }



            // These copies must be taken after the handlers run, so that the edge-detection
            // helpers compare this frame with the last one. If they were taken before the switch,
            // current and previous would be equal and no press would ever register.
            previousPlayer1GamePadState = player1GamePadState;
            previousPlayer2GamePadState = player2GamePadState;
            previousPlayer3GamePadState = player3GamePadState;
            previousPlayer4GamePadState = player4GamePadState;

            Program.PreviousGamePadState = Program.CurrentGamePadState;
            Program.PreviousKeyboardState = Program.CurrentKeyboardState;

            base.Update(gameTime);
        }



        /// <summary>
        /// Handles the options screen. Up and down move between the three rows with wrap-around,
        /// left and right change the selected row's value, and B or Escape returns to the main menu
        /// and writes the options file.
        /// </summary>
        private void UpdateOptions()
        {
            CloseBlinds();
            // UpdateMenuHeld runs before the checks below, so that a direction held past
            // MENU_SCROLL_TIME triggers a repeated step.
            UpdateMenuHeld();

            if (AllUpButtonPressed() || menuUpHeld > MENU_SCROLL_TIME)
            {
                // Resetting the held timer makes the next repeat wait a full MENU_SCROLL_TIME
                // again.
                menuUpHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                currentOptionMenuOption--;
                // Example: from SoundEffectVolume (1) the decrement gives 0, which is below
                // SoundEffectVolume, so the selection wraps to Rumble.
                if (currentOptionMenuOption < OptionsMenuOption.SoundEffectVolume)
                {
                    currentOptionMenuOption = OptionsMenuOption.Rumble;
                }
            }

            if (AllDownButtonPressed() || menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                currentOptionMenuOption++;
                // From Rumble (3) the increment gives 4, past the last row, so the selection wraps
                // to SoundEffectVolume.
                if (currentOptionMenuOption > OptionsMenuOption.Rumble)
                {
                    currentOptionMenuOption = OptionsMenuOption.SoundEffectVolume;
                }
            }

            // Options are saved only when the screen is left this way. Changes take effect at once
            // through the Music setters but only reach storage here.
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentGameMode = GameMode.MainMenu;
                SaveOptions();
            }

            switch (currentOptionMenuOption)
            {
                case OptionsMenuOption.SoundEffectVolume:
                    {
                        // The sound-effect volume is applied to the audio engine's Default
                        // category, which SetSoundEffectVolume receives along with the new level.
                        AudioCategory defaultCategory = audioEngine.GetCategory("Default");

                        if (AllLeftButtonPressed())
                        {
                            // Volume levels are clamped to Off..Five by these checks. At either
                            // end, nothing happens and no click sound plays.
                            if (currentMusic.CurrentSoundEffectVolumeLevel > Music.VolumeLevel.Off)
                            {
                                Program.SoundBank.PlayCue("MenuClick");
                                Program.RumbleObject.Rumble_MenuChanged();
                                currentMusic.CurrentSoundEffectVolumeLevel--;
                                currentMusic.SetSoundEffectVolume(defaultCategory);
                            }
                        }

                        if (AllRightButtonPressed())
                        {
                            if (currentMusic.CurrentSoundEffectVolumeLevel < Music.VolumeLevel.Five)
                            {
                                Program.SoundBank.PlayCue("MenuClick");
                                Program.RumbleObject.Rumble_MenuChanged();
                                currentMusic.CurrentSoundEffectVolumeLevel++;
                                currentMusic.SetSoundEffectVolume(defaultCategory);
                            }
                        }

                        break;
                    }
                case OptionsMenuOption.MusicVolume:
                    {
                        // Music volume uses the same Off to Five limits. SetMusicVolume takes no
                        // category.
                        if (AllLeftButtonPressed())
                        {
                            if (currentMusic.CurrentMusicVolumeLevel > Music.VolumeLevel.Off)
                            {
                                Program.SoundBank.PlayCue("MenuClick");
                                Program.RumbleObject.Rumble_MenuChanged();
                                currentMusic.CurrentMusicVolumeLevel--;
                                currentMusic.SetMusicVolume();
                            }
                        }

                        if (AllRightButtonPressed())
                        {
                            if (currentMusic.CurrentMusicVolumeLevel < Music.VolumeLevel.Five)
                            {
                                Program.SoundBank.PlayCue("MenuClick");
                                Program.RumbleObject.Rumble_MenuChanged();
                                currentMusic.CurrentMusicVolumeLevel++;
                                currentMusic.SetMusicVolume();
                            }
                        }

                        break;
                    }
                case OptionsMenuOption.Rumble:
                    {
                        // Rumble has only two states, so either direction flips it.
                        if (AllLeftButtonPressed() || AllRightButtonPressed())
                        {
                            Program.SoundBank.PlayCue("MenuClick");
                            Program.RumbleObject.Rumble_MenuChanged();
                            Program.EnableRumble = !Program.EnableRumble;
                        }

                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }



        /// <summary>
        /// Writes the three option values to Options.sav as one integer per line: sound level, then
        /// music level, then rumble as 1 or 0. Nothing is written when no storage device has been
        /// chosen.
        /// </summary>
        private void SaveOptions()
        {
            try
            {
                if (Program.Device != null)
                {
                    // The container is disposed at the end of the using block, which closes it for
                    // the storage system.
                    using (StorageContainer container = OpenContainer(Program.Device, "BadCaterpillar"))
                    {
                        string fileName = "Options.sav";
                        string fileText = string.Empty;
                        // Convert.ToInt32 on a volume level writes its integer value.
                        // Convert.ToInt32 of a bool gives 1 for true and 0 for false, which
                        // LoadOptionPresets turns back into a bool.
                        fileText = fileText + Convert.ToInt32(currentMusic.CurrentSoundEffectVolumeLevel).ToString() + System.Environment.NewLine;
                        fileText = fileText + Convert.ToInt32(currentMusic.CurrentMusicVolumeLevel).ToString() + System.Environment.NewLine;
                        fileText = fileText + Convert.ToInt32(Program.EnableRumble).ToString() + System.Environment.NewLine;

                        // FileMode.Create replaces any existing file, so the file holds only the
                        // latest three lines.
                        Stream optionsStream = container.OpenFile(fileName, System.IO.FileMode.Create);
                        // Disposing the writer flushes the text and closes optionsStream with it.
                        using (StreamWriter writer = new StreamWriter(optionsStream))
                        {
                            writer.Write(fileText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including storage errors, is written to the console and shown as a
                // 2-second on-screen message instead of ending the game.
                Console.WriteLine(e.ToString());
                Program.ErrorMessage = "Unable to save options.";
                Program.ErrorTimer = 2.0f;
            }
        }



        /// <summary>
        /// Restores the options from Options.sav, or applies defaults (sound Three, music Two,
        /// rumble on) when the file does not exist, and then pushes the levels into the audio
        /// settings. UpdateTitleScreen calls it once a storage device has been chosen.
        /// </summary>
        private void LoadOptionPresets()
        {
            try
            {
                // The Default category is fetched first because both the default path and the file
                // path need it to apply the sound level.
                AudioCategory defaultCategory = audioEngine.GetCategory("Default");
                if (Program.Device != null)
                {
                    using (StorageContainer container = OpenContainer(Program.Device, "BadCaterpillar"))
                    {
                        string fileName = "Options.sav";
                        // On this path the defaults are applied and the method returns without
                        // creating the file. The file is first written when the player leaves the
                        // options screen.
                        if (!container.FileExists(fileName))
                        {
                            currentMusic.CurrentSoundEffectVolumeLevel = Music.VolumeLevel.Three;
                            currentMusic.CurrentMusicVolumeLevel = Music.VolumeLevel.Two;
                            Program.EnableRumble = true;
                            currentMusic.SetMusicVolume();
                            currentMusic.SetSoundEffectVolume(defaultCategory);
                            return;
                        }

                        using (Stream stream = container.OpenFile(fileName, FileMode.Open))
                        {
                            StreamReader textReader = new StreamReader(stream);
                            // Reads three lines per pass until the stream is empty. If the file
                            // holds more than one group of three, the last group wins.
                            while (textReader.Peek() > -1)
                            {
                                string soundEffectRaw = textReader.ReadLine();
                                string musicRaw = textReader.ReadLine();
                                string rumbleRaw = textReader.ReadLine();
                                
                                // Convert.ToInt32 of a null string gives 0, so a file cut short
                                // sets the missing values to level Off or rumble off.
                                currentMusic.CurrentSoundEffectVolumeLevel = (Music.VolumeLevel)Convert.ToInt32(soundEffectRaw);
                                currentMusic.CurrentMusicVolumeLevel = (Music.VolumeLevel)Convert.ToInt32(musicRaw);
                                // Convert.ToBoolean of an integer is true for any non-zero value,
                                // so 1 means rumble on.
                                Program.EnableRumble = Convert.ToBoolean(Convert.ToInt32(rumbleRaw));
                            }
                        }

                        // The audio settings change only once, after the loop, using the final
                        // values read.
                        currentMusic.SetMusicVolume();
                        currentMusic.SetSoundEffectVolume(defaultCategory);
                    }
                }
            }
            catch (Exception e)
            {
                // If a line cannot be parsed, the values already assigned stay set, but the
                // Set*Volume calls after the loop are skipped.
                Console.WriteLine(e.ToString());
                Program.ErrorMessage = "Unable to load option presets.";
                Program.ErrorTimer = 2.0f;
            }
        }



        /// <summary>
        /// Extracts a container from storageDevice with
        /// which to extract storage contents from.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            // Blocks the calling thread until the container has been opened, turning the
            // asynchronous Begin/End pair into a plain call. The caller owns the returned
            // container and disposes it.
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);

            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            // The wait handle is closed once EndOpenContainer has returned, because nothing waits
            // on it after that.
            result.AsyncWaitHandle.Close();

            return container;
        }



        /// <summary>
        /// Keeps closing the cabinet panels and returns to the main menu on B or Escape. The high
        /// scores and Arcadecraft screens behave the same way.
        /// </summary>
        private void UpdateCredits()
        {
            CloseBlinds();
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }
        }



        /// <summary>
        /// Only B or Escape leaves this screen. The code shown on it is drawn by DrawArcadecraft.
        /// </summary>
        private void UpdateArcadecraft()
        {
            CloseBlinds();
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }
        }



        /// <summary>
        /// A moves through the eight promotion pages and wraps around. Example: on page 8 a press
        /// gives 9, which resets to 1.
        /// </summary>
        private void UpdateOtherGames()
        {
            CloseBlinds();
            if (ButtonAPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                otherGamesPage++;
                if (otherGamesPage > 8)
                {
                    otherGamesPage = 1;
                }
            }
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }
        }



        /// <summary>
        /// B or Escape returns to the main menu and restarts the title song. X opens the purchase
        /// flow, but only while the game runs as a trial.
        /// </summary>
        private void UpdateUpsell()
        {
            CloseBlinds();

            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
                StartTitleMusic();
            }

            if (ButtonXPressed() && Guide.IsTrialMode)
            {
                OpenBuyNowDialog();
            }
        }



        /// <summary>
        /// Same behaviour as the credits screen: the panels keep closing, and B or Escape returns
        /// to the main menu.
        /// </summary>
        private void UpdateHighScores()
        {
            CloseBlinds();
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }
        }



        /// <summary>
        /// Starts the game in two steps. A press from any pad picks that pad as the player and
        /// opens the storage selector. On a later frame, once FindStorageDevice has reported a
        /// device, the options and high scores are loaded and the main menu opens.
        /// </summary>
        private void UpdateTitleScreen()
        {
            // The prompt keeps pulsing while the title screen waits for input.
            UpdateTextPulsing();
            CloseBlinds();

            // The All* helpers accept input from any of the four pads and record which one pressed
            // in Program.LastPlayerIndex. The single-pad helpers and rumble use that pad from then
            // on.
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.RumbleObject.Rumble_MenuChanged();
                // Rumble is stopped on each pad other than the chosen one.
                if (Program.LastPlayerIndex != PlayerIndex.One)
                {
                    Program.RumbleObject.StopRumble(PlayerIndex.One);
                }
                if (Program.LastPlayerIndex != PlayerIndex.Two)
                {
                    Program.RumbleObject.StopRumble(PlayerIndex.Two);
                }
                if (Program.LastPlayerIndex != PlayerIndex.Three)
                {
                    Program.RumbleObject.StopRumble(PlayerIndex.Three);
                }
                if (Program.LastPlayerIndex != PlayerIndex.Four)
                {
                    Program.RumbleObject.StopRumble(PlayerIndex.Four);
                }

                //find a storage device
                if (!Guide.IsVisible)
                {
                    // The selector is only shown when the Guide is not already open.
                    // FindStorageDevice is the callback that receives the result.
                    StorageDevice.BeginShowSelector(this.FindStorageDevice, null);
                }
                // Returning here means the loading below never runs on the frame of the press. It
                // waits for the selector's result.
                return;
            }
            // If the selector yields no device, this flag stays false and the title screen remains
            // until another press.
            if (storageDeviceSelected)
            {
                LoadOptionPresets();
                Program.CurrentHighScores.LoadHighScore();
                Program.CurrentGameMode = GameMode.MainMenu;
                Program.CurrentMainMenuOption = MainMenuOption.StartGame;
                // Clearing the latch lets a later disconnect of the new device raise the warning
                // again.
                storageDisconnected = false;
            }
        }



        /// <summary>
        /// Slides the two panels back toward 0 at CABINET_OPEN_SPEED and then moves the menu bars
        /// on. Each menu screen's Update calls it every frame, so returning from play closes the
        /// cabinet.
        /// </summary>
        private void CloseBlinds()
        {
            // Only the first panel's X is tested. The second moves by the same amount in the
            // opposite direction, so both reach 0 together.
            if (cabinetBackground1Position.X < 0.0f)
            {
                cabinetBackground1Position.X += Program.ElapsedTime * CABINET_OPEN_SPEED;
                cabinetBackground2Position.X -= Program.ElapsedTime * CABINET_OPEN_SPEED;

                // Example: at X = -1.5 and a 1/60 s step, 150 / 60 = 2.5 moves it to 1.0, past 0,
                // so both panels are snapped to exactly 0.
                if (cabinetBackground1Position.X > 0.0f)
                {
                    cabinetBackground1Position.X = 0.0f;
                    cabinetBackground2Position.X = 0.0f;
                }
            }
            // The menu slide runs even when the panels are already closed, so the bars keep
            // moving.
            UpdateMenuSlide();
        }

        /// <summary>
        /// Moves the menu bars in on the main menu and options screens and back out on every other
        /// screen, at MENU_SLIDE_SPEED pixels per second.
        /// </summary>
        private void UpdateMenuSlide()
        {
            if (Program.CurrentGameMode == GameMode.MainMenu || Program.CurrentGameMode == GameMode.Options)
            {
                if (menuXPosition < 0.0f)
                {
                    // From -1390 at 2000 pixels per second the bars need about 0.7 s (42 frames at
                    // 60 Hz) to reach 0, where they are clamped.
                    menuXPosition += MENU_SLIDE_SPEED * Program.ElapsedTime;
                    if (menuXPosition > 0.0f)
                    {
                        menuXPosition = 0.0f;
                    }
                }
            }
            else
            {
                // Sliding out has no clamp, so the last step can leave menuXPosition a little left
                // of MENU_FULL_LEFT_POSITION. This test then stops any further movement.
                if (menuXPosition > MENU_FULL_LEFT_POSITION)
                {
                    menuXPosition -= MENU_SLIDE_SPEED * Program.ElapsedTime;

                }
            }
        }

        /// <summary>
        /// Handles the main menu. A or Start from the current pad confirms, up and down move
        /// through the five rows with wrap-around, Y opens the other-games pages, and X opens the
        /// purchase flow in trial mode or the Arcadecraft screen for a signed-in player.
        /// </summary>
        private void UpdateMainMenu()
        {
            // Held timers are updated before any of the checks so that auto-repeat sees this
            // frame's hold.
            UpdateMenuHeld();
            CloseBlinds();

            // ButtonStartPressed and ButtonAPressed read only the pad at LastPlayerIndex, so after
            // the title screen only that pad or the keyboard confirms a choice.
            if (ButtonStartPressed() || ButtonAPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.RumbleObject.Rumble_MenuChanged();
                switch (Program.CurrentMainMenuOption)
                {
                    case MainMenuOption.StartGame:
                        // Start Game first goes to ship selection. StartGame itself runs when the
                        // quote screen's timer ends.
                        Program.CurrentGameMode = GameMode.SelectShip;
                        break;
                    case MainMenuOption.Exit:
                        // Exit asks the framework to end the game loop.
                        Exit();
                        break;
                    case MainMenuOption.Options:
                        Program.CurrentGameMode = GameMode.Options;
                        // Entering options starts on the top row.
                        currentOptionMenuOption = OptionsMenuOption.SoundEffectVolume;
                        break;
                    case MainMenuOption.Credits:
                        Program.CurrentGameMode = GameMode.Credits;
                        break;
                    case MainMenuOption.HighScores:
                        Program.CurrentGameMode = GameMode.HighScores;
                        break;
                    default:
                        break;
                }
            }

            if (AllUpButtonPressed() || menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentMainMenuOption--;
                // StartGame is 0, so one step up gives -1. The integer test catches that and wraps
                // to Exit.
                if (Convert.ToInt32(Program.CurrentMainMenuOption) < 0)
                {
                    Program.CurrentMainMenuOption = MainMenuOption.Exit;
                }
            }

            if (AllDownButtonPressed() || menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentMainMenuOption++;
                // Exit is 4, so one step down gives 5, which wraps back to StartGame.
                if (Convert.ToInt32(Program.CurrentMainMenuOption) > 4)
                {
                    Program.CurrentMainMenuOption = MainMenuOption.StartGame;
                }
            }

            if (ButtonYPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.CurrentGameMode = GameMode.OtherGames;
            }

            // In trial mode X opens the purchase flow. In the full game it leads to the
            // Arcadecraft screen, but only for a gamer signed in on the pad at LastPlayerIndex.
            if (ButtonXPressed())
            {
                if (Guide.IsTrialMode)
                {
                    Program.SoundBank.PlayCue("MenuSelected");
                    OpenBuyNowDialog();
                    return;
                }
                else
                {
                    if (IsPlayerSignedIn())
                    {
                        Program.SoundBank.PlayCue("MenuSelected");
                        Program.CurrentGameMode = GameMode.Arcadecraft;
                        return;
                    }
                    else
                    {
                        Program.SoundBank.PlayCue("Error");
                        Program.ErrorMessage = "Must be a signed in user fool.";
                        Program.ErrorTimer = 3.0f;
                    }
                }
            }
        }



        /// <summary>
        /// Begins a fresh run after ship selection: it switches the mode and music, prepares the
        /// player, builds a new Level and starts level 1. The new Level must exist before its
        /// LevelNumber and StartLevel are used, and LevelNumber is set to 1 before StartLevel is
        /// called.
        /// </summary>
        private void StartGame()
        {
            Program.CurrentGameMode = GameMode.NormalGame;
            currentMusic.Stop();
            // Song index 1 is played during play. StartTitleMusic uses index 0.
            currentMusic.SetSong(1);
            currentMusic.Play();
            Program.CurrentPlayer.StartGame(Content);
            Program.CurrentLevel = new Level(Content);
            Program.CurrentPlayer.Reset();
            // Clearing Paused here also undoes a pause left set when the previous run was quit
            // from the pause menu.
            Program.Paused = false;
            Program.CurrentLevel.LevelNumber = 1;
            Program.CurrentLevel.StartLevel(Content);
        }



        /// <summary>
        /// True only when a signed-in gamer is on the pad recorded as LastPlayerIndex. A gamer
        /// signed in on another pad does not count.
        /// </summary>
        private bool IsPlayerSignedIn()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == Program.LastPlayerIndex)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Opens the marketplace for the gamer on LastPlayerIndex if Utilities.CanPlayerBuyGame
        /// allows it. Otherwise it shows a 3-second message saying why not.
        /// </summary>
        private void OpenBuyNowDialog()
        {
            bool signedIn = false;

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == Program.LastPlayerIndex)
                {
                    signedIn = true;
                    // Both outcomes return, so the loop stops at the first matching gamer.
                    if (Utilities.CanPlayerBuyGame(gamer.PlayerIndex))
                    {
                        Program.SoundBank.PlayCue("MenuSelected");
                        Guide.ShowMarketplace(Program.LastPlayerIndex);
                        return;
                    }
                    else
                    {
                        Program.SoundBank.PlayCue("Error");
                        Program.ErrorMessage = "Incorrect permission to buy game.";
                        Program.ErrorTimer = 3.0f;
                        return;
                    }
                }
            }

            // Reaching this point means no signed-in gamer matched LastPlayerIndex, because each
            // matching branch returns.
            if (!signedIn)
            {
                Program.SoundBank.PlayCue("Error");
                Program.ErrorMessage = "Need a signed in gamer to buy game.";
                Program.ErrorTimer = 3.0f;
            }
        }



        /// <summary>
        /// Adds up how long up and down have been held, and resets each one to 0 as soon as its
        /// direction is released. The menu handlers compare the totals with MENU_SCROLL_TIME to
        /// auto-repeat.
        /// </summary>
        private void UpdateMenuHeld()
        {
            if (AllUpHeld())
            {
                menuUpHeld += Program.ElapsedTime;
            }
            else
            {
                menuUpHeld = 0.0f;
            }

            if (AllDownHeld())
            {
                menuDownHeld += Program.ElapsedTime;
            }
            else
            {
                menuDownHeld = 0.0f;
            }
        }



        /// <summary>
        /// Callback for the storage selector started on the title screen. It stores the chosen
        /// device in Program.Device and raises storageDeviceSelected, which UpdateTitleScreen acts
        /// on during a later Update.
        /// </summary>
        private void FindStorageDevice(IAsyncResult result)
        {
            Program.Device = StorageDevice.EndShowSelector(result);

            // A null result leaves the flag unchanged, so nothing is loaded and the title screen
            // waits for another press.
            if (Program.Device != null)
            {
                storageDeviceSelected = true;
            }
        }



        /// <summary>
        /// Shows the splash for ELNORIA_INTRO_TIME seconds, or until A or Start is pressed on any
        /// pad or the keyboard, then moves to the intro slides and starts the title song.
        /// </summary>
        private void UpdateElnoRiaIntro()
        {
            if (elnoRiaIntroTimer > 0.0f)
            {
                elnoRiaIntroTimer -= Program.ElapsedTime;
            }
            else
            {
                // In a frame where the timer has run out and A is also pressed, StartTitleMusic is
                // called twice.
                Program.CurrentGameMode = GameMode.IntroEnemies;
                StartTitleMusic();
            }
            // Skipping with a pad also records that pad as LastPlayerIndex, through the All*
            // helpers.
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.CurrentGameMode = GameMode.IntroEnemies;
                StartTitleMusic();
            }
        }

        /// <summary>
        /// Counts introEnemiesTimer down from 12 seconds and moves to the title screen when it runs
        /// out or when A or Start is pressed. DrawIntro picks the slide from the same timer.
        /// </summary>
        private void UpdateIntroEnemies()
        {
            if (introEnemiesTimer > 0.0f)
            {
                introEnemiesTimer -= Program.ElapsedTime;
            }
            else
            {
                Program.CurrentGameMode = GameMode.TitleScreen;
            }
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.CurrentGameMode = GameMode.TitleScreen;
            }
        }


        /// <summary>
        /// Song index 0 plays on the intro and menu screens. It is also restarted when play or the
        /// upsell screen is left for the main menu.
        /// </summary>
        private void StartTitleMusic()
        {
            currentMusic.SetSong(0);
            currentMusic.Play();
        }


        /// <summary>
        /// Drives play in three parts: the pause or game-over menus, pausing with Start or Escape,
        /// and, when not paused, either running the player and level or first opening the cabinet
        /// panels.
        /// </summary>
        private void UpdateNormalGame()
        {
            if (Program.Paused)
            {
                UpdatePauseMenu();
            }
            else
            {
                // Pausing is not offered once the level reports GameOver. The game-over menu takes
                // over instead.
                if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.GameOver)
                {
                    if (ButtonStartPressed() || EscapePressed())
                    {
                        Program.SoundBank.PlayCue("Paused");
                        Program.Paused = true;
                        // Each pause opens with Resume selected.
                        Program.CurrentPauseOption = PauseOption.ResumeGame;
                    }
                }
                if (Program.CurrentLevel.CurrentLevelState == Level.LevelState.GameOver)
                {
                    // The game-over menu runs only while not paused, and pausing is blocked during
                    // GameOver, so this branch is reachable for the whole game-over state.
                    UpdateGameOverMenu();
                }
            }

            // Paused is read again here. A pause started this frame already skips this frame's
            // gameplay step, and a resume chosen this frame lets it run.
            if (!Program.Paused || moveOneFrame)
            {
                // Gameplay only updates once the first panel has reached -200 or beyond; until
                // then the panels are opened instead. Example: from 0 at 150 pixels per second
                // this takes about 1.33 s, or 80 frames at 60 Hz.
                if (cabinetBackground1Position.X <= -CABINET_END_POSITION)
                {
                    // Losing the active controller pauses the game and shows a 2-second message.
                    // The player and level still update for the rest of this frame.
                    if (ControllerDisconnected())
                    {
                        Program.Paused = true;
                        Program.SoundBank.PlayCue("Error");
                        Program.ErrorMessage = "Controller disconnected. Please reconnect.";
                        Program.ErrorTimer = 2.0f;
                    }

                    Program.CurrentPlayer.Update();
                    Program.CurrentLevel.Update(Content);
                }
                else
                {
                    cabinetBackground1Position.X -= Program.ElapsedTime * CABINET_OPEN_SPEED;
                    cabinetBackground2Position.X += Program.ElapsedTime * CABINET_OPEN_SPEED;
                    // Called here too so the menu bars slide out while the cabinet opens, because
                    // CloseBlinds is not used during play.
                    UpdateMenuSlide();
                }
                moveOneFrame = false;
            }
        }

        /// <summary>
        /// Moves between Resume and Quit with wrap-around. Escape resumes at once, and A or Start
        /// acts on the selected row.
        /// </summary>
        private void UpdatePauseMenu()
        {
            UpdateMenuHeld();

            if (AllUpButtonPressed() || menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentPauseOption--;
                // ResumeGame is 0, so up from it gives -1, which wraps to QuitGame.
                if (Convert.ToInt32(Program.CurrentPauseOption) < 0)
                {
                    Program.CurrentPauseOption = PauseOption.QuitGame;
                }
            }

            if (AllDownButtonPressed() || menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentPauseOption++;
                // QuitGame is 1, so down from it gives 2, which wraps to ResumeGame.
                if (Convert.ToInt32(Program.CurrentPauseOption) > 1)
                {
                    Program.CurrentPauseOption = PauseOption.ResumeGame;
                }
            }

            // Escape also pauses the game in UpdateNormalGame, but that check is skipped while
            // paused, so one press cannot pause and resume in the same frame.
            if (EscapePressed())
            {
                Program.SoundBank.PlayCue("MenuSelected");
                Program.Paused = false;
            }

            if (ButtonAPressed() || ButtonStartPressed())
            {
                if (Program.CurrentPauseOption == PauseOption.ResumeGame)
                {
                    Program.SoundBank.PlayCue("MenuSelected");
                    Program.Paused = false;
                }
                else if (Program.CurrentPauseOption == PauseOption.QuitGame)
                {
                    Program.SoundBank.PlayCue("MenuSelected");
                    // Quitting leaves Program.Paused set. StartGame clears it when the next run
                    // begins.
                    Program.CurrentGameMode = GameMode.MainMenu;
                    Program.CurrentMainMenuOption = MainMenuOption.StartGame;
                    StartTitleMusic();
                }
            }
        }

        /// <summary>
        /// Waits for the level's GameOverTimer to run down before taking input, then offers New
        /// Game or Quit. DrawGameOverMenu uses the same timer test, so the rows appear exactly when
        /// they become selectable.
        /// </summary>
        private void UpdateGameOverMenu()
        {
            if (Program.CurrentLevel.GameOverTimer > 0.0f)
            {
                // The countdown lives on the Level object but is driven from here, once per frame
                // while the game is over.
                Program.CurrentLevel.GameOverTimer -= Program.ElapsedTime;
            }
            else
            {
                UpdateMenuHeld();

                if (AllUpButtonPressed() || menuUpHeld > MENU_SCROLL_TIME)
                {
                    menuUpHeld = 0.0f;
                    Program.SoundBank.PlayCue("MenuClick");
                    Program.RumbleObject.Rumble_MenuChanged();
                    Program.CurrentGameOverOption--;
                    if (Convert.ToInt32(Program.CurrentGameOverOption) < 0)
                    {
                        Program.CurrentGameOverOption = GameOverOption.QuitGame;
                    }
                }

                if (AllDownButtonPressed() || menuDownHeld > MENU_SCROLL_TIME)
                {
                    menuDownHeld = 0.0f;
                    Program.SoundBank.PlayCue("MenuClick");
                    Program.RumbleObject.Rumble_MenuChanged();
                    Program.CurrentGameOverOption++;
                    if (Convert.ToInt32(Program.CurrentGameOverOption) > 1)
                    {
                        Program.CurrentGameOverOption = GameOverOption.NewGame;
                    }
                }

                if (ButtonAPressed() || ButtonStartPressed())
                {
                    if (Program.CurrentGameOverOption == GameOverOption.NewGame)
                    {
                        Program.SoundBank.PlayCue("MenuSelected");
                        // New Game restarts at level 1 on the same Level object and ship. It skips
                        // the ship-select and quote screens and leaves the music unchanged.
                        Program.CurrentPlayer.Reset();
                        Program.CurrentLevel.LevelNumber = 1;
                        Program.CurrentLevel.StartLevel(Content);
                    }
                    else if (Program.CurrentGameOverOption == GameOverOption.QuitGame)
                    {
                        Program.SoundBank.PlayCue("MenuSelected");
                        // Quit returns to the main menu with Start Game highlighted and the title
                        // song playing.
                        Program.CurrentGameMode = GameMode.MainMenu;
                        Program.CurrentMainMenuOption = MainMenuOption.StartGame;
                        StartTitleMusic();
                    }
                }
            }
        }



        /// <summary>
        /// Every frame starts by drawing into renderTarget with one SpriteBatch open. Each mode's
        /// Draw* method ends that batch, switches to the back buffer and opens a new one, and Draw
        /// closes whichever batch is open at the end.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Intro and gameplay content go into the top-left 320x480 area of this target. The
            // menu modes switch away from it almost at once.
            GraphicsDevice.SetRenderTarget(renderTarget);
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();
            
            switch (Program.CurrentGameMode)
            {
                case GameMode.ElnoRiaIntro:
                    {
                        DrawElnoRiaIntro();
                        break;
                    }
                case GameMode.IntroEnemies:
                    {
                        DrawIntro();
                        break;
                    }
                case GameMode.TitleScreen:
                    {
                        DrawTitleScreen();
                        break;
                    }
                case GameMode.MainMenu:
                    {
                        DrawMainMenu();
                        break;
                    }
                case GameMode.NormalGame:
                    {
                        DrawNormalGame();
                        break;
                    }
                case GameMode.Options:
                    {
                        DrawOptions();
                        break;
                    }
                case GameMode.Credits:
                    {
                        DrawCredits();
                        break;
                    }
                case GameMode.HighScores:
                    {
                        DrawHighScores();
                        break;
                    }
                case GameMode.OtherGames:
                    {
                        DrawOtherGames();
                        break;
                    }
                case GameMode.Upsell:
                    {
                        DrawUpsell();
                        break;
                    }
                case GameMode.SelectShip:
                    {
                        DrawSelectShip();
                        break;
                    }
                case GameMode.SelectShipQuotes:
                    {
                        DrawSelectShipQuote();
                        break;
                    }
                case GameMode.Arcadecraft:
                    {
                        DrawArcadecraft();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // The error banner is drawn after the mode's content, on whatever target is active by
            // then. For every mode handled above, that is the back buffer.
            if (Program.ErrorTimer > 0.0f)
            {
                Utilities.DrawCenteredFull(Program.ErrorMessage, Program.InGameUI, 20, Color.Red);
            }

            // This End closes the batch that the Draw* method opened, so each of them must leave a
            // batch open.
            Program.SpriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws the splash into the render target, faded by elnoRiaIntroTimer. It then switches to
        /// the back buffer and draws the target's 320x480 corner scaled to 384x576.
        /// </summary>
        private void DrawElnoRiaIntro()
        {
            // Colour multiplication clamps each channel, so with the timer at 3.0 or 2.0 the image
            // is fully opaque. It fades over the final second; at 0.5, for example, it draws at
            // half strength.
            Program.SpriteBatch.Draw(elnoriaIntro, Vector2.Zero, Color.White * elnoRiaIntroTimer);

            Program.SpriteBatch.End();
            // The target must be unset before it can be drawn as a texture in the next step.
            GraphicsDevice.SetRenderTarget(null);
            gameTexture = renderTarget;
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            // Scales the 320x480 area by 1.2 to 384x576 and places it at (448, 72), which centres
            // it on the 1280x720 screen: 448 + 384 / 2 = 640 and 72 + 576 / 2 = 360.
            Program.SpriteBatch.Draw(gameTexture,
                                    new Rectangle(448,
                                                  72,
                                                  384,
                                                  576),
                                    new Rectangle(0,
                                                  0,
                                                  320,
                                                  480), Color.White);
        }

        /// <summary>
        /// Picks one of three slides from introEnemiesTimer and shows it with the same
        /// scaled-corner method as the splash.
        /// </summary>
        private void DrawIntro()
        {
            // With INTRO_TIME at 12, a timer above 8 shows the enemies slide, above 4 the items
            // slide, and otherwise the controls slide, four seconds each.
            if (introEnemiesTimer > INTRO_TIME - 4.0f)
            {
                Program.SpriteBatch.Draw(introEnemies, Vector2.Zero, Color.White);
            }
            else if (introEnemiesTimer > INTRO_TIME - 8.0f)
            {
                Program.SpriteBatch.Draw(introItems, Vector2.Zero, Color.White);
            }
            else
            {
                Program.SpriteBatch.Draw(introControls, Vector2.Zero, Color.White);
            }

            Program.SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
            gameTexture = renderTarget;
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Draw(gameTexture,
                                    new Rectangle(448,
                                                  72,
                                                  384,
                                                  576),
                                    new Rectangle(0,
                                                  0,
                                                  320,
                                                  480), Color.White);
        }

        /// <summary>
        /// Does not use the render target. It draws the cabinet and bars directly on the back
        /// buffer, then the pulsing start prompt and a version label.
        /// </summary>
        private void DrawTitleScreen()
        {
            Program.SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();

            DrawCabinet();

            Rectangle pressStartRectangle = new Rectangle(0,
                                           0,
                                           pressStart.Width,
                                           pressStart.Height);
            // The offsets keep the scaled prompt centred on (640, 555). Example: for a
            // 400-pixel-wide texture at scale 1.5 the drawn width is 600 and the offset 300, so
            // the prompt spans x 340 to 940.
            int xStartOffset = Convert.ToInt32((startButtonScale * pressStart.Width) / 2.0f);
            int yStartOffset = Convert.ToInt32((startButtonScale * pressStart.Height) / 2.0f);
            Program.SpriteBatch.Draw(pressStart,
                             new Vector2(640 - xStartOffset, 555 - yStartOffset),
                             pressStartRectangle,
                             Color.White,
                             0.0f,
                             Vector2.Zero,
                             startButtonScale,
                             SpriteEffects.None,
                             0.0f);

            Program.SpriteBatch.DrawString(Program.InGameUI,
                                            "v1.1",
                                            new Vector2(1150, 558),
                                            Color.White);
        }

        /// <summary>
        /// Draws both cabinet panels at their current positions and the menu bars at menuXPosition.
        /// The bars sit under the label rows that the menu screens draw.
        /// </summary>
        private void DrawCabinet()
        {
            Program.SpriteBatch.Draw(cabinetBackground1, cabinetBackground1Position, Color.White);
            Program.SpriteBatch.Draw(cabinetBackground2, cabinetBackground2Position, Color.White);
            // The options screen uses only three rows (200, 360 and 520), so the bars at 280 and
            // 440 are left out there.
            if (Program.CurrentGameMode != GameMode.Options)
            {
                Program.SpriteBatch.Draw(menuBar, new Vector2(menuXPosition, 280), Color.White);
                Program.SpriteBatch.Draw(menuBar, new Vector2(menuXPosition, 440), Color.White);
            }
            Program.SpriteBatch.Draw(menuBar, new Vector2(menuXPosition, 200), Color.White);
            Program.SpriteBatch.Draw(menuBar, new Vector2(menuXPosition, 360), Color.White);
            Program.SpriteBatch.Draw(menuBar, new Vector2(menuXPosition, 520), Color.White);
        }

        /// <summary>
        /// Draws the five main menu labels at y 200 to 520, with the selected one in orange and the
        /// rest in white, then the full-screen overlays.
        /// </summary>
        private void DrawMainMenu()
        {
            Program.SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();

            DrawCabinet();

            if (Program.CurrentMainMenuOption == MainMenuOption.StartGame)
            {
                Utilities.DrawCenteredFull("Start Game", Program.InGameUILarge, 200, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("Start Game", Program.InGameUILarge, 200, Color.White);
            }

            if (Program.CurrentMainMenuOption == MainMenuOption.HighScores)
            {
                Utilities.DrawCenteredFull("High Scores", Program.InGameUILarge, 280, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("High Scores", Program.InGameUILarge, 280, Color.White);
            }

            if (Program.CurrentMainMenuOption == MainMenuOption.Options)
            {
                Utilities.DrawCenteredFull("Options", Program.InGameUILarge, 360, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("Options", Program.InGameUILarge, 360, Color.White);
            }

            if (Program.CurrentMainMenuOption == MainMenuOption.Credits)
            {
                Utilities.DrawCenteredFull("Credits", Program.InGameUILarge, 440, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("Credits", Program.InGameUILarge, 440, Color.White);
            }
            
            if (Program.CurrentMainMenuOption == MainMenuOption.Exit)
            {
                Utilities.DrawCenteredFull("Exit", Program.InGameUILarge, 520, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("Exit", Program.InGameUILarge, 520, Color.White);
            }

            // The second overlay depends on trial mode, matching what X does in UpdateMainMenu.
            Program.SpriteBatch.Draw(yBackground, Vector2.Zero, Color.White);
            if (Guide.IsTrialMode)
            {
                Program.SpriteBatch.Draw(buyNowBackground, Vector2.Zero, Color.White);
            }
            else
            {
                Program.SpriteBatch.Draw(acBackground, Vector2.Zero, Color.White);
            }
        }

        /// <summary>
        /// Draws the three option labels with the selected row in orange, the rumble state as text,
        /// and each volume level as a row of five toggle images.
        /// </summary>
        private void DrawOptions()
        {
            Program.SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            Program.SpriteBatch.Begin();

            DrawCabinet();
            
            // One source rectangle, taken from toggleOn's size, is used for both toggle images.
            Rectangle buttonRect = new Rectangle(0, 0, toggleOn.Width, toggleOn.Height);
            int xPosition = 500;
            int yPosition = 300;

            switch (currentOptionMenuOption)
            {
                case (OptionsMenuOption.SoundEffectVolume):
                    {
                        Utilities.DrawCenteredFull("Sound Volume", Program.InGameUILarge, 200, Color.Orange);
                        Utilities.DrawCenteredFull("Music Volume", Program.InGameUILarge, 360, Color.White);
                        Utilities.DrawCenteredFull("Rumble", Program.InGameUILarge, 520, Color.White);
                        break;
                    }
                case (OptionsMenuOption.MusicVolume):
                    {
                        Utilities.DrawCenteredFull("Sound Volume", Program.InGameUILarge, 200, Color.White);
                        Utilities.DrawCenteredFull("Music Volume", Program.InGameUILarge, 360, Color.Orange);
                        Utilities.DrawCenteredFull("Rumble", Program.InGameUILarge, 520, Color.White);
                        break;
                    }
                case (OptionsMenuOption.Rumble):
                    {
                        Utilities.DrawCenteredFull("Sound Volume", Program.InGameUILarge, 200, Color.White);
                        Utilities.DrawCenteredFull("Music Volume", Program.InGameUILarge, 360, Color.White);
                        Utilities.DrawCenteredFull("Rumble", Program.InGameUILarge, 520, Color.Orange);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            if (Program.EnableRumble)
            {
                Utilities.DrawCenteredFull("< On >", Program.InGameUI, 600, Color.White, Color.Gray);
            }
            else
            {
                Utilities.DrawCenteredFull("< Off >", Program.InGameUI, 600, Color.White, Color.Gray);
            }
            int yPositionLevel1 = 300;

            // A level of N lights the first N toggles at x 550, 600, 650, 700 and 750. Example:
            // level 3 draws three on and two off. Values outside 0 to 5 draw no toggles.
            switch (Convert.ToInt32(currentMusic.CurrentSoundEffectVolumeLevel))
            {
                case 0:
                    {
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);
                        break;
                    }
                case 1:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);
                        break;
                    }
                case 2:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);
                        break;
                    }
                case 3:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);

                        break;
                    }
                case 4:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);

                        break;
                    }
                case 5:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 200, yPositionLevel1), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 250, yPositionLevel1), buttonRect, Color.White);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // The music row sits 150 pixels below the sound row, at y 450.
            int yPositionLevel2 = 150 + yPosition;
            switch (Convert.ToInt32(currentMusic.CurrentMusicVolumeLevel))
            {
                case 0:
                    {
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);

                        break;
                    }
                case 1:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);

                        break;
                    }
                case 2:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);

                        break;
                    }
                case 3:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);

                        break;
                    }
                case 4:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOff, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);

                        break;
                    }
                case 5:
                    {
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 50, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 100, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 150, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 200, yPositionLevel2), buttonRect, Color.White);
                        Program.SpriteBatch.Draw(toggleOn, new Vector2(xPosition + 250, yPositionLevel2), buttonRect, Color.White);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Draws the cabinet, a full-screen backdrop, the high-score panel centred on (640, 360)
        /// and the entries through HighScores.Draw, with the back-button overlay last.
        /// </summary>
        private void DrawHighScores()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();
            Program.SpriteBatch.Draw(highScoresBig, Vector2.Zero, Color.White);
            // Centring uses x = 640 - width / 2 and y = 360 - height / 2. Integer division drops
            // the half pixel, so an odd size sits half a pixel toward the left or top.
            Program.SpriteBatch.Draw(highScores, new Vector2(640 - highScores.Width / 2, 360 - highScores.Height / 2), Color.White);
            Program.CurrentHighScores.Draw();

            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Same layout as the high scores screen, with the credits image centred.
        /// </summary>
        private void DrawCredits()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);


            DrawCabinet();
            Program.SpriteBatch.Draw(credits, new Vector2(640 - credits.Width / 2, 360 - credits.Height / 2), Color.White);

            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// For a gamer signed in on LastPlayerIndex, shows a code that Encryption.GetPromoCode
        /// produces from that gamer's gamertag. Without one, it shows a sign-in prompt.
        /// </summary>
        private void DrawArcadecraft()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();
            // The collection is indexed by pad, and the code treats null as no gamer on that pad.
            SignedInGamer signedInPlayer = Gamer.SignedInGamers[Program.LastPlayerIndex];
            if (signedInPlayer != null)
            {
                string promoCode = Encryption.GetPromoCode(signedInPlayer.Gamertag, "FG1");

                Program.SpriteBatch.Draw(acBackgroundBig, Vector2.Zero, Color.White);
                Utilities.DrawCenteredFull(promoCode, Program.InGameUILarge, 300, Color.Orange);
            }
            else
            {
                Utilities.DrawCenteredFull("Login to get the code to unlock the" + System.Environment.NewLine + "Bad Caterpillar cabinent in Arcadecraft",
                                           Program.InGameUILarge, 360, Color.Orange);
            }
            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Draws the four ships in rows at y 100, 200, 300 and 400, and the selection border at
        /// SelectedShip * 100, so ship 3 gets the border at y 300.
        /// </summary>
        private void DrawSelectShip()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();
            
            // Each row takes its x from selectShip1's width, so all rows share one left edge.
            Program.SpriteBatch.Draw(selectShip1, new Vector2(640 - selectShip1.Width / 2, 100), Color.White);
            Program.SpriteBatch.Draw(selectShip2, new Vector2(640 - selectShip1.Width / 2, 200), Color.White);
            Program.SpriteBatch.Draw(selectShip3, new Vector2(640 - selectShip1.Width / 2, 300), Color.White);
            Program.SpriteBatch.Draw(selectShip4, new Vector2(640 - selectShip1.Width / 2, 400), Color.White);

            // In trial mode ships 2 to 4 get the locked overlay. This matches UpdateSelectShip,
            // which only lets ship 1 start in a trial.
            if (Guide.IsTrialMode)
            {
                Program.SpriteBatch.Draw(selectShipTrialMode, new Vector2(640 - selectShip1.Width / 2, 200), Color.White);
                Program.SpriteBatch.Draw(selectShipTrialMode, new Vector2(640 - selectShip1.Width / 2, 300), Color.White);
                Program.SpriteBatch.Draw(selectShipTrialMode, new Vector2(640 - selectShip1.Width / 2, 400), Color.White);
            }
            Program.SpriteBatch.Draw(selectShipBorder, new Vector2(640 - selectShipBorder.Width / 2, Program.CurrentPlayer.SelectedShip * 100), Color.White);

            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Shows only the chosen ship with a speech bubble and quote, all faded by
        /// selectShipQuoteTimer, so they vanish as the timer reaches 0 and StartGame runs.
        /// </summary>
        private void DrawSelectShipQuote()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();

            // Ships 1 and 2 get the bubble in the row below them, and ships 3 and 4 in the row
            // above. Example: ship 3 sits at y 300, its bubble at 200 and the text at 225.
            switch (Program.CurrentPlayer.SelectedShip)
            {
                case 1:
                    {
                        Program.SpriteBatch.Draw(selectShip1, new Vector2(640 - selectShip1.Width / 2, 100), Color.White * selectShipQuoteTimer);
                        Program.SpriteBatch.Draw(selectShipQuoteUp, new Vector2(640 - selectShip1.Width / 2, 200), Color.White * selectShipQuoteTimer);
                        Utilities.DrawCenteredFull(playerQuote, Program.QuoteUI, 225, Color.Orange * selectShipQuoteTimer);
                        break;
                    }
                case 2:
                    {
                        Program.SpriteBatch.Draw(selectShip2, new Vector2(640 - selectShip1.Width / 2, 200), Color.White * selectShipQuoteTimer);
                        Program.SpriteBatch.Draw(selectShipQuoteUp, new Vector2(640 - selectShip1.Width / 2, 300), Color.White * selectShipQuoteTimer);
                        Utilities.DrawCenteredFull(playerQuote, Program.QuoteUI, 325, Color.Orange * selectShipQuoteTimer);
                        break;
                    }
                case 3:
                    {
                        Program.SpriteBatch.Draw(selectShip3, new Vector2(640 - selectShip1.Width / 2, 300), Color.White * selectShipQuoteTimer);
                        Program.SpriteBatch.Draw(selectShipQuoteDown, new Vector2(640 - selectShip1.Width / 2, 200), Color.White * selectShipQuoteTimer);
                        Utilities.DrawCenteredFull(playerQuote, Program.QuoteUI, 225, Color.Orange * selectShipQuoteTimer);
                        break;
                    }
                case 4:
                    {
                        Program.SpriteBatch.Draw(selectShip4, new Vector2(640 - selectShip1.Width / 2, 400), Color.White * selectShipQuoteTimer);
                        Program.SpriteBatch.Draw(selectShipQuoteDown, new Vector2(640 - selectShip1.Width / 2, 300), Color.White * selectShipQuoteTimer);
                        Utilities.DrawCenteredFull(playerQuote, Program.QuoteUI, 325, Color.Orange * selectShipQuoteTimer);
                        break;
                    }
            }


            Program.SpriteBatch.Draw(selectShipBorder, new Vector2(640 - selectShipBorder.Width / 2, Program.CurrentPlayer.SelectedShip * 100), Color.White * selectShipQuoteTimer);

            // The back overlay is drawn last and is not faded.
            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Lets the player pick one of four ships with wrap-around, go back with B or Escape, or
        /// confirm with A or Start to move to the quote screen.
        /// </summary>
        private void UpdateSelectShip()
        {
            UpdateMenuHeld();
            CloseBlinds();

            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }

            if (ButtonStartPressed() || ButtonAPressed())
            {
                // In trial mode only ship 1 can be confirmed. Any other ship gives a 2-second
                // message.
                if ((!Guide.IsTrialMode) || (Program.CurrentPlayer.SelectedShip == 1))
                {
                    Program.SoundBank.PlayCue("MenuSelected");
                    Program.RumbleObject.Rumble_MenuChanged();
                    // The quote timer is reset and the fast flag cleared on each confirm, so an
                    // earlier skip does not carry over.
                    selectShipQuoteTimer = SELECT_SHIP_TIME;
                    Program.CurrentGameMode = GameMode.SelectShipQuotes;
                    fastUpdateShipQuote = false;
                    SetPlayerQuote();
                }
                else
                {
                    Program.SoundBank.PlayCue("Error");
                    Program.ErrorMessage = "Available in full version only!";
                    Program.ErrorTimer = 2.0f;
                }
            }

            if (AllUpButtonPressed() || menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentPlayer.SelectedShip--;
                // Ships are numbered 1 to 4. Up from 1 gives 0, which wraps to 4.
                if (Program.CurrentPlayer.SelectedShip < 1)
                {
                    Program.CurrentPlayer.SelectedShip = 4;
                }
            }

            if (AllDownButtonPressed() || menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0.0f;
                Program.SoundBank.PlayCue("MenuClick");
                Program.RumbleObject.Rumble_MenuChanged();
                Program.CurrentPlayer.SelectedShip++;
                if (Program.CurrentPlayer.SelectedShip > 4)
                {
                    Program.CurrentPlayer.SelectedShip = 1;
                }
            }
        }

        /// <summary>
        /// Picks one of four quotes for the selected ship. Next(0, 4) returns 0 to 3; values 1 to 3
        /// pick the first three texts and 0 falls through to the last, so each quote is equally
        /// likely.
        /// </summary>
        private void SetPlayerQuote()
        {
            int randomQuote = Program.Random.Next(0, 4);
            switch (Program.CurrentPlayer.SelectedShip)
            {
                case 1:
                    {
                        if (randomQuote == 1)
                        {
                            playerQuote = "It's time to light the" + System.Environment.NewLine + "tires and kick the fires!";
                        }
                        else if (randomQuote == 2)
                        {
                            playerQuote = "Looking for a hero?" + System.Environment.NewLine + "My schedule's wide open!";
                        }
                        else if (randomQuote == 3)
                        {
                            playerQuote = "Do you like your bugs" + System.Environment.NewLine + "regular or extra crispy?";
                        }
                        else
                        {
                            playerQuote = "Good day to be a hero," + System.Environment.NewLine + "bad day to be a bug!";
                        }
                        break;
                    }
                case 2:
                    {
                        if (randomQuote == 1)
                        {
                            playerQuote = "Killing all these bugs " + System.Environment.NewLine + "is making me hungry!";
                        }
                        else if (randomQuote == 2)
                        {
                            playerQuote = "Did someone say" + System.Environment.NewLine + "ham sandwich?!?";
                        }
                        else if (randomQuote == 3)
                        {
                            playerQuote = "Where's the cup holder" + System.Environment.NewLine + "in this thing?!?";
                        }
                        else
                        {
                            playerQuote = "I can't believe I'm" + System.Environment.NewLine + "missing 2nd lunch for this!";
                        }
                        break;
                    }
                case 3:
                    {
                        if (randomQuote == 1)
                        {
                            playerQuote = "For each bug that attacks" + System.Environment.NewLine + "me, I shall kill you!";
                        }
                        else if (randomQuote == 2)
                        {
                            playerQuote = "I'll see you in hell." + System.Environment.NewLine + "And your little dog too.";
                        }
                        else if (randomQuote == 3)
                        {
                            playerQuote = "You've got the right" + System.Environment.NewLine + "to be dead!";
                        }
                        else
                        {
                            playerQuote = "I'll kill 'em all." + System.Environment.NewLine + "And the bugs too!";
                        }
                        break;
                    }
                case 4:
                    {
                        if (randomQuote == 1)
                        {
                            playerQuote = "Does this space-suit" + System.Environment.NewLine + "make me look fat?";
                        }
                        else if (randomQuote == 2)
                        {
                            playerQuote = "Where's an exterminator" + System.Environment.NewLine + "when you need one?!?";
                        }
                        else if (randomQuote == 3)
                        {
                            playerQuote = "Where's the Oprah special" + System.Environment.NewLine + "on giant killer space bugs?";
                        }
                        else
                        {
                            playerQuote = "My mom always said there" + System.Environment.NewLine + "would be days like this!";
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// Runs the quote countdown, normally 3 seconds. A or Start caps the timer at 1 and doubles
        /// its rate, so the rest takes at most 0.5 s. When the timer reaches 0 or below, StartGame
        /// switches to play.
        /// </summary>
        private void UpdateSelectShipQuote()
        {
            CloseBlinds();

            if (ButtonStartPressed() || ButtonAPressed())
            {
                fastUpdateShipQuote = true;
                // Example: pressed with 2.4 s left, the timer becomes 1.0 and then falls by 2 / 60
                // per frame, reaching 0 after about 30 frames.
                if (selectShipQuoteTimer > 1.0f)
                {
                    selectShipQuoteTimer = 1.0f;
                }
            }

            if (selectShipQuoteTimer > 0.0f)
            {
                if (fastUpdateShipQuote)
                {
                    selectShipQuoteTimer -= Program.ElapsedTime * 2.0f;
                }
                else
                {
                    selectShipQuoteTimer -= Program.ElapsedTime;
                }
            }
            else
            {
                // StartGame changes the mode, so this branch runs in a single frame.
                StartGame();
            }

            // B or Escape cancels to the main menu without starting a game.
            if (ButtonBPressed() || EscapePressed())
            {
                Program.SoundBank.PlayCue("Back");
                Program.CurrentGameMode = GameMode.MainMenu;
            }
        }


        /// <summary>
        /// Bounces startButtonScale between 1.0 and 1.5 at one unit per second, half a second each
        /// way. The limit checks run before the step, so the value can pass a limit by one frame's
        /// step before it is snapped back on the next frame.
        /// </summary>
        private void UpdateTextPulsing()
        {
            if (startButtonScale > 1.5f)
            {
                startButtonScaleUp = false;
                startButtonScale = 1.5f;
            }
            else if (startButtonScale < 1.0f)
            {
                startButtonScaleUp = true;
                startButtonScale = 1.0f;
            }

            if (startButtonScaleUp)
            {
                startButtonScale += Program.ElapsedTime * 1.0f;
            }
            else
            {
                startButtonScale -= Program.ElapsedTime * 1.0f;
            }
        }



        /// <summary>
        /// Draws one full-screen promotion image for otherGamesPage, with the back and next-game
        /// overlays on top. Page 8, and any value outside 1 to 7, falls through to the last image.
        /// </summary>
        private void DrawOtherGames()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();
            
            if (otherGamesPage == 1)
            {
                Program.SpriteBatch.Draw(otherGamesTriviaOrDieME, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 2)
            {
                Program.SpriteBatch.Draw(otherGames2D, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 3)
            {
                Program.SpriteBatch.Draw(otherGamesVolchaos, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 4)
            {
                Program.SpriteBatch.Draw(otherGamesHypershipStill, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 5)
            {
                Program.SpriteBatch.Draw(otherGamesTriviaOrDie, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 6)
            {
                Program.SpriteBatch.Draw(otherGamesHypership, Vector2.Zero, Color.White);
            }
            else if (otherGamesPage == 7)
            {
                Program.SpriteBatch.Draw(otherGamesAbductionAction, Vector2.Zero, Color.White);
            }
            else
            {
                Program.SpriteBatch.Draw(otherGamesNasty, Vector2.Zero, Color.White);
            }
            
            Program.SpriteBatch.Draw(backBackground, Vector2.Zero, Color.White);
            Program.SpriteBatch.Draw(nextGameBackground, Vector2.Zero, Color.White);
        }



        /// <summary>
        /// Draws the cabinet with the upsell image over it. Unlike the other menu screens, it adds
        /// no back overlay.
        /// </summary>
        private void DrawUpsell()
        {
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(Color.Black);

            DrawCabinet();

            Program.SpriteBatch.Draw(upsell, Vector2.Zero, Color.White);
        }



        /// <summary>
        /// Draws the level and then the player into the render target and adds the pause overlay
        /// there. It then builds the screen: clear to cabinetColor, the game view scaled by 1.2
        /// into the centre, the cabinet panels on top, and the pause and game-over menus in screen
        /// space.
        /// </summary>
        private void DrawNormalGame()
        {
            Program.CurrentLevel.Draw();
            Program.CurrentPlayer.Draw();
            if (Program.Paused)
            {
                // The paused image is drawn in game space, so it is scaled along with the
                // playfield.
                Program.SpriteBatch.Draw(pausedTexture, Vector2.Zero, Color.White);
            }
            Program.SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            // gameTexture is the same object as renderTarget. It is read only after the target has
            // been unset.
            gameTexture = renderTarget;

            Program.SpriteBatch.Begin();
            GraphicsDevice.Clear(cabinetColor);

            Program.SpriteBatch.Draw(gameTexture,
                                    new Rectangle(448,
                                                  72,
                                                  384,
                                                  576),
                                    new Rectangle(0,
                                                  0,
                                                  320,
                                                  480), Color.White);

            // The panels are drawn over the game view, so they cover it until they have opened to
            // -200.
            DrawCabinet();
            DrawPauseMenu();
            DrawGameOverMenu();
        }

        /// <summary>
        /// Draws the two pause rows at y 360 and 440 while paused, with the selected one in orange.
        /// </summary>
        private void DrawPauseMenu()
        {
            if (Program.Paused)
            {
                if (Program.CurrentPauseOption == PauseOption.ResumeGame)
                {
                    Utilities.DrawCenteredFull("Resume Game", Program.InGameUILarge, 360, Color.Orange);
                }
                else
                {
                    Utilities.DrawCenteredFull("Resume Game", Program.InGameUILarge, 360, Color.White);
                }
                if (Program.CurrentPauseOption == PauseOption.QuitGame)
                {
                    Utilities.DrawCenteredFull("Quit Game", Program.InGameUILarge, 440, Color.Orange);
                }
                else
                {
                    Utilities.DrawCenteredFull("Quit Game", Program.InGameUILarge, 440, Color.White);
                }
            }
        }

        /// <summary>
        /// Shows New Game and Quit at y 460 and 540 only once the level is in GameOver and its
        /// GameOverTimer has run out, the same point at which UpdateGameOverMenu starts taking
        /// input.
        /// </summary>
        private void DrawGameOverMenu()
        {
            if (Program.CurrentLevel.CurrentLevelState == Level.LevelState.GameOver && Program.CurrentLevel.GameOverTimer <= 0.0f)
            {
                if (Program.CurrentGameOverOption == GameOverOption.NewGame)
                {
                    Utilities.DrawCenteredFull("New Game", Program.InGameUILarge, 460, Color.Orange);
                }
                else
                {
                    Utilities.DrawCenteredFull("New Game", Program.InGameUILarge, 460, Color.White);
                }
                if (Program.CurrentGameOverOption == GameOverOption.QuitGame)
                {
                    Utilities.DrawCenteredFull("Quit Game", Program.InGameUILarge, 540, Color.Orange);
                }
                else
                {
                    Utilities.DrawCenteredFull("Quit Game", Program.InGameUILarge, 540, Color.White);
                }
            }
        }

        /// <summary>
        /// Reports a fresh A press on any pad, checking pads One to Four in order, and records the
        /// first pad found as Program.LastPlayerIndex. Space also counts but leaves LastPlayerIndex
        /// as it was.
        /// </summary>
        private bool AllAButtonPressed()
        {
            if (player1GamePadState.Buttons.A == ButtonState.Pressed)
            {
                // A fresh press means down now and not down in the previous frame's saved state,
                // so a held button returns false after its first frame.
                if (previousPlayer1GamePadState.Buttons.A != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.One;
                    return true;
                }
            }
            if (player2GamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (previousPlayer2GamePadState.Buttons.A != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Two;
                    return true;
                }
            }
            if (player3GamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (previousPlayer3GamePadState.Buttons.A != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Three;
                    return true;
                }
            }
            if (player4GamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (previousPlayer4GamePadState.Buttons.A != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Four;
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space) && Program.PreviousKeyboardState.IsKeyUp(Keys.Space))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same scan as AllAButtonPressed, for Start, with Enter as the keyboard equivalent.
        /// </summary>
        private bool AllStartButtonPressed()
        {
            if (player1GamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (previousPlayer1GamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.One;
                    return true;
                }
            }
            if (player2GamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (previousPlayer2GamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Two;
                    return true;
                }
            }
            if (player3GamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (previousPlayer3GamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Three;
                    return true;
                }
            }
            if (player4GamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (previousPlayer4GamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    Program.LastPlayerIndex = PlayerIndex.Four;
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Enter) && Program.PreviousKeyboardState.IsKeyUp(Keys.Enter))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only on the frame Escape goes down.
        /// </summary>
        private bool EscapePressed()
        {
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Escape) && Program.PreviousKeyboardState.IsKeyUp(Keys.Escape))
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Unlike the All* helpers, this and the other single-button helpers read only the pad at
        /// LastPlayerIndex, through Program.CurrentGamePadState and PreviousGamePadState. Enter is
        /// the keyboard equivalent.
        /// </summary>
        private bool ButtonStartPressed()
        {
            if (Program.CurrentGamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Enter) && Program.PreviousKeyboardState.IsKeyUp(Keys.Enter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Space is the keyboard equivalent of A; the A key is used for left instead.
        /// </summary>
        private bool ButtonAPressed()
        {
            if (Program.CurrentGamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.A != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space) && Program.PreviousKeyboardState.IsKeyUp(Keys.Space))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The B key stands in for the B button.
        /// </summary>
        private bool ButtonBPressed()
        {
            if (Program.CurrentGamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.B != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.B) && Program.PreviousKeyboardState.IsKeyUp(Keys.B))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The X key stands in for the X button.
        /// </summary>
        private bool ButtonXPressed()
        {
            if (Program.CurrentGamePadState.Buttons.X == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.X != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.X) && Program.PreviousKeyboardState.IsKeyUp(Keys.X))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The Y key stands in for the Y button.
        /// </summary>
        private bool ButtonYPressed()
        {
            if (Program.CurrentGamePadState.Buttons.Y == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.Y != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Y) && Program.PreviousKeyboardState.IsKeyUp(Keys.Y))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True while up is held. The D-pad counts only after two consecutive frames, leaving its
        /// first frame to AllUpButtonPressed; the left stick counts for any upward reading; Up and
        /// W count while down.
        /// </summary>
        private bool AllUpHeld()
        {
            if (Program.CurrentGamePadState.DPad.Up == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Up == ButtonState.Pressed)
                {
                    return true;
                }
            }
            // The stick counts as held from its first frame, so the held timer starts growing on
            // the same frame the press is reported.
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y > 0.0f)
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Up))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.W))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of AllUpHeld for down, using Down and S on the keyboard.
        /// </summary>
        private bool AllDownHeld()
        {
            if (Program.CurrentGamePadState.DPad.Down == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Down == ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y < 0.0f)
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Down))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.S))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fresh-down detection: D-pad down newly pressed, the left stick crossing from zero or
        /// above to below zero, or Down or S going down this frame.
        /// </summary>
        private bool AllDownButtonPressed()
        {
            if (Program.CurrentGamePadState.DPad.Down == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Down != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y < 0.0f)
            {
                // Comparing with the previous Y means a stick held down fires only once here.
                // Further steps come from the held timer.
                if (Program.PreviousGamePadState.ThumbSticks.Left.Y >= 0.0f)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Down) && Program.PreviousKeyboardState.IsKeyUp(Keys.Down))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.S) && Program.PreviousKeyboardState.IsKeyUp(Keys.S))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of AllDownButtonPressed for up: the stick must cross from zero or below to above
        /// zero, and Up or W must go down this frame.
        /// </summary>
        private bool AllUpButtonPressed()
        {
            if (Program.CurrentGamePadState.DPad.Up == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Up != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y > 0.0f)
            {
                if (Program.PreviousGamePadState.ThumbSticks.Left.Y <= 0.0f)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Up) && Program.PreviousKeyboardState.IsKeyUp(Keys.Up))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.W) && Program.PreviousKeyboardState.IsKeyUp(Keys.W))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Left on the D-pad, the Left arrow or the A key, each only on the frame it goes down. The
        /// stick is not read here, so each volume change needs a separate press.
        /// </summary>
        private bool AllLeftButtonPressed()
        {
            if (Program.CurrentGamePadState.DPad.Left == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Left != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Left) && Program.PreviousKeyboardState.IsKeyUp(Keys.Left))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.A) && Program.PreviousKeyboardState.IsKeyUp(Keys.A))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Right on the D-pad, the Right arrow or the D key, each only on the frame it goes down.
        /// </summary>
        private bool AllRightButtonPressed()
        {
            if (Program.CurrentGamePadState.DPad.Right == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.DPad.Right != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Right) && Program.PreviousKeyboardState.IsKeyUp(Keys.Right))
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.D) && Program.PreviousKeyboardState.IsKeyUp(Keys.D))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks IsConnected on the saved state of the pad at LastPlayerIndex. Keyboard input
        /// plays no part, so the result depends only on that pad.
        /// </summary>
        private bool ControllerDisconnected()
        {
            switch (Program.LastPlayerIndex)
            {
                case PlayerIndex.One:
                    {
                        if (!player1GamePadState.IsConnected)
                        {
                            return true;
                        }
                        break;
                    }
                case PlayerIndex.Two:
                    {
                        if (!player2GamePadState.IsConnected)
                        {
                            return true;
                        }
                        break;
                    }
                case PlayerIndex.Three:
                    {
                        if (!player3GamePadState.IsConnected)
                        {
                            return true;
                        }
                        break;
                    }
                case PlayerIndex.Four:
                    {
                        if (!player4GamePadState.IsConnected)
                        {
                            return true;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return false;
        }
    }
}
