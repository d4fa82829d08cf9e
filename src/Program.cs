/*
 * Holds the game's shared global state as static fields and starts the game. Other classes read
 * and write these fields directly: Item reads ElapsedTime and CurrentPlayer and sets FreezeTimer,
 * and ParticleManager reads ElapsedTime on every update. Main creates the game, calls
 * VirtualGamePad.AttachIfAsked, and then runs it.
 */
using System;

namespace BadCaterpillar
{
	/// <summary>
	/// The main class.
	/// </summary>
	internal static class Program
	{
		public static Microsoft.Xna.Framework.Graphics.SpriteBatch SpriteBatch;
		public static Microsoft.Xna.Framework.GraphicsDeviceManager Graphics;
		public static Microsoft.Xna.Framework.Audio.SoundBank SoundBank;

		public static Player CurrentPlayer;

		public static Microsoft.Xna.Framework.Input.KeyboardState CurrentKeyboardState;
		public static Microsoft.Xna.Framework.Input.KeyboardState PreviousKeyboardState;

		public static Microsoft.Xna.Framework.Input.GamePadState CurrentGamePadState;
		public static Microsoft.Xna.Framework.Input.GamePadState PreviousGamePadState;

		/// <summary>
		/// Per-frame time step that Item and ParticleManager subtract from their timers and
		/// multiply into their speeds.
		/// </summary>
		public static float ElapsedTime;

		public static int MaxXPosition;
		/// <summary>
		/// Bottom bound below which falling items deactivate.
		/// </summary>
		public static int MaxYPosition;

		public static Level CurrentLevel;
		public static TextureManager CurrentTextureManager;
		public static ParticleManager CurrentParticleManager;

		public static Microsoft.Xna.Framework.Graphics.SpriteFont InGameUI;
		public static Microsoft.Xna.Framework.Graphics.SpriteFont InGameUILarge;
		public static Microsoft.Xna.Framework.Graphics.SpriteFont ScoreUI;
		public static Microsoft.Xna.Framework.Graphics.SpriteFont QuoteUI;
		public static Microsoft.Xna.Framework.Graphics.SpriteFont GameOverFont;
		
		public static Random Random;

		public static Game1.GameMode CurrentGameMode;
		public static Microsoft.Xna.Framework.Graphics.SpriteFont ItemDisplayText;
		public static bool Paused;
		public static Game1.MainMenuOption CurrentMainMenuOption;
		public static bool EnableRumble;
		public static Microsoft.Xna.Framework.Storage.StorageDevice Device;
		public static Rumble RumbleObject;
		public static Microsoft.Xna.Framework.PlayerIndex LastPlayerIndex;
		public static Game1.PauseOption CurrentPauseOption;
		public static Game1.GameOverOption CurrentGameOverOption;
		/// <summary>
		/// Set to 2.5 when a Freeze item is collected.
		/// </summary>
		public static float FreezeTimer;
		public static HighScores CurrentHighScores;
		public static string ErrorMessage;
		public static float ErrorTimer;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
            // The using block disposes the game once Run returns.
            using (Game1 game = new Game1())
            {
                // Called before Run, so whatever it attaches is in place when the game loop
                // starts.
                VirtualGamePad.AttachIfAsked();
                game.Run();
            }
		}
	}
}
