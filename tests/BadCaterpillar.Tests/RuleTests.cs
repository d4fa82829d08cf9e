/*
 * Checks the game's rules by driving a real Game1 through the GameScript test helpers. The rules
 * covered are option and high-score files, menu wrap-around, trial and full-version paths, level
 * grading and ranking, block and caterpillar collisions, item pickups, ship deaths, enemy movement
 * and sound cues. Some tests script key presses from the main menu and run them frame by frame.
 * Others start level one with the StartLevelOne helper and then call Update, Killed or private
 * members directly, reading private state through Private.Get and Private.Call. Program statics
 * such as CurrentPlayer, CurrentLevel and Device are shared between tests, so a test that sets one
 * puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace BadCaterpillar.Tests
{
    /// <summary>The rules that play rests on: saves, menus, trial gates, scoring and play.</summary>
    [Collection("Game1")]
    public class RuleTests
    {
        /// <summary>
        /// One frame at 60 frames per second, in seconds. StartLevelOne stores it as the elapsed
        /// time, so each direct Update call advances play by this much.
        /// </summary>
        private const float Frame = 1 / 60f;

        /// <summary>
        /// Starts a game, then sets the frame time after the start so that direct Update calls move
        /// things by a known step. Returns the level that the start made current.
        /// </summary>
        private static Level StartLevelOne(Game1 game)
        {
            GameScript.StartGame(game);
            Program.ElapsedTime = Frame;
            return Program.CurrentLevel;
        }

        // Options: the next start reads the file back, and a file cut short zeroes the rest.
        [Fact]
        public void Options_ASavedFileIsReadBackAtTheNextStart()
        {
            GameScript script = new GameScript();
            Directory.CreateDirectory(Path.GetDirectoryName(script.SavedFile("Options.sav")));
            // The test expects these three lines to come back as sound-effect level Four, a music
            // volume of 0.1 and rumble off.
            File.WriteAllLines(script.SavedFile("Options.sav"), new[] { "4", "1", "0" });
            script.ToMainMenu()
                .Do(() =>
                {
                    Assert.Equal(Music.VolumeLevel.Four, PlayTests.MusicOf(script.Game).CurrentSoundEffectVolumeLevel);
                    Assert.Equal(0.1f, MediaPlayer.Volume);
                    // Along with the level, the sound-effect setting is also expected to reach the
                    // default audio category's volume, here 1.5.
                    Assert.Equal(1.5f, PlayTests.DefaultCategoryVolume(script.Game));
                    Assert.False(Program.EnableRumble);
                })
                .Run();
        }

        [Fact]
        public void Options_AFileCutShortSetsTheMissingLevelsOffAndRumbleOff()
        {
            GameScript script = new GameScript();
            Directory.CreateDirectory(Path.GetDirectoryName(script.SavedFile("Options.sav")));
            // Only the first line is present, so the music level must fall back to Off and rumble
            // to false rather than failing to load.
            File.WriteAllText(script.SavedFile("Options.sav"), "4" + Environment.NewLine);
            script.ToMainMenu()
                .Do(() =>
                {
                    Assert.Equal(Music.VolumeLevel.Four, PlayTests.MusicOf(script.Game).CurrentSoundEffectVolumeLevel);
                    Assert.Equal(Music.VolumeLevel.Off, PlayTests.MusicOf(script.Game).CurrentMusicVolumeLevel);
                    Assert.False(Program.EnableRumble);
                })
                .Run();
        }

        // High scores.
        [Fact]
        public void HighScores_SaveSortsBestFirstKeepsTenAndLoadReadsEveryFieldBack()
        {
            // Points XDG_DATA_HOME at the same save folder the scripted tests use, so that the
            // storage device picked next reads and writes there.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", new GameScript().SaveFolder);
            // Finishes the device selector at once by pairing Begin and End, with no callback or
            // state. SaveHighScores and LoadHighScore then have a device to use.
            Program.Device = StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(null, null));
            try
            {
                DateTime date = new DateTime(2026, 3, 4, 5, 6, 7);
                HighScores scores = new HighScores();
                // Twelve scores, 0 to 1100, in shuffled order, so both the sort and the cut to ten
                // are exercised.
                foreach (int i in new[] { 3, 11, 0, 7, 1, 9, 4, 10, 2, 8, 6, 5 })
                {
                    scores.Add(new HighScore { Name = "P" + i, Score = i * 100, Levels = i, ScoreDate = date });
                }
                scores.SaveHighScores();
                // Saving sorts and trims the in-memory list itself: Range(2, 10) reversed gives
                // P11 down to P2, so P0 and P1 (scores 0 and 100) are dropped.
                Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => "P" + i), scores.Select(s => s.Name));

                HighScores loaded = new HighScores();
                loaded.LoadHighScore();
                // Comparing encoded strings checks that every field survives the round trip, not
                // just the names.
                Assert.Equal(scores.Select(s => s.Encode()), loaded.Select(s => s.Encode()));
                // The best entry is P11, so its score is 11 * 100 = 1100 and its level count is
                // 11.
                Assert.Equal(1100, loaded[0].Score);
                Assert.Equal(11, loaded[0].Levels);
                Assert.Equal(date, loaded[0].ScoreDate);
            }
            finally
            {
                // Clears the shared device even when an assert fails, so later tests do not write
                // through it.
                Program.Device = null;
            }
        }

        [Fact]
        public void HighScores_AnExistingFileReplacesTheSeededTable()
        {
            GameScript script = new GameScript();
            Directory.CreateDirectory(Path.GetDirectoryName(script.SavedFile("HighScores.txt")));
            // A blank line sits between the two entries. The test expects exactly Ann and Bob, so
            // blank lines are skipped and the file replaces the seeded table rather than adding to
            // it.
            File.WriteAllLines(script.SavedFile("HighScores.txt"), new[]
            {
                new HighScore { Name = "Ann", Score = 900, Levels = 3, ScoreDate = DateTime.Today }.Encode(),
                "",
                new HighScore { Name = "Bob", Score = 500, Levels = 2, ScoreDate = DateTime.Today }.Encode(),
            });
            script.ToMainMenu()
                .Do(() => Assert.Equal(new[] { "Ann", "Bob" }, Program.CurrentHighScores.Select(s => s.Name)))
                .Run();
        }

        [Fact]
        public void FullVersion_AnyShipStartsAndGameOverSavesTheScoreUnderTheGamertagOrGuest()
        {
            GameScript script = new GameScript();
            GameScript.FullVersion(() => script
                .ToMainMenu()
                .StartLevelOne(shipStepsDown: 2)
                .Do(() =>
                {
                    // Two steps down the ship list are expected to select ship 3, which the full
                    // version lets the player start with.
                    Assert.Equal(3, Program.CurrentPlayer.SelectedShip);
                    Program.CurrentPlayer.Score = 99999;
                    Program.CurrentPlayer.Lives = 1;
                    // With one life left, Killed ends the game, and 99999 is expected to go to the
                    // top of the table under the signed-in name "Tester" while the table stays at
                    // ten entries.
                    Program.CurrentPlayer.Killed();
                    Assert.Equal("Tester", Program.CurrentHighScores[0].Name);
                    Assert.Equal(10, Program.CurrentHighScores.Count);
                    // Signs the gamer out, so the next game over has no gamertag and its score
                    // must be saved as *Guest*.
                    Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Clear();
                })
                .Until(() => Program.CurrentLevel.GameOverTimer <= 0)
                .Press(Keys.Space)
                .Do(() =>
                {
                    // This second game over happens after Space on the game-over screen, which is
                    // pressed only once the game-over timer has run out.
                    Program.CurrentPlayer.Score = 88888;
                    Program.CurrentPlayer.Lives = 1;
                    Program.CurrentPlayer.Killed();
                    // Reads the file on disk rather than the in-memory table, to prove that each
                    // game over wrote it. The file keeps ten lines in the form name;score;levels;…
                    string[] saved = File.ReadAllLines(script.SavedFile("HighScores.txt"));
                    Assert.Equal(10, saved.Length);
                    Assert.StartsWith("Tester;99999;1;", saved[0]);
                    Assert.StartsWith("*Guest*;88888;1;", saved[1]);
                })
                .Run());
        }

        // Menus: every menu wraps both ways.
        [Fact]
        public void Menus_OptionsPauseAndGameOverWrapBothWays()
        {
            // Down twice and Space open the options menu. Up from its first entry wraps to Rumble,
            // and Down from there wraps back to SoundEffectVolume.
            GameScript script = new GameScript();
            // B leaves the options menu, and Up twice moves the main-menu cursor back over the two
            // earlier Downs before level one starts. Escape pauses the game, and the pause menu
            // must wrap both ways. The second Escape resumes play, and a last-life death then
            // leads to the game-over menu, which is checked the same way.
            script.ToMainMenu()
                .Press(Keys.Down, Keys.Down, Keys.Space, Keys.Up)
                .Do(() => Assert.Equal(Game1.OptionsMenuOption.Rumble, Private.Get<Game1.OptionsMenuOption>(script.Game, "currentOptionMenuOption")))
                .Press(Keys.Down)
                .Do(() => Assert.Equal(Game1.OptionsMenuOption.SoundEffectVolume, Private.Get<Game1.OptionsMenuOption>(script.Game, "currentOptionMenuOption")))
                .Press(Keys.B, Keys.Up, Keys.Up)
                .StartLevelOne()
                .Press(Keys.Escape, Keys.Up)
                .Do(() => Assert.Equal(Game1.PauseOption.QuitGame, Program.CurrentPauseOption))
                .Press(Keys.Down)
                .Do(() => Assert.Equal(Game1.PauseOption.ResumeGame, Program.CurrentPauseOption))
                .Press(Keys.Escape)
                .Do(() => { Program.CurrentPlayer.Lives = 1; Program.CurrentPlayer.Killed(); })
                .Until(() => Program.CurrentLevel.GameOverTimer <= 0)
                .Press(Keys.Up)
                .Do(() => Assert.Equal(Game1.GameOverOption.QuitGame, Program.CurrentGameOverOption))
                .Press(Keys.Down)
                .Do(() => Assert.Equal(Game1.GameOverOption.NewGame, Program.CurrentGameOverOption))
                .Run();
        }

        // Level end: the bonus bands, the grade and the rank.
        [Fact]
        public void Level_SetGradeAddsTheBandBonusesAndGradesStrictly()
        {
            // Each Grade call resets the score to 0, so the score after SetGrade is exactly the
            // level's bonus.
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                // ShotsFired and EnemiesSpawned are set to 100, so the hit and kill counts read
                // directly as percentages. A negative hitPercent means no shots were fired at all
                // (0 of 0), which tests the case of nothing to divide by.
                void Grade(int deaths, int hitPercent, int killedPercent, float time, string grade, int bonus)
                {
                    Program.CurrentPlayer.Score = 0;
                    level.Deaths = deaths;
                    level.ShotsFired = hitPercent < 0 ? 0 : 100;
                    level.ShotsHit = Math.Max(hitPercent, 0);
                    level.EnemiesSpawned = 100;
                    level.EnemiesKilled = killedPercent;
                    level.Time = time;
                    Private.Call(level, "SetGrade");
                    Assert.Equal(grade, level.LevelGrade);
                    Assert.Equal(bonus, Program.CurrentPlayer.Score);
                }
                // Example: no deaths, 95% hits, 95% kills and 5 seconds must grade "a" with a 1150
                // bonus.
                Grade(0, 95, 95, 5, "a", 1150);
                Grade(1, 85, 95, 15, "b", 1000);
                Grade(0, 75, 65, 25, "d", 800);
                // Three deaths with no shots fired still earn a 650 bonus while grading "f", so
                // the bonus bands add up apart from the grade.
                Grade(3, -1, 100, 5, "f", 650);
                // Even a poor level, with five deaths, 10% hits, 10% kills and 60 seconds, is
                // expected to earn a 150 bonus.
                Grade(5, 10, 10, 60, "f", 150);
            });
        }

        [Fact]
        public void Level_SetRankBoundsAreInclusive()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                // Each pair puts one score on a boundary and one just below it. 100000 ranks Bad
                // Caterpillar but 99999 ranks Tarantula, and 10000 ranks Worm but 9999 ranks Dung
                // Beatle, so each band includes its lower bound.
                foreach (var (score, rank) in new[] { (100000, "Bad Caterpillar"), (99999, "Tarantula"), (10000, "Worm"), (9999, "Dung Beatle"), (4999, "Grub") })
                {
                    Program.CurrentPlayer.Score = score;
                    level.SetRank();
                    Assert.Equal(rank, Private.Get<string>(level, "rank"));
                }
            });
        }

        [Fact]
        public void Level_OneHealthBlocksOfLevelsOneToFourUseBlock3()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                // Assert.Same demands the very same texture object, not an equal-looking one.
                Assert.Same(Private.Get<Texture2D>(level, "block1_3"), Private.Get<Texture2D>(level, "block3"));
            });
        }

        [Fact]
        public void Level_EveryCaterpillarChainStartsInAColumnOfItsOwn()
        {
            GameScript.FullVersion(() => GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                // Sets level 18 in the full version. The test expects twelve chain heads there,
                // each in its own column.
                level.LevelNumber = 18;
                // Runs the start five times so that a shared column in any one layout fails the
                // test.
                for (int i = 0; i < 5; i++)
                {
                    level.StartLevel(game.Content);
                    Assert.Equal(12, level.CaterpillarPieces.Select(p => p.InitialPosition.X).Distinct().Count());
                }
            }));
        }

        [Fact]
        public void Level_APieceTurningAtTheLeftEdgeStaysInTheField()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                // The blocks are cleared so that only the field edge can turn the piece.
                level.Blocks.Clear();
                // The piece starts 2 pixels from the left edge, moving left. The test expects one
                // update to clamp X to 0, flip it to move right and start a vertical step, rather
                // than leave it outside the field.
                CaterpillarPiece piece = new CaterpillarPiece { Position = new Vector2(2, 96), MoveLeft = true, MoveVerticle = false };
                level.CaterpillarPieces = new List<CaterpillarPiece> { piece };
                Private.Call(level, "UpdateCaterpillar");
                Assert.Equal(0, piece.Position.X);
                Assert.False(piece.MoveLeft);
                Assert.True(piece.MoveVerticle);
            });
        }

        // Blocks: shots step a block's health down, and a killed piece leaves a full block.
        [Fact]
        public void Shot_HitsABlockUpToItsRightEdge()
        {
            // The hit box starts at 97 + 16 = 113, which the test counts as inside the block at X
            // 100. The shot takes the block's health from 3 to 2.
            GameScript.InGame(game => Assert.Equal(2, ShootAtBlockAtX100(game, 97)));
        }

        [Fact]
        public void Shot_MissesABlockOnePixelLeftOfIt()
        {
            // The hit box starts at 83 + 16 = 99, one pixel left of the block's X of 100. The shot
            // misses and the block keeps its full 3.
            GameScript.InGame(game => Assert.Equal(3, ShootAtBlockAtX100(game, 83)));
        }

        /// <summary>One shot from a ship at shipX, whose hit box starts at shipX + 16; the block's health after.</summary>
        private static int ShootAtBlockAtX100(Game1 game, float shipX)
        {
            Level level = StartLevelOne(game);
            // One block is the only thing in the field. Pieces and enemies are cleared so nothing
            // else can take the shot.
            Block block = new Block { Position = new Vector2(100, 380) };
            level.Blocks = new List<Block> { block };
            level.CaterpillarPieces.Clear();
            level.Enemies.Clear();
            Program.CurrentPlayer.Position = new Vector2(shipX, 448);
            for (int i = 0; i < 10; i++)
            {
                // Space is held only on the first of ten updates, so exactly one shot is fired.
                // The other nine updates give it time to travel.
                Program.CurrentKeyboardState = new KeyboardState(i == 0 ? new[] { Keys.Space } : new Keys[0]);
                Program.CurrentPlayer.Update();
            }
            return block.Health;
        }

        [Fact]
        public void Block_ThirdHitKillsItAndAKilledPieceLeavesAFullBlockAboveTheShipsBand()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                level.Blocks.Clear();
                Block block = new Block();
                block.Health = 1;
                // Health is set by hand around each call, so Hit and Killed are scored alone.
                // Together they are expected to give 20 points.
                block.Hit(false);
                block.Health = 0;
                block.Killed(false);
                Assert.Equal(20, Program.CurrentPlayer.Score);

                level.CaterpillarPieces.Clear();
                // Three pieces are killed: one at y 200 by a shot, one at y 208 by a bomb, and one
                // at y 400, in the ship's band. Only the first is expected to leave a block.
                foreach (var (y, byBomb) in new[] { (200f, false), (208f, true), (400f, false) })
                {
                    CaterpillarPiece piece = new CaterpillarPiece { Position = new Vector2(64, y), KilledByBomb = byBomb };
                    piece.Health = 0;
                    piece.Killed(false);
                }
                Block left = Assert.Single(level.Blocks);
                Assert.Equal(new Vector2(64, 200), left.Position);
                // The block a piece leaves behind starts at full health, 3, not at a damaged
                // level.
                Assert.Equal(3, left.Health);
            });
        }

        // Items.
        [Fact]
        public void Item_PickupsGiveTheirEffectsAndRumble()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                Player player = Program.CurrentPlayer;
                // Places the item 8 pixels into the ship so that one Update picks it up. Its going
                // inactive shows it was used up.
                void PickUp(Item.ItemType type)
                {
                    Item item = new Item(type) { Active = true, Position = player.Position + new Vector2(8, 8) };
                    item.TextureIDs.Add((int)TextureLibrary.TextureID.LaserIcon);
                    item.Update();
                    Assert.False(item.Active);
                }
                PickUp(Item.ItemType.Laser);
                Assert.True(player.LaserShot);
                // The laser fills the special-shot count to the weapon capacity and turns rumble
                // on.
                Assert.Equal(player.WeaponCapacity, player.SpecialShotCount);
                Assert.True(Private.Get<bool>(Program.RumbleObject, "enableRumble"));
                PickUp(Item.ItemType.Rail);
                // Each weapon pickup turns off the other two, so only one special shot is active
                // at a time.
                Assert.True(player.RailShot && !player.LaserShot && !player.MultiShot);
                PickUp(Item.ItemType.MultiShot);
                Assert.True(player.MultiShot && !player.RailShot && !player.LaserShot);

                // With one bomb short of the maximum, two bomb pickups must stop at MaxBombs
                // rather than go over it.
                player.Bombs = player.MaxBombs - 1;
                PickUp(Item.ItemType.Bomb);
                PickUp(Item.ItemType.Bomb);
                Assert.Equal(player.MaxBombs, player.Bombs);

                float baseSpeed = Private.Get<float>(player, "movementSpeed");
                PickUp(Item.ItemType.Speed);
                PickUp(Item.ItemType.Speed);
                // Two speed pickups are expected to add 100 to the movement speed in total.
                Assert.Equal(baseSpeed + 100, Private.Get<float>(player, "movementSpeed"));

                PickUp(Item.ItemType.Freeze);
                Assert.Equal(2.5f, Program.FreezeTimer);
                PickUp(Item.ItemType.Reverse);
                Assert.All(level.CaterpillarPieces, piece => Assert.True(piece.Reverse));

                player.Score = 0;
                PickUp(Item.ItemType.Points1500);
                PickUp(Item.ItemType.Points500);
                // The point pickups add to the score: 1500 + 500 = 2000 from zero.
                Assert.Equal(2000, player.Score);
            });
        }

        // The ship.
        [Fact]
        public void Player_DeathCostsALifeRefreshesBlocksRespawnsCentredAndTheLastLifeEndsTheGame()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                Player player = Program.CurrentPlayer;
                // The ship starts centred on X 160. It is moved to 10 before dying to show that
                // the respawn puts it back there.
                Assert.Equal(160 - player.Width / 2, player.Position.X);
                // A damaged block with health 1 is added, and death is expected to restore it to
                // 3.
                Block damaged = new Block { Health = 1 };
                level.Blocks.Add(damaged);
                player.Position.X = 10;
                player.Killed();
                Assert.Equal(2, player.Lives);
                Assert.Equal(Player.PlayerStatus.Dead, player.CurrentStatus);
                Assert.Equal(3, damaged.Health);
                Assert.Equal(160 - player.Width / 2, player.Position.X);
                Assert.All(level.CaterpillarPieces, piece => Assert.True(piece.WaitingRespawn));
                // 125 updates at 1/60 s each is about 2.08 seconds. After that the ship must be
                // alive again and the pieces no longer waiting to respawn.
                for (int i = 0; i < 125; i++)
                {
                    player.Update();
                }
                Assert.Equal(Player.PlayerStatus.Alive, player.CurrentStatus);
                Assert.All(level.CaterpillarPieces, piece => Assert.False(piece.WaitingRespawn));

                player.Lives = 1;
                player.Killed();
                Assert.Equal(Level.LevelState.GameOver, level.CurrentLevelState);
                // Losing the last life ends the level in GameOver and grades it "f".
                Assert.Equal("f", level.LevelGrade);
            });
        }

        [Fact]
        public void Player_APieceAndASpiderTouchingTheShipInOneFrameCostOneLife()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                Player player = Program.CurrentPlayer;
                // A piece and a spider both sit on the ship in the same frame. The spider is
                // inserted first in the enemy list, and one update must cost only one life and one
                // death.
                level.CaterpillarPieces = new List<CaterpillarPiece> { new CaterpillarPiece { Position = player.Position } };
                level.Enemies.Insert(0, new Enemy(Enemy.EnemyType.Spider, player.Position, game.Content));
                player.Update();
                Assert.Equal(2, player.Lives);
                Assert.Equal(1, level.Deaths);
            });
        }

        // Enemies.
        [Fact]
        public void Enemy_RollyPollyRollsTheWayItFacesForOneToTwoSeconds()
        {
            GameScript.InGame(game =>
            {
                Level level = StartLevelOne(game);
                level.Blocks.Clear();
                // Both timers are zeroed so the Rolly Polly moves on its first update. Each update
                // moves X in the direction MoveLeft gives.
                Enemy rolly = new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(100, 200), game.Content) { InactiveTimer = 0, PauseTimer = 0, MoveLeft = true };
                rolly.Update();
                Assert.True(rolly.Position.X < 100);
                rolly.MoveLeft = false;
                rolly.Position.X = 100;
                rolly.Update();
                Assert.True(rolly.Position.X > 100);

                // Sixty samples of the private roll time must all fall within 1.0 to 1.9 seconds,
                // and at least one must be above 1.0, so the time is not fixed at the lower bound.
                List<float> rolls = Enumerable.Range(0, 60).Select(i => Convert.ToSingle(Private.Call(rolly, "GetMoveTime"))).ToList();
                Assert.All(rolls, roll => Assert.InRange(roll, 1.0f, 1.9f));
                Assert.Contains(rolls, roll => roll > 1.0f);
            });
        }

        [Fact]
        public void Enemy_ShooterSpiderBurstsIntoParticlesAndAWebLeavesAtTheBottom()
        {
            GameScript.InGame(game =>
            {
                StartLevelOne(game);
                Enemy spider = new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(100, 100), game.Content);
                // Counts the active particles before the explosion, so the check needs the
                // explosion to add particles rather than just have some active.
                int active = Program.CurrentParticleManager.ListOfParticles.Count(p => p.Active);
                spider.Explode();
                Assert.True(Program.CurrentParticleManager.ListOfParticles.Count(p => p.Active) > active);

                spider.SpiderWebShot.Active = true;
                // The web shot is placed one pixel above MaxYPosition, and one spider update must
                // switch it off.
                spider.SpiderWebShot.Position = new Vector2(100, Program.MaxYPosition - 1);
                spider.Update();
                Assert.False(spider.SpiderWebShot.Active);
            });
        }

        // Sound: every cue that the code names is in the sound bank.
        [Fact]
        public void Audio_EveryCueTheCodeNamesPlays()
        {
            // Goes up two folders from this file's compile-time folder to the repository root and
            // into src. GetFiles reads only src's top folder, not its subfolders.
            string source = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "src");
            List<string> cues = Directory.GetFiles(source, "*.cs")
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "PlayCue\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
                .Distinct().ToList();
            // More than thirty cues guards against a regex that matches nothing, which would pass
            // the test trivially. The regex only finds cue names written as string literals. Each
            // cue is then played in a running game, so a name missing from the sound bank makes
            // PlayCue fail the test.
            Assert.True(cues.Count > 30);
            GameScript.InGame(game => cues.ForEach(cue => Program.SoundBank.PlayCue(cue)));
        }

        /// <summary>
        /// CallerFilePath fills in this file's path when the code is compiled. Callers must pass no
        /// argument, or the path is replaced.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null)
        {
            return path;
        }
    }
}
