/*
 * Models one segment of the caterpillar enemy: its position, movement flags, health and the
 * starting values it goes back to. Hit only plays an optional cue and restarts a short flash
 * timer, while Killed does the death bookkeeping on shared game state reached through Program:
 * enemy count, score, particles, sound, a leftover block and an item taken from the level's pool.
 * Reset puts the defaults back, then copies in the stored spawn values and marks the piece as
 * waiting to respawn, so the Initial fields must be filled before Reset is called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace BadCaterpillar
{
    public class CaterpillarPiece
    {
        /// <summary>
        /// Value that Hit copies into HitTimer; it replaces the timer rather than adding to it, so
        /// quick repeated hits do not stack.
        /// </summary>
        private const float HIT_TIME = 0.125f;
        
        public Vector2 Position;
        public Vector2 PositionLegsH;
        public Vector2 PositionLegsV;
        public int Health;
        public int Width;
        public int Height;
        public bool MoveDown;
        public bool MoveLeft;
        public bool MoveVerticle;
        public float MovedDistance;
        public int ExactYPosition;
        /// <summary>
        /// When true, Killed hands out an item from the level's item pool.
        /// </summary>
        public bool HasItem;
        /// <summary>
        /// Must be set before Killed runs to stop the leftover block from being placed.
        /// </summary>
        public bool KilledByBomb;
        public float HitTimer;
        public bool Reverse;
        /// <summary>
        /// Reset copies Position, HasItem and MoveLeft from these three fields.
        /// </summary>
        public Vector2 InitialPosition;
        public bool InitialHasItem;
        public bool InitialMoveLeft;
        /// <summary>
        /// The constructor starts this false and Reset sets it to true.
        /// </summary>
        public bool WaitingRespawn;

        /// <summary>
        /// The whole 16x16 tile, with the position cut to whole pixels; Killed uses it for its
        /// overlap test.
        /// </summary>
        public Rectangle FullRectangle
        {
            get
            {
                return new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            }
        }

        /// <summary>
        /// Shrunk by 2 pixels on each side, so a 16x16 piece at (10, 20) gives the rectangle (12,
        /// 22, 12, 12).
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                return new Rectangle((int)Position.X + 2, (int)Position.Y + 2, Width - 4, Height - 4);
            }
        }

        /// <summary>
        /// Defaults are two health, a 16x16 tile, and heading down and left.
        /// </summary>
        public CaterpillarPiece()
        {
            Health = 2;

            Width = 16;
            Height = 16;

            MoveDown = true;
            MoveLeft = true;
            MoveVerticle = true;
            MovedDistance = 0;
            ExactYPosition = 0;

            HasItem = false;

            KilledByBomb = false;
            Reverse = false;

            WaitingRespawn = false;
        }

        /// <summary>
        /// Health is not changed here; only the optional cue plays and the flash timer restarts.
        /// </summary>
        public void Hit(bool playSound)
        {
            if (playSound)
            {
                Program.SoundBank.PlayCue("Hit");
            }

            HitTimer = CaterpillarPiece.HIT_TIME;
        }
        public void Killed(bool playSound)
        {   
            // Health drops to zero first, so the overlap loop below skips this piece instead of
            // always finding that it overlaps itself.
            Health = 0;

            // increment enemies killed
            Program.CurrentLevel.EnemiesKilled++;

            // score
            Program.CurrentPlayer.Score += 50;

            // Particles start at the tile centre: a 16x16 piece at (32, 48) gives (40, 56).
            Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + Width / 2, Position.Y + Height / 2), 50, Particle.ParticleType.CaterpillarExplode);

            if (playSound)
            {
                Program.SoundBank.PlayCue("Explode");
            }

            // add the block, unless this was killed by bomb
            // make sure none of these are alive and are on top of this
            if (!KilledByBomb && Position.Y < Program.MaxYPosition - 128)
            {
                // A block is left only when the death is more than 128 pixels above the bottom
                // limit and no living piece covers this tile, so no block is dropped under a live
                // segment.
                bool overlapping = false;
                foreach (CaterpillarPiece piece in Program.CurrentLevel.CaterpillarPieces)
                {
                    if (piece.Health > 0)
                    {
                        if (piece.FullRectangle.Intersects(FullRectangle))
                        {
                            overlapping = true;
                            break;
                        }
                    }
                }

                if (!overlapping)
                {
                    // The new block takes this exact tile and has 3 health.
                    Block block = new Block();
                    block.Position = Position;
                    block.Health = 3;
                    Program.CurrentLevel.Blocks.Add(block);
                }
            }

            // spawn item if there is one            
            if (HasItem)
            {
                // Reuses the first inactive item in the pool; if every item is active, no item
                // appears.
                foreach (Item item in Program.CurrentLevel.Items)
                {
                    if(!item.Active)
                    {
                        // Rolls run from 0 to 12; rolls 11 and 12 go to the Points500 branch, so
                        // they are two of the thirteen outcomes.
                        int itemType = Program.Random.Next(0, 13);

                        // With fast speed active, a roll of 4 becomes 9.
                        if(Program.CurrentPlayer.IsFastSpeed() && itemType == 4)
                        {
                            itemType = 9; // if player has fast speed, dont give him another fast speed
                        }

                        item.Active = true;
                        item.Position = new Vector2(Position.X + Width/2, Position.Y + Height/2 );
                        // A fresh texture list, so frames from the item's earlier use do not carry
                        // over.
                        item.TextureIDs = new List<int>();
                        item.CurrentTextureFrame = 0;

                        // Rolls below 11 are cast straight to ItemType, and the switch then picks
                        // one icon, or three animation frames for the point items.
                        if (itemType < 11) // don't spawn a normal point item.
                        {
                            item.CurrentItemType = (Item.ItemType)itemType;
                            switch (item.CurrentItemType)
                            {
                                case Item.ItemType.Laser:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.LaserIcon);
                                    }
                                    break;
                                case Item.ItemType.Bomb:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.BombIcon);
                                    }
                                    break;
                                case Item.ItemType.MultiShot:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.MultiShotIcon);
                                    }
                                    break;
                                case Item.ItemType.Rail:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.RailIcon);
                                    }
                                    break;
                                case Item.ItemType.Reverse:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.ReverseIcon);
                                    }
                                    break;
                                case Item.ItemType.Speed:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.FastSpeedIcon);
                                    }
                                    break;
                                case Item.ItemType.Freeze:
                                 {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.ItemFreezeIcon);
                                    }
                                    break;
                                case Item.ItemType.Points1000:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.RubyIcon);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.RubyIcon2);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.RubyIcon3);
                                    }
                                    break;
                                case Item.ItemType.Points1500:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points1500);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points1500_2);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points1500_3);
                                    }
                                    break;
                                case Item.ItemType.Points2000:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points2000);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points2000_2);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.Points2000_3);
                                    }
                                    break;
                                // Any type not named above gets the three gold frames.
                                default:
                                    {
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon2);
                                        item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon3);
                                    }
                                    break;
                            }
                                          
                        }
                        else
                        {
                            item.CurrentItemType = Item.ItemType.Points500;
                            item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon);
                            item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon2);
                            item.TextureIDs.Add((int)TextureLibrary.TextureID.GoldIcon3);
                        }                       

                        // Stops after filling one item.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Health, size and movement flags go back to the constructor defaults.
        /// </summary>
        public void Reset()
        {
            // Health = 2 by default
            Health = 2;

            Width = 16;
            Height = 16;

            MoveDown = true;
            MoveLeft = true;
            MoveVerticle = true;
            MovedDistance = 0;
            ExactYPosition = 0;

            HasItem = false;

            KilledByBomb = false;
            Reverse = false;

            // move to initial positions
            Position = InitialPosition;
            // These come after the default assignments, so the stored spawn values replace the
            // false and true set just above.
            HasItem = InitialHasItem;
            MoveLeft = InitialMoveLeft;

            // wait to respawn
            WaitingRespawn = true;
        }

        
    }
}
