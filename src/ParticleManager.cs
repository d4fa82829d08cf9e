/*
 * Keeps a fixed pool of preallocated particles and drives bursts of them. StartParticles claims
 * inactive particles and gives each a type-specific lifetime, size, speed and texture plus a
 * random direction. Update moves them with a constant downward drift until their timers expire,
 * and it samples trail positions on its own fixed timer, independent of the frame rate. Draw
 * renders only active particles, and Reset deactivates them all without touching their other
 * fields. No particles are created after construction, so all bursts share the same pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BadCaterpillar
{
    public class ParticleManager
    {
        /// <summary>
        /// Random source for burst directions, one per manager.
        /// </summary>
        private Random newRandom;
        private const float BEAM_PARTICLE_INITIAL_SPEED = -300;
        private const float GRAVITY = 350;
        /// <summary>
        /// Trail positions are shifted at most once per 0.01 of elapsed time, however often Update
        /// is called.
        /// </summary>
        private const float PREVIOUS_POSITION_TIME = .01f;
        /// <summary>
        /// Starts at zero, so the first Update samples immediately.
        /// </summary>
        private float previousPositionTimer;

        public List<Particle> ListOfParticles;

        public bool UseIndividualParticleTimer;
        public Color DefaultColor;
        public int TextureID;
        public int Width;
        public int Height;

        public ParticleManager()
        {
            ListOfParticles = new List<Particle>();

            newRandom = new Random();

            // The pool is filled once with 1000 inactive particles; nothing later adds or removes
            // entries, so at most 1000 can be live at once.
            for (int i = 0; i < 1000; i++)
            {
                Particle newParticle = new Particle();
                ListOfParticles.Add(newParticle);
            }
        }

        public void Update()
        {
            // While the sampling timer runs, trails are left alone. When it reaches zero, every
            // particle with time left shifts its samples back one step (3 takes 2, 2 takes 1, 1
            // takes the current position) and the timer restarts. Sampling happens before
            // movement, so PreviousPosition1 holds a position from before this call's move.
            if (previousPositionTimer > 0)
            {
                previousPositionTimer -= Program.ElapsedTime;
            }
            else
            {
                for (int i = 0; i < ListOfParticles.Count; i++)
                {
                    // This tests ParticleTimer rather than Active, so particles deactivated by
                    // Reset with time remaining keep shifting their samples; StartParticles
                    // overwrites those samples when it reuses them.
                    if (ListOfParticles[i].ParticleTimer > 0)
                    {
                        ListOfParticles[i].PreviousPosition3 = ListOfParticles[i].PreviousPosition2;
                        ListOfParticles[i].PreviousPosition2 = ListOfParticles[i].PreviousPosition1;
                        ListOfParticles[i].PreviousPosition1 = ListOfParticles[i].Position;
                    }
                }

                previousPositionTimer = PREVIOUS_POSITION_TIME;
            }

            // Every pool slot is visited each frame but only active ones are touched; inactive
            // particles keep their last position.
            for (int i = 0; i < ListOfParticles.Count; i++)
            {
                if (ListOfParticles[i].Active)
                {
                    // Lifetime is spent before moving; a particle whose timer reaches zero or
                    // below is deactivated in that same call and not moved.
                    ListOfParticles[i].ParticleTimer -= Program.ElapsedTime;

                    if (ListOfParticles[i].ParticleTimer <= 0)
                    {
                        ListOfParticles[i].Active = false;
                    }
                    else
                    {
                        // Speed and Direction combine per axis. Gravity is added as a fixed 350
                        // per unit of time downward rather than accumulated as acceleration, so
                        // every particle drifts down at a constant extra rate. Example: Speed
                        // (450, 300) and Direction (0.5, -0.8) move X by 225 and Y by -240 + 350 =
                        // 110 per unit of ElapsedTime.
                        ListOfParticles[i].Position.X += ListOfParticles[i].Speed.X * ListOfParticles[i].Direction.X * Program.ElapsedTime;

                        ListOfParticles[i].Position.Y += (
                            ListOfParticles[i].Speed.Y * ListOfParticles[i].Direction.Y * Program.ElapsedTime +
                            Program.ElapsedTime * GRAVITY);
                    }
                }
            }
        }

        public void Draw()
        {
            // Iterates a snapshot copy of the list; particles are drawn in pool order, so later
            // pool entries overlap earlier ones.
            foreach(Particle thisParticle in ListOfParticles.ToList())
            {
                if(thisParticle.Active)
                {
                    // Particle.Draw does not check Active itself, so this test is what keeps
                    // expired particles off screen.
                    thisParticle.Draw();
                }
            }
        }

        public void Reset()
        {
            // Only clears Active; timers, positions and textures stay until StartParticles reuses
            // the particle.
            foreach(Particle thisParticle in ListOfParticles.ToList())
            {
                thisParticle.Active = false;
            }
        }

        /// <summary>
        /// Walks the pool in order, claiming each inactive particle, moving it to the burst origin
        /// and configuring it by type. Scanning stops once the tally exceeds count; if the pool has
        /// too few inactive particles, the burst is simply smaller and no error is raised.
        /// </summary>
        public void StartParticles(Vector2 position, int count, Particle.ParticleType currentParticleType)
        {
            int particleCount = 0;
            float directionX;
            float directionY;

            // The ToList snapshot only protects the enumeration; claims are made on the same
            // particle objects the pool holds.
            foreach (Particle thisParticle in ListOfParticles.ToList())
            {
                //find a particle that's not active

                if(!thisParticle.Active)
                {
                    // Marking it active removes it from the free pool until Update finds its timer
                    // expired or Reset clears it.
                    thisParticle.Active = true;
                    thisParticle.Position = position;

                    switch (currentParticleType)
                    {

                        // Each case sets a lifetime, an 11x11 size, a base speed per axis, a
                        // texture index into CurrentTextureManager.Textures and a white tint;
                        // speed and lifetime are scaled again after the switch.
                        case Particle.ParticleType.ShotHit1:
                            
                            thisParticle.ParticleTimer = 0.50f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 1;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.ShotHit2:

                            thisParticle.ParticleTimer = 0.50f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 0;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.ShotHit3:

                            thisParticle.ParticleTimer = 0.50f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 29;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.ShotHit4:

                            thisParticle.ParticleTimer = 0.50f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 2;

                            thisParticle.DrawColor = Color.White;

                            break;

                        // Laser and web hits get a base lifetime of 0.4, shorter than the 0.5 of
                        // the numbered shot hits.
                        case Particle.ParticleType.LaserHit:

                            thisParticle.ParticleTimer = 0.4f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 1;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.WebHit:

                            thisParticle.ParticleTimer = 0.4f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(300, 200);
                            thisParticle.TextureID = 17;

                            thisParticle.DrawColor = Color.White;

                            break;

                        // From here through BlockExplodeGray, every case uses lifetime 1.0 and
                        // base speed (400, 300); they differ only in texture.
                        case Particle.ParticleType.CaterpillarExplode:

                            thisParticle.ParticleTimer = 1f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 1;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.SpiderExplode:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 4;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.RollyPollyExplode:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 13;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.RedExplode:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 0;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeRed:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 0;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeBrown:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 13;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeLightBrown:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 30;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodePink:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 31;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeYellow:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 3;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeGreen:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 4;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeOrange:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 29;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodePurple:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 2;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeBlue:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 1;

                            thisParticle.DrawColor = Color.White;

                            break;

                        case Particle.ParticleType.BlockExplodeGray:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 300);
                            thisParticle.TextureID = 32;

                            thisParticle.DrawColor = Color.White;

                            break;

                        // Player explosions throw particles further vertically, with base speed
                        // (400, 500).
                        case Particle.ParticleType.PlayerExplode:

                            thisParticle.ParticleTimer = 1.0f;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(400, 500);
                            thisParticle.TextureID = 17;

                            thisParticle.DrawColor = Color.White;

                            break;

                        // Bomb explosions use the slowest base speed, (200, 200), so their debris
                        // spreads least.
                        case Particle.ParticleType.BombExplode:

                            thisParticle.ParticleTimer = 1;
                            thisParticle.Width = 11;
                            thisParticle.Height = 11;
                            thisParticle.Speed = new Vector2(200, 200);
                            thisParticle.TextureID = 0;

                            thisParticle.DrawColor = Color.White;

                            break;

                    }

                    // Every type has its speed raised by half and its lifetime halved: ShotHit1
                    // ends up at speed (450, 300) for 0.25, and a caterpillar explosion at (600,
                    // 450) for 0.5. Because the lifetime is also the draw fade factor, no particle
                    // starts above half strength.
                    thisParticle.Speed = thisParticle.Speed*1.5f;
                    thisParticle.ParticleTimer = thisParticle.ParticleTimer / 2f;
                    
                    // Each direction component is a uniform value in [0, 1) with an independent
                    // random sign, so directions fill a square rather than a circle and are not
                    // normalised; a diagonal throw can move up to about 1.41 times as fast as a
                    // straight one.
                    double dirX = newRandom.NextDouble();
                    double dirY = newRandom.NextDouble();
                    double speed = newRandom.NextDouble();

                    int xSwitch = newRandom.Next(2);
                    int ySwitch = newRandom.Next(2);

                    if (xSwitch == 0)
                    {
                        directionX = (float)dirX;
                    }
                    else
                    {
                        directionX = (float)dirX * -1;
                    }

                    if (ySwitch == 0)
                    {
                        directionY = (float)dirY;
                    }
                    else
                    {
                        directionY = (float)dirY * -1;
                    }

                    thisParticle.Direction = new Vector2(directionX, directionY);

                    // Collapsing all three trail samples onto the start point keeps the trail from
                    // drawing at positions left over from the particle's previous use.
                    thisParticle.PreviousPosition1 = thisParticle.Position;
                    thisParticle.PreviousPosition2 = thisParticle.Position;
                    thisParticle.PreviousPosition3 = thisParticle.Position;

                    particleCount++;
                }

                if (particleCount > count)
                {
                    break;
                }
            }
        }
    }
}
