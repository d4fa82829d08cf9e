/*
 * Loads a fixed sequence of textures through the content pipeline when constructed and keeps them
 * in one public list, in the order the loads are written.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BadCaterpillar
{
    public class TextureManager
    {
        /// <summary>
        /// Holds the path most recently passed to AddTexture. After construction, that is the last
        /// path in the sequence.
        /// </summary>
        private string fileLocation;
        public List<Texture2D> Textures = null;
        public TextureManager(ContentManager content)
        {
                // Textures receives each load in call order, so a texture's index is its position
                // in this sequence: Red is 0, LiteBlue is 1, and so on. Inserting or removing a
                // call shifts the index of every later texture.
                Textures = new List<Texture2D>();
                //Particle Textures
                AddTexture(@"Particles\Red", content);
                AddTexture(@"Particles\LiteBlue", content);
                AddTexture(@"Particles\Purple", content);
                AddTexture(@"Particles\Yellow", content);
                AddTexture(@"Particles\Green", content);
                AddTexture(@"Particles\White", content);

                //Special Unit Textures
                AddTexture(@"Units\ItemLaser", content);
                AddTexture(@"Units\ItemBomb", content);
                AddTexture(@"Units\ItemReverse", content);
                AddTexture(@"Units\ItemMultishot", content);
                
                //Block Flower Textures
                AddTexture(@"Units\flower_blue1", content);
                AddTexture(@"Units\flower_blue2", content);
                AddTexture(@"Units\flower_blue3", content);

                AddTexture(@"Particles\Brown", content);
                AddTexture(@"Units\flower_red1", content);
                AddTexture(@"Units\flower_red2", content);
                AddTexture(@"Units\flower_red3", content);

                AddTexture(@"Particles\Gray", content);
                AddTexture(@"Units\flower_purple1", content);
                AddTexture(@"Units\flower_purple2", content);
                AddTexture(@"Units\flower_purple3", content);

                AddTexture(@"Units\ItemSpeed", content);
                AddTexture(@"Units\flower_yellow1", content);
                AddTexture(@"Units\flower_yellow2", content);
                AddTexture(@"Units\flower_yellow3", content);

                AddTexture(@"Units\Web1", content);
                AddTexture(@"Units\Web2", content);
                //Other unit items
                AddTexture(@"Units\ItemRail", content);
                AddTexture(@"Units\ItemFreeze", content);
                
                //More particles
                AddTexture(@"Particles\Orange", content);
                AddTexture(@"Particles\LightBrown", content);
                AddTexture(@"Particles\Pink", content);
                // This path was already loaded earlier in the sequence. It is added again and
                // takes its own slot at the end of the list.
                AddTexture(@"Particles\Gray", content);
        }

        /// <summary>
        /// Loads one asset by its content path and appends it to Textures. If the asset is missing,
        /// content.Load throws and the exception leaves the constructor.
        /// </summary>
        private void AddTexture(string location, ContentManager content)
        {
            Texture2D texture = content.Load<Texture2D>(location);
            Textures.Add(texture);
            fileLocation = location;
        }
    }
}
