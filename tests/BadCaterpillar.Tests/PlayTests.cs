/*
 * Each test chains key presses, waits and checks onto a GameScript, and Run plays them one step
 * per frame; when the test process itself calls Run, it starts a child process that runs the same
 * test method again, and that child plays the game. The checks inside Do steps run inside the
 * game's frame, so a failed assert is caught by the script's driver and fails the test. The
 * helpers read Game1's and Music's private fields by reflection through Private. Play starts in
 * trial mode with nobody signed in. Tests that sign a gamer in or buy the full version clear that
 * static state again in a finally block.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BadCaterpillar.Tests
{
    /// <summary>One short test for each thing the game does, played through Game1 with the keyboard.</summary>
    [Collection("Game1")]
    public class PlayTests
    {
        /// <summary>
        /// Reads the private field currentMusic through game.GetType(), so the field has to be
        /// declared on Game1 itself; reflection on the derived type does not return a base class's
        /// private field.
        /// </summary>
        internal static Music MusicOf(Game1 game)
        {
            return Private.Get<Music>(game, "currentMusic");
        }

        /// <summary>
        /// Compares by reference with the static private Song that Music keeps for the title;
        /// Private.Get(Type, …) reads a static field with a null target.
        /// </summary>
        internal static bool TitleSongPlays()
        {
            return MediaPlayer.Queue.ActiveSong == Private.Get<Song>(typeof(Music), "titleMusic");
        }

        /// <summary>
        /// Only zeroes Health and removes nothing, so the level's own update decides when it ends;
        /// callers then wait with Until for LevelState.Ending.
        /// </summary>
        internal static void KillEveryPiece()
        {
            foreach (CaterpillarPiece piece in Program.CurrentLevel.CaterpillarPieces)
            {
                piece.Health = 0;
            }
        }

        /// <summary>
        /// No key is ever pressed, so every screen change here comes from the game's own timers;
        /// the final check shows that the title screen is still up five frames after it appears.
        /// </summary>
        [Fact]
        public void SplashIntroAndTitlePassByTheirTimers()
        {
            new GameScript()
                .Until(() => Program.CurrentGameMode == Game1.GameMode.IntroEnemies)
                .Do(() => Assert.True(TitleSongPlays()))
                .Until(() => Program.CurrentGameMode == Game1.GameMode.TitleScreen)
                .Frames(5)
                .Do(() => Assert.Equal(Game1.GameMode.TitleScreen, Program.CurrentGameMode))
                .Run();
        }

        /// <summary>
        /// PlayGame sets Program.Device to null before the game starts, so a device can only come
        /// from the title press, and the storage selector completes at once.
        /// </summary>
        [Fact]
        public void TitlePicksDeviceLoadsOptionsAndScoresAndShowsMenu()
        {
            new GameScript()
                .Press(Keys.Enter, Keys.Enter)
                .Until(() => Program.CurrentGameMode == Game1.GameMode.TitleScreen)
                .Do(() => Assert.Null(Program.Device))
                .Press(Keys.Enter)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode);
                    Assert.NotNull(Program.Device);
                    // The save folder is new for each script, so these ten scores are the ones the
                    // game seeds, not ones loaded from an earlier run.
                    Assert.Equal(10, Program.CurrentHighScores.Count);
                    Assert.Equal(Game1.MainMenuOption.StartGame, Program.CurrentMainMenuOption);
                })
                .Run();
        }

        [Fact]
        public void MainMenuWrapsOpensRowsAndExitEndsTheProgram()
        {
            // With expectExit, Run fails if every step finishes, so choosing Exit has to close the
            // game before the 30 waiting frames run out. The W presses reach Exit only because the
            // menu still highlights High Scores after Escape: one step up reaches Start Game and
            // the next wraps around to Exit.
            new GameScript()
                .ToMainMenu()
                .Press(Keys.Up)
                .Do(() => Assert.Equal(Game1.MainMenuOption.Exit, Program.CurrentMainMenuOption))
                .Press(Keys.Down)
                .Do(() => Assert.Equal(Game1.MainMenuOption.StartGame, Program.CurrentMainMenuOption))
                .Press(Keys.S, Keys.Enter)
                .Do(() => Assert.Equal(Game1.GameMode.HighScores, Program.CurrentGameMode))
                .Press(Keys.Escape, Keys.W, Keys.W)
                .Do(() => Assert.Equal(Game1.MainMenuOption.Exit, Program.CurrentMainMenuOption))
                .Press(Keys.Space)
                .Frames(30)
                .Run(expectExit: true);
        }

        [Fact]
        public void OptionsStepClampToggleAndLeavingSavesThreeLines()
        {
            // Each row gets three presses in the same direction, which is what tests the clamping.
            // Sound effects then read Five and music reads Off, and a single Right toggles rumble
            // off. Leaving with B writes Options.sav as three lines in that order: "5", "0", "0".
            GameScript script = new GameScript();
            script.ToMainMenu()
                .Press(Keys.Down, Keys.Down, Keys.Space)
                .Do(() => Assert.Equal(Game1.GameMode.Options, Program.CurrentGameMode))
                .Press(Keys.Right, Keys.Right, Keys.Right)
                .Press(Keys.Down, Keys.Left, Keys.Left, Keys.Left)
                .Press(Keys.Down, Keys.Right)
                .Do(() =>
                {
                    Assert.Equal(Music.VolumeLevel.Five, MusicOf(script.Game).CurrentSoundEffectVolumeLevel);
                    Assert.Equal(Music.VolumeLevel.Off, MusicOf(script.Game).CurrentMusicVolumeLevel);
                    Assert.False(Program.EnableRumble);
                })
                .Press(Keys.B)
                .Do(() => Assert.Equal(new[] { "5", "0", "0" }, File.ReadAllLines(script.SavedFile("Options.sav"))))
                .Run();
        }

        [Fact]
        public void HighScoresShowsTheTenSeededRowsOnAFirstRun()
        {
            // The first row is TopPlayer with 81750 and the tenth is Pizza; this holds only while
            // no HighScores file exists in the fresh save folder.
            new GameScript()
                .ToMainMenu()
                .Press(Keys.Down, Keys.Space)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.HighScores, Program.CurrentGameMode);
                    Assert.Equal(10, Program.CurrentHighScores.Count);
                    Assert.Equal("TopPlayer", Program.CurrentHighScores[0].Name);
                    Assert.Equal(81750, Program.CurrentHighScores[0].Score);
                    Assert.Equal("Pizza", Program.CurrentHighScores[9].Name);
                })
                .Press(Keys.B)
                .Do(() => Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode))
                .Run();
        }

        [Fact]
        public void CreditsAndOtherGamesPagesWrapAndBackReturns()
        {
            GameScript script = new GameScript();
            // The page counter starts at 1 and there are eight pages, so seven Spaces reach page 8
            // and the eighth Space wraps back to 1.
            script.ToMainMenu()
                .Press(Keys.Down, Keys.Down, Keys.Down, Keys.Space)
                .Do(() => Assert.Equal(Game1.GameMode.Credits, Program.CurrentGameMode))
                .Press(Keys.B, Keys.Y)
                .Do(() => Assert.Equal(Game1.GameMode.OtherGames, Program.CurrentGameMode))
                .Press(Keys.Space, Keys.Space, Keys.Space, Keys.Space, Keys.Space, Keys.Space, Keys.Space)
                .Do(() => Assert.Equal(8, Private.Get<int>(script.Game, "otherGamesPage")))
                .Press(Keys.Space)
                .Do(() => Assert.Equal(1, Private.Get<int>(script.Game, "otherGamesPage")))
                .Press(Keys.Escape)
                .Do(() => Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode))
                .Run();
        }

        [Fact]
        public void ShipSelectWrapsTrialAllowsShipOneAndTheQuoteStartsLevelOne()
        {
            // Up from the first ship wraps to ship 4, and Down from ship 4 wraps to ship 1. In the
            // default trial mode only ship 1 may be chosen, so Space on ship 4 leaves the game in
            // SelectShip with the full-version message.
            new GameScript()
                .ToMainMenu()
                .Press(Keys.Space, Keys.Up)
                .Do(() => Assert.Equal(4, Program.CurrentPlayer.SelectedShip))
                .Press(Keys.Space)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.SelectShip, Program.CurrentGameMode);
                    Assert.Equal("Available in full version only!", Program.ErrorMessage);
                })
                .Press(Keys.Down)
                .Do(() => Assert.Equal(1, Program.CurrentPlayer.SelectedShip))
                .Press(Keys.Space)
                .Do(() => Assert.Equal(Game1.GameMode.SelectShipQuotes, Program.CurrentGameMode))
                .Press(Keys.Space)
                .Frames(40)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.NormalGame, Program.CurrentGameMode);
                    Assert.Equal(1, Program.CurrentLevel.LevelNumber);
                })
                .Run();
        }

        [Fact]
        public void PlayALevelMoveFireBombAndTheLastPieceEndsTheLevel()
        {
            float startX = 0;
            // Hold(key, 10) adds the key in one step and waits through ten Frames steps; it
            // removes the key in the step after that. The added block sits 8 pixels right of the
            // ship at y 300, where the held fire should hit it and lower its Health below 3.
            new GameScript()
                .ToMainMenu()
                .StartLevelOne()
                .Do(() => startX = Program.CurrentPlayer.Position.X)
                .Hold(Keys.Left, 10)
                .Do(() =>
                {
                    Assert.True(Program.CurrentPlayer.Position.X < startX);
                    Program.CurrentLevel.Blocks.Add(new Block { Position = new Vector2(Program.CurrentPlayer.Position.X + 8, 300) });
                })
                .Hold(Keys.Space, 30)
                .Do(() =>
                {
                    Assert.True(Program.CurrentLevel.ShotsFired > 0);
                    Assert.True(Program.CurrentPlayer.Score > 0);
                    Assert.True(Program.CurrentLevel.Blocks.Last().Health < 3);
                })
                .Press(Keys.B)
                .Do(() => Assert.Equal(0, Program.CurrentPlayer.Bombs))
                .Do(KillEveryPiece)
                .Until(() => Program.CurrentLevel.CurrentLevelState == Level.LevelState.Ending)
                .Do(() => Assert.Contains(Program.CurrentLevel.LevelGrade, new[] { "a", "b", "c", "d", "f" }))
                .Press(Keys.X)
                .Do(() =>
                {
                    // On the ending screen X moves on to the next level, which begins in its
                    // Starting state.
                    Assert.Equal(2, Program.CurrentLevel.LevelNumber);
                    Assert.Equal(Level.LevelState.Starting, Program.CurrentLevel.CurrentLevelState);
                })
                .Run();
        }

        [Fact]
        public void PauseResumesOrQuitsToTheMenuWithTheTitleSong()
        {
            // Escape pauses and Enter resumes; a second Escape, Down and Space picks the pause
            // menu's second row, which leaves play for the main menu and switches back to the
            // title song.
            new GameScript()
                .ToMainMenu()
                .StartLevelOne()
                .Do(() => Assert.False(TitleSongPlays()))
                .Press(Keys.Escape)
                .Do(() => Assert.True(Program.Paused))
                .Press(Keys.Enter)
                .Do(() => Assert.False(Program.Paused))
                .Press(Keys.Escape, Keys.Down, Keys.Space)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode);
                    Assert.True(TitleSongPlays());
                })
                .Run();
        }

        [Fact]
        public void GameOverShowsStatsAndNewGameRestartsButTrialSavesNoScore()
        {
            GameScript script = new GameScript();
            // Setting Lives to 1 before Killed makes that death end the game at once, and trial
            // mode reports that high scores will not be saved. Space on the finished game-over
            // screen starts a new game with 3 lives; on the second game over, Down then Space
            // returns to the main menu.
            script.ToMainMenu()
                .StartLevelOne()
                .Do(() =>
                {
                    Program.CurrentPlayer.Lives = 1;
                    Program.CurrentPlayer.Killed();
                    Assert.Equal(Level.LevelState.GameOver, Program.CurrentLevel.CurrentLevelState);
                    Assert.Contains("Saving high scores disabled", Program.ErrorMessage);
                })
                .Until(() => Program.CurrentLevel.GameOverTimer <= 0)
                .Press(Keys.Space)
                .Do(() =>
                {
                    Assert.Equal(Level.LevelState.Starting, Program.CurrentLevel.CurrentLevelState);
                    Assert.Equal(3, Program.CurrentPlayer.Lives);
                    Program.CurrentPlayer.Lives = 1;
                    Program.CurrentPlayer.Killed();
                })
                .Until(() => Program.CurrentLevel.GameOverTimer <= 0)
                .Press(Keys.Down, Keys.Space)
                .Do(() => Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode))
                .Run();
            // This check runs twice: first in the child after its game exits, then in the test
            // process once the child returns. Both processes look in the same save folder, because
            // its path is passed to the child in an environment variable.
            Assert.False(File.Exists(script.SavedFile("HighScores.txt")));
        }

        [Fact]
        public void TrialLevelTenShowsUpsellAndXBuysOnlyForASignedInGamerWhoMay()
        {
            try
            {
                // LevelNumber is set to 9, so clearing that level makes the next one level 10,
                // which in trial mode brings up the upsell screen.
                new GameScript()
                    .ToMainMenu()
                    .StartLevelOne()
                    .Do(() => { Program.CurrentLevel.LevelNumber = 9; KillEveryPiece(); })
                    .Until(() => Program.CurrentLevel.CurrentLevelState == Level.LevelState.Ending)
                    .Press(Keys.X)
                    .Do(() => Assert.Equal(Game1.GameMode.Upsell, Program.CurrentGameMode))
                    .Press(Keys.X)
                    .Do(() => Assert.Equal("Need a signed in gamer to buy game.", Program.ErrorMessage))
                    .Press(Keys.B)
                    .Do(() =>
                    {
                        Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode);
                        Assert.True(TitleSongPlays());
                        GameScript.SignIn("NoCard", false);
                    })
                    .Press(Keys.X)
                    .Do(() =>
                    {
                        Assert.Equal("Incorrect permission to buy game.", Program.ErrorMessage);
                        Gamer.SignedInGamers.Clear();
                        GameScript.SignIn("Buyer", true);
                        Program.ErrorTimer = 0;
                    })
                    .Press(Keys.X)
                    .Do(() =>
                    {
                        Assert.True(Program.ErrorTimer <= 0);
                        Assert.True(Guide.IsTrialMode);
                    })
                    .Run();
            }
            finally
            {
                // The gamers signed in during play live in static state, so they are cleared here
                // whether or not the script fails.
                Gamer.SignedInGamers.Clear();
            }
        }

        [Fact]
        public void PromoCodeScreenForASignedInGamerElseTheSignInError()
        {
            // FullVersion turns trial mode off and signs in "Tester" with pad one. X on the main
            // menu then opens the promo code screen, but only while a gamer is signed in; once the
            // list is cleared, X leaves the game on the menu and shows the sign-in error.
            GameScript.FullVersion(() => new GameScript()
                .ToMainMenu()
                .Press(Keys.X)
                .Do(() => Assert.Equal(Game1.GameMode.Arcadecraft, Program.CurrentGameMode))
                .Frames(2)
                .Press(Keys.B)
                .Do(() => { Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode); Gamer.SignedInGamers.Clear(); })
                .Press(Keys.X)
                .Do(() =>
                {
                    Assert.Equal(Game1.GameMode.MainMenu, Program.CurrentGameMode);
                    Assert.Equal("Must be a signed in user fool.", Program.ErrorMessage);
                })
                .Run());
        }

        [Fact]
        public void RumblePulsesOnMenuStepsStopsWhenItsTimeRunsOutAndOffCutsIt()
        {
            // One menu step turns rumble on, and after 20 frames it has stopped on its own. Next,
            // Down and Space open Options, and Up wraps from the first row to the rumble row;
            // Right there switches rumble off. A later menu step then leaves rumbleTimer at zero.
            new GameScript()
                .ToMainMenu()
                .Press(Keys.Down)
                .Do(() => Assert.True(Private.Get<bool>(Program.RumbleObject, "enableRumble")))
                .Frames(20)
                .Do(() => Assert.False(Private.Get<bool>(Program.RumbleObject, "enableRumble")))
                .Press(Keys.Down, Keys.Space, Keys.Up, Keys.Right)
                .Do(() => Assert.False(Program.EnableRumble))
                .Press(Keys.Down)
                .Do(() => Assert.Equal(0f, Private.Get<float>(Program.RumbleObject, "rumbleTimer")))
                .Run();
        }

        [Fact]
        public void TitleSongOnMenusLevelSongInPlayAndVolumeOptionsSetTheMixer()
        {
            GameScript script = new GameScript();
            // The music starts at 0.25; one Right on sound effects sets the Default category to
            // 1.5, and one Right on music sets the player to 0.5. B and two Ups return from the
            // Options row to Start Game, after which the level plays levelMusic1.
            script.ToMainMenu()
                .Do(() =>
                {
                    Assert.True(TitleSongPlays());
                    Assert.Equal(0.25f, MediaPlayer.Volume);
                })
                .Press(Keys.Down, Keys.Down, Keys.Space, Keys.Right)
                .Do(() => Assert.Equal(1.5f, DefaultCategoryVolume(script.Game)))
                .Press(Keys.Down, Keys.Right)
                .Do(() => Assert.Equal(0.5f, MediaPlayer.Volume))
                .Press(Keys.B, Keys.Up, Keys.Up)
                .StartLevelOne()
                .Do(() => Assert.Equal(Private.Get<Song>(typeof(Music), "levelMusic1"), MediaPlayer.Queue.ActiveSong))
                .Run();
        }

        internal static float DefaultCategoryVolume(Game1 game)
        {
            // Reads the first element of MonoGame's private _volume array on the Default audio
            // category, through the game's private audioEngine field.
            var category = Private.Get<Microsoft.Xna.Framework.Audio.AudioEngine>(game, "audioEngine").GetCategory("Default");
            return Private.Get<float[]>(category, "_volume")[0];
        }

        [Fact]
        public void StorageAndControllerDisconnectsAreShownAndPausePlay()
        {
            GameScript script = new GameScript();
            // The save folder is also XDG_DATA_HOME, and the storage device takes its root from
            // that folder. Deleting it makes IsConnected false, and within two frames the game
            // shows the storage message.
            script.ToMainMenu()
                .Do(() => Directory.Delete(script.SaveFolder, true))
                .Frames(2)
                .Do(() => Assert.Equal("Storage Device disconnected. Restart game to enable saving.", Program.ErrorMessage))
                .StartLevelOne()
                .Do(() =>
                {
                    Assert.False(Program.Paused);
                    // Only one virtual controller is attached, so making pad two the last-used pad
                    // leaves the game reading it as disconnected, which pauses play and shows the
                    // reconnect message.
                    Program.LastPlayerIndex = PlayerIndex.Two;
                })
                .Frames(2)
                .Do(() =>
                {
                    Assert.True(Program.Paused);
                    Assert.Equal("Controller disconnected. Please reconnect.", Program.ErrorMessage);
                })
                .Run();
        }
    }
}
