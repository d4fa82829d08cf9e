using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BadCaterpillar
{
    public class Shot
    {
        /// <summary>
        /// The kind of shot decides what Hit does when it connects.
        /// </summary>
        public enum ShotType
        {
            Normal,
            Laser,
            Multi,
            Rail,
            Bomb,
            SpiderWeb,
        }
        private const int SHOT_X_OFFSET = 6;

        public Vector2 Position; //X and Y position the of shot
        public bool Active; //If the shot is going to be used on the next draw and update
        public Vector2 Speed; //Horizontal and vertical speed the shot will go on an update.
        public int Width; //Width of shot for collission detection
        public int Height; //Height of shot for collission detection
        public ShotType CurrentShotType;

        public Shot(ShotType shotType)
        {
            CurrentShotType = shotType;
            Position = Vector2.Zero;
            Active = false;
            Speed = Vector2.Zero;                
            Width = 0;
            Height = 0;
            if (CurrentShotType == ShotType.SpiderWeb)
            {
                // Web shots fall: position moves by minus speed, and screen Y grows downward in
                // XNA. All other shots start at zero speed.
                Speed.Y = -350f;
            }
        }

        //Rectangle based on invisible border around the shot.  This make it look like the shot will 
        //cover a little more space in a collission, but it provides a better chance for the user
        //to actually get a hit on something 
        public Rectangle CollissionRectangle
        {
            get
            {
                // The box skips the top 2 pixels of the shot. A 4x10 shot at (100, 50) gives a box
                // at (100, 52) that is 4 by 8.
                return new Rectangle((int)Position.X,(int)Position.Y + 2, Width, Height - 2);
            }
        }
        public void Hit()
        {
            // Every hit is counted, including rail hits, which get no effects below.
            Program.CurrentLevel.ShotsHit++;

            //Rail shots don't play hit effects because they just go where they will.
            if (CurrentShotType != ShotType.Rail)
            {
                // There is no Rail case here, and rail shots are also not deactivated below, so
                // they keep travelling through targets.
                switch (CurrentShotType)
                {
                    case ShotType.Normal:
                        Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 25, Program.CurrentPlayer.ShotParticleType);
                        break;
                    case ShotType.Laser:
                        Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 10, Particle.ParticleType.LaserHit);
                        break;
                    case ShotType.Multi:
                        Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 25, Program.CurrentPlayer.ShotParticleType);
                        break;
                    case ShotType.SpiderWeb:
                        Program.SoundBank.PlayCue("WebHit");
                        Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 25, Particle.ParticleType.WebHit);
                        break;
                    case ShotType.Bomb:
                        // Starts the bomb's background effect at one second.
                        Program.CurrentLevel.BombBackgroundTimer = 1.0f;
                        Program.SoundBank.PlayCue("BombExplode");
                        // The blast is a 192-pixel square centred on Position, not on the shot's
                        // centre. A shot at (100, 100) covers (4, 4) to (196, 196).
                        Rectangle explodeRect = new Rectangle((int)Position.X - 96, (int)Position.Y - 96,
                            192, 192);
                        foreach (CaterpillarPiece piece in Program.CurrentLevel.CaterpillarPieces)
                        {
                            // Dead pieces are skipped, so the blast never kills the same piece
                            // twice.
                            if (piece.Health > 0)
                            {
                                Rectangle pieceRectangle = piece.FullRectangle;
                                if (pieceRectangle.Intersects(explodeRect))
                                {
                                    // The blast always deals 2 damage. Killing, not hitting,
                                    // happens once Health drops to 0 or below.
                                    piece.Health -= 2;
                                    if (piece.Health <= 0)
                                    {
                                        // The flag is set before Killed runs so that Killed can
                                        // tell this was a bomb kill.
                                        piece.KilledByBomb = true;
                                        // Sound is off for every blast victim so that only the
                                        // single explosion cue plays.
                                        piece.Killed(false);
                                    }
                                    else
                                    {
                                        piece.Hit(false);
                                    }
                                }
                            }
                        }
                        foreach (Enemy enemy in Program.CurrentLevel.Enemies)
                        {
                            if (enemy.Health > 0)
                            {
                                Rectangle enemyRectangle = enemy.FullRectangle;
                                if (enemyRectangle.Intersects(explodeRect))
                                {
                                    enemy.Health -= 2;
                                    if (enemy.Health <= 0)
                                    {
                                        enemy.Killed(false);
                                    }
                                    else
                                    {
                                        enemy.Hit(false);
                                    }
                                }
                            }
                        }
                        foreach (Block block in Program.CurrentLevel.Blocks)
                        {
                            if (block.Health > 0)
                            {
                                if (block.CollissionRectangle.Intersects(explodeRect))
                                {
                                    // The check is inverted from the ones above, but has the same
                                    // meaning: anything left above 0 is a hit, otherwise the block
                                    // is killed.
                                    block.Health -= 2;
                                    if (block.Health > 0)
                                    {
                                        block.Hit(false);
                                    }
                                    else
                                    {
                                        block.Killed(false);
                                    }
                                }
                            }
                        }
                        Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 50, Particle.ParticleType.BombExplode);
                        break;
                }
                // Every shot type except Rail is used up on its first hit.
                Active = false; //Normal shot hitting a caterpillar will eliminate the shot
            }
        }
    }
}
