using Microsoft.Xna.Framework;

namespace BadCaterpillar
{
    /// <summary>
    /// A flower block the player shoots through. Health runs from 3 (full) down to 0 (destroyed).
    /// </summary>
    public class Block
    {
        public Vector2 Position;
        public int Height;
        public int Width;
        public int Health;
        public float RefreshTimer;
        private float REFRESH_TIME = 1.0f;
        public Rectangle CollissionRectangle
        {
            get
            {
                // The collision box is built fresh on every read from Position, truncated to whole
                // pixels.
                return new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            }
        }

        public Block()
        {
            Width = 16;
            Height = 16;
            Health = 3;
        }


        //Block has been hit with a shot and will start fading to a lower color
        public void Hit(bool playSound)
        {
            //Add score
            Program.CurrentPlayer.Score += 10;
            //Draw fading particles
            if (Health == 2)
            {
                // Health is expected to be already reduced by the caller, so a value of 2 means
                // the block was just hit from full.
                Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 20, Program.CurrentLevel.BlockHealth2);
            }
            else
            {
                Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 20, Program.CurrentLevel.BlockHealth1);
            }
            //Play sound
            if (playSound)
            {
                Program.SoundBank.PlayCue("Hit");
            }
        }
        //Block has been destroyed by a shot.
        public void Killed(bool playSound)
        {
            //Add score
            Program.CurrentPlayer.Score += 10;
            //Draw fading out particles
            Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 50, Program.CurrentLevel.BlockHealth0);
            //Play sound
            if (playSound)
            {
                Program.SoundBank.PlayCue("Explode");
            }
        }

        //If a shot hits the block in the middle where it can kill two blocks, the rest of the block explodes
        public void Explode()
        {
            // Blocks already at 0 are ignored, so exploding the same block twice has no further
            // effect.
            if (Health > 0)
            {
                // Particle colour follows the health the block had before it was zeroed.
                if (Health == 3)
                {
                    Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 10, Program.CurrentLevel.BlockHealth2);
                }
                else if (Health == 2)
                {
                    Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 10, Program.CurrentLevel.BlockHealth1);
                }
                else
                {
                    Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 10, Program.CurrentLevel.BlockHealth0);
                }
                Health = 0;
            }
        }

        //Any block that is damaged gets set back to full health
        public void Refresh()
        {
            // Only damaged living blocks are restored. Destroyed blocks stay at 0, and full ones
            // do not restart the timer.
            if (Health > 0 && Health < 3)
            {
                Health = 3;
                RefreshTimer = REFRESH_TIME;
            }
        }
    }
}
