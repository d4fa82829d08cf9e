/*
 * Holds one pooled particle and draws it with a short trail. The owning manager moves the
 * particle, samples its last three positions and decides when it is active; Draw itself does not
 * check Active.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BadCaterpillar
{
    public class Particle
    {
        public enum ParticleType { 
            ShotHit4,
            CaterpillarExplode,
            BlockExplodeRed,
            BlockExplodeYellow,
            BlockExplodeGreen,
            PlayerExplode,
            LaserHit,
            BombExplode,
            SpiderExplode,
            RollyPollyExplode,
            RedExplode,
            WebHit,
            BlockExplodeBlue,
            BlockExplodePurple,
            BlockExplodeGray,
            BlockExplodeOrange,
            BlockExplodeBrown,
            BlockExplodeLightBrown, 
            BlockExplodePink,
            ShotHit1,
            ShotHit2,
            ShotHit3};

        public Vector2 Position;
        /// <summary>
        /// Trail samples, newest first; the manager shifts them at every sampling step, so
        /// PreviousPosition3 is the oldest.
        /// </summary>
        public Vector2 PreviousPosition1;
        public Vector2 PreviousPosition2;
        public Vector2 PreviousPosition3;

        public Vector2 Direction;
        /// <summary>
        /// Per-axis speed, multiplied by Direction in the manager's update.
        /// </summary>
        public Vector2 Speed;

        public int Width;
        public int Height;

        public bool Active;
        /// <summary>
        /// Remaining lifetime, which Draw also uses as the fade factor.
        /// </summary>
        public float ParticleTimer;

        public Color DrawColor;
        public int TextureID;

        public Particle()
        {
            Position = Vector2.Zero;
            PreviousPosition1 = Vector2.Zero;
            PreviousPosition2 = Vector2.Zero;
            PreviousPosition3 = Vector2.Zero;
            Direction = Vector2.Zero;
            Active = false;
            DrawColor = Color.White;
            // -1 means no texture yet; it has to be set, as StartParticles does, before Draw
            // indexes the texture table with it.
            TextureID = -1;
        }

        public void Draw()
        {

             // The trail is drawn oldest to newest so the current position lands on top, and all
             // four copies share the same fade. A particle started with ParticleTimer 0.5 draws at
             // half strength and fades to nothing as the timer runs out.
             Program.SpriteBatch.Draw(
                 Program.CurrentTextureManager.Textures[TextureID],
                 new Rectangle(Convert.ToInt32(PreviousPosition3.X), 
                               Convert.ToInt32(PreviousPosition3.Y),
                               Width, Height), DrawColor*ParticleTimer);

             Program.SpriteBatch.Draw(
                 Program.CurrentTextureManager.Textures[TextureID],
                 new Rectangle(Convert.ToInt32(PreviousPosition2.X), 
                               Convert.ToInt32(PreviousPosition2.Y),
                               Width, Height), DrawColor * ParticleTimer);

             Program.SpriteBatch.Draw(
                 Program.CurrentTextureManager.Textures[TextureID],
                 new Rectangle(Convert.ToInt32(PreviousPosition1.X), 
                               Convert.ToInt32(PreviousPosition1.Y),
                               Width, Height), DrawColor * ParticleTimer);

             Program.SpriteBatch.Draw(
                Program.CurrentTextureManager.Textures[TextureID],
                new Rectangle(Convert.ToInt32(Position.X),
                              Convert.ToInt32(Position.Y),
                              Width,Height), DrawColor * ParticleTimer);
        }
    }
}
