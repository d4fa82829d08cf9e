using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BadCaterpillar.Tests
{
    /// <summary>MonoGame runs one Game at a time: every test that starts Game1 is in here.</summary>
    [CollectionDefinition("Game1", DisableParallelization = true)]
    public class Game1Collection { }

    /// <summary>
    /// Starts Game1 as Program.Main does (new Game1, the virtual pad, Run) with saves in a fresh
    /// folder, and plays a list of steps, one per frame, from a component of its own. Keys reach
    /// Game1 through MonoGame's keyboard key list, which SDL's key events fill for a player.
    /// </summary>
    public class GameScript
    {
        private const int MaxFrames = 60 * 90;
        private static List<Keys> keyboard
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
        }

        private readonly List<Func<bool>> steps = new List<Func<bool>>();
        public readonly string SaveFolder;
        public Game1 Game;

        public GameScript()
        {
            SaveFolder = Environment.GetEnvironmentVariable(ChildSaveFolder) ?? Path.Combine(Path.GetTempPath(), "bc-tests-" + Guid.NewGuid().ToString("N"));
        }

        public string SavedFile(string name)
        {
            return Path.Combine(SaveFolder, "SavedGames", "BadCaterpillar", name);
        }

        public GameScript Do(Action action)
        {
            steps.Add(() => { action(); return true; });
            return this;
        }

        public GameScript Until(Func<bool> condition)
        {
            steps.Add(condition);
            return this;
        }

        public GameScript Frames(int count)
        {
            int left = count;
            steps.Add(() => --left <= 0);
            return this;
        }

        /// <summary>Holds a key down for the given frames, then lets it go.</summary>
        public GameScript Hold(Keys key, int frames = 1)
        {
            Do(() => keyboard.Add(key));
            Frames(frames);
            return Do(() => keyboard.Remove(key));
        }

        public GameScript Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
            }
            return this;
        }

        /// <summary>Splash, intro and title skipped with A; the storage selector gives the device.</summary>
        public GameScript ToMainMenu()
        {
            Press(Keys.Space, Keys.Space);
            Until(() => Program.CurrentGameMode == Game1.GameMode.TitleScreen);
            Press(Keys.Space);
            return Until(() => Program.CurrentGameMode == Game1.GameMode.MainMenu);
        }

        /// <summary>Main menu to level 1 with the ship that is highlighted after the given steps down.</summary>
        public GameScript StartLevelOne(int shipStepsDown = 0)
        {
            Press(Keys.Space);
            Until(() => Program.CurrentGameMode == Game1.GameMode.SelectShip);
            for (int i = 0; i < shipStepsDown; i++)
            {
                Press(Keys.Down);
            }
            Press(Keys.Space);
            return Until(() => Program.CurrentGameMode == Game1.GameMode.NormalGame)
                .Until(() => Program.CurrentLevel.CurrentLevelState == Level.LevelState.Normal);
        }

        /// <summary>
        /// Plays every step and returns once the game has exited. MonoGame's audio and GL contexts
        /// do not survive a second Game in one process, so the test that calls this runs again in a
        /// process of its own (see Main), with this script's save folder, and that one plays it.
        /// </summary>
        public void Run(bool expectExit = false)
        {
            if (Environment.GetEnvironmentVariable(ChildSaveFolder) == null)
            {
                RunTestInChild();
                return;
            }
            if (PlayGame() == expectExit)
            {
                throw new Xunit.Sdk.XunitException(expectExit ? "The game did not exit by itself." : "The game exited before the script ended.");
            }
        }

        private const string ChildSaveFolder = "BC_TEST_SAVE_FOLDER";

        private void RunTestInChild()
        {
            MethodBase test = new StackTrace().GetFrames().Select(frame => frame.GetMethod())
                .First(method => method.GetCustomAttribute<FactAttribute>() != null);
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(typeof(GameScript).Assembly.Location);
            start.ArgumentList.Add(test.DeclaringType.FullName);
            start.ArgumentList.Add(test.Name);
            start.Environment[ChildSaveFolder] = SaveFolder;
            using (Process child = Process.Start(start))
            {
                System.Threading.Tasks.Task<string> error = child.StandardError.ReadToEndAsync();
                string output = child.StandardOutput.ReadToEnd();
                child.WaitForExit();
                if (child.ExitCode != 0)
                {
                    throw new Xunit.Sdk.XunitException(test.Name + " failed in its game process:\n" + output + error.Result);
                }
            }
        }

        /// <summary>Runs one test in this process, as the parent test asked: type and method name.</summary>
        public static int Main(string[] args)
        {
            try
            {
                Type type = typeof(GameScript).Assembly.GetType(args[0]);
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return 1;
            }
        }

        /// <summary>True when every step ran, false when the game exited first.</summary>
        private bool PlayGame()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Program.Device = null;
            using (Game1 game = new Game1())
            {
                Game = game;
                keyboard.Clear();
                VirtualGamePad.AttachIfAsked();
                Driver driver = new Driver(game, steps);
                game.Components.Add(driver);
                game.Run();
                keyboard.Clear();
                if (driver.Failure != null)
                {
                    throw new Xunit.Sdk.XunitException(driver.Failure);
                }
                return driver.Finished;
            }
        }

        /// <summary>Runs the body on the game's first frame, with everything Initialize loads.</summary>
        public static void InGame(Action<Game1> body)
        {
            GameScript script = new GameScript();
            script.Do(() => body(script.Game)).Run();
        }

        /// <summary>Starts level 1 the way the quote screen's countdown does.</summary>
        public static void StartGame(Game1 game)
        {
            Private.Call(game, "StartGame");
        }

        /// <summary>Runs the game as a paid, full version with a gamer signed in on pad one.</summary>
        public static void FullVersion(Action run, string gamertag = "Tester", bool mayBuy = true)
        {
            Guide.SimulateTrialMode = false;
            if (gamertag != null)
            {
                SignIn(gamertag, mayBuy);
            }
            try
            {
                run();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Gamer.SignedInGamers.Clear();
            }
        }

        public static void SignIn(string gamertag, bool mayBuy)
        {
            SignedInGamer gamer = new SignedInGamer { Gamertag = gamertag, PlayerIndex = PlayerIndex.One, IsSignedInToLive = true };
            gamer.Privileges.AllowPurchaseContent = mayBuy;
            Gamer.SignedInGamers.Add(gamer);
        }

        private class Driver : GameComponent
        {
            private readonly List<Func<bool>> steps;
            private int step;
            private int frames;
            public string Failure;
            public bool Finished { get { return step >= steps.Count; } }

            public Driver(Game game, List<Func<bool>> steps) : base(game)
            {
                this.steps = steps;
            }

            public override void Update(GameTime gameTime)
            {
                try
                {
                    if (++frames > MaxFrames)
                    {
                        Failure = "Timed out at step " + step + " in mode " + Program.CurrentGameMode;
                    }
                    else if (step < steps.Count && steps[step]())
                    {
                        step++;
                    }
                }
                catch (Exception e)
                {
                    Failure = e.ToString();
                }
                if (Failure != null || step >= steps.Count)
                {
                    Game.Exit();
                }
            }
        }
    }

    /// <summary>Reads and calls the members that the game keeps to itself.</summary>
    public static class Private
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, All).GetValue(target);
        }

        public static T Get<T>(Type type, string name)
        {
            return (T)type.GetField(name, All).GetValue(null);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, All).Invoke(target, args);
        }
    }
}
