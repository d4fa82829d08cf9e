/*
 * Models a falling pickup. Once activated it drops straight down and cycles through its animation
 * frames. When it touches a living player it applies its effect and becomes a short fading text
 * label. While the item is active, Update moves it, animates it and tests for collision; after
 * that, Update only counts down the label timer. Draw follows the same split, showing either the
 * sprite or the label. Effects are written directly to the shared player, the level and the freeze
 * timer held on Program.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BadCaterpillar
{
    public class Item
    {
        public enum ItemType { 
            Laser,
            MultiShot,
            Bomb,
            Reverse,
            Speed,
            Rail,
            Freeze,
            Points1000,
            Points1500,
            Points2000,
            Points500};

        /// <summary>
        /// Fall speed in pixels per unit of Program.ElapsedTime; at an ElapsedTime of 0.02 the item
        /// moves 2 pixels per Update.
        /// </summary>
        private const float FALL_SPEED = 100;
        private const float CURRENT_FRAME_TIME = 0.15f;
        private const float DISPLAY_TEXT_TIME = 1.0f;
        /// <summary>
        /// Copied into Program.FreezeTimer when a Freeze item is collected.
        /// </summary>
        private const float FREEZE_TIME = 2.5f;

        private int width, height;

        private float currentFrameTimer;
        private float displayTextTimer;

        private Vector2 displayTextPosition;
        
        public bool Active;
        public int CurrentTextureFrame;
        public Vector2 Position;

        public ItemType CurrentItemType;
        public List<int> TextureIDs;

        public string DisplayText;

        /// <summary>
        /// New items start inactive at the origin with no textures; the caller must set Position,
        /// fill TextureIDs and set Active before the item shows up.
        /// </summary>
        public Item(ItemType itemType)
        {
            CurrentItemType = itemType;
            Active = false;
            Position = Vector2.Zero;
            width = 16;
            height = 16;
            TextureIDs = new List<int>();
            CurrentTextureFrame = 0;
            currentFrameTimer = CURRENT_FRAME_TIME;
            DisplayText = string.Empty;
            displayTextTimer = 0;
        }

        /// <summary>
        /// Pads the 16x16 sprite by 3 pixels on each side so pickups register slightly before
        /// touching; an item at (100, 50) yields the rectangle (97, 47, 22, 22).
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                return new Rectangle(
                    (int)Position.X - 3,
                    (int)Position.Y - 3,
                    width + 6, height + 6);
            }
        }

        public void Update()
        { 
            if (Active)
            {
                // Falling past Program.MaxYPosition deactivates the item without applying any
                // effect.
                if (Position.Y > Program.MaxYPosition)
                {
                    Active = false;
                }
                else
                {
                    Position.Y += Program.ElapsedTime * FALL_SPEED;

                    if (TextureIDs.Count > 0)
                    {
                        // The frame timer only runs when there are frames; each time it drops
                        // below zero the frame advances by one and wraps to 0 after the last, so
                        // three frames cycle 0, 1, 2, 0 with 0.15 between steps.
                        currentFrameTimer -= Program.ElapsedTime;

                        if (currentFrameTimer < 0)
                        {
                            CurrentTextureFrame++;
                            currentFrameTimer = CURRENT_FRAME_TIME;

                            if (CurrentTextureFrame > TextureIDs.Count-1)
                            {
                                CurrentTextureFrame = 0;
                            }
                        }
                    }

                    // Collisions are only tested against a player whose status is Alive; in any
                    // other status the item keeps falling through.
                    if (Program.CurrentPlayer.CurrentStatus == Player.PlayerStatus.Alive)
                    {
                        if (CollissionRectangle.Intersects(Program.CurrentPlayer.CollissionRectangle))
                        {
                            Program.SoundBank.PlayCue("CollectItem");
                            Program.RumbleObject.Rumble_Item();

                            // Deactivating first and arming the 1.0 label timer switches both
                            // Update and Draw into their label branch from the next call.
                            Active = false;
                            displayTextTimer = DISPLAY_TEXT_TIME;

                            switch (CurrentItemType)
                            {
                                case ItemType.Laser:

                                    DisplayText = @"Laser";

                                    // Each of the three weapon pickups sets exactly one of the
                                    // laser, multi and rail flags and refills SpecialShotCount to
                                    // WeaponCapacity, so collecting one replaces any other special
                                    // weapon.
                                    Program.CurrentPlayer.LaserShot = true;
                                    Program.CurrentPlayer.MultiShot = false;
                                    Program.CurrentPlayer.RailShot = false;
                                    Program.CurrentPlayer.SpecialShotCount = Program.CurrentPlayer.WeaponCapacity;
                                    
                                    break;

                                case ItemType.Bomb:

                                    DisplayText = @"Bomb";

                                    // Bombs are capped: picking one up at MaxBombs still shows the
                                    // label but adds nothing.
                                    if(Program.CurrentPlayer.Bombs < Program.CurrentPlayer.MaxBombs)
                                    {
                                        Program.CurrentPlayer.Bombs++;
                                    }

                                    break;

                                case ItemType.MultiShot:

                                    DisplayText = @"Multi";

                                    Program.CurrentPlayer.LaserShot = false;
                                    Program.CurrentPlayer.MultiShot = true;
                                    Program.CurrentPlayer.RailShot = false;
                                    Program.CurrentPlayer.SpecialShotCount = Program.CurrentPlayer.WeaponCapacity;
                                    
                                    break;

                                case ItemType.Rail:

                                    DisplayText = @"Rail";

                                    Program.CurrentPlayer.LaserShot = false;
                                    Program.CurrentPlayer.MultiShot = false;
                                    Program.CurrentPlayer.RailShot = true;
                                    Program.CurrentPlayer.SpecialShotCount = Program.CurrentPlayer.WeaponCapacity;
                                    
                                    break;

                                case ItemType.Reverse:

                                    DisplayText = "Reverse";

                                    // Only pieces with positive Health are flagged to reverse.
                                    foreach (CaterpillarPiece thisPiece in Program.CurrentLevel.CaterpillarPieces)
                                    {
                                        if (thisPiece.Health > 0)
                                        {
                                            thisPiece.Reverse = true;
                                        }
                                    }

                                    break;

                                case ItemType.Speed:

                                    DisplayText = "Speed";
                                    Program.CurrentPlayer.SetFastSpeed();

                                    break;

                                case ItemType.Freeze:

                                    DisplayText = "Freeze";
                                    Program.FreezeTimer = FREEZE_TIME;

                                    break;

                                case ItemType.Points500:

                                    DisplayText = "500";
                                    Program.CurrentPlayer.Score += 500;

                                    break;

                                case ItemType.Points1000:

                                    DisplayText = "1000";
                                    Program.CurrentPlayer.Score += 1000;

                                    break;

                                case ItemType.Points1500:

                                    DisplayText = "1500";
                                    Program.CurrentPlayer.Score += 1500;

                                    break;

                                case ItemType.Points2000:

                                    DisplayText = "2000";
                                    Program.CurrentPlayer.Score += 2000;

                                    break;
                            }

                            //set display text position

                            Vector2 dimensions = Program.ItemDisplayText.MeasureString(DisplayText);

                            // Centers the label on the item's top-left corner at the moment of
                            // pickup, not on the sprite's middle; a 40x20 label for an item at
                            // (100, 50) is drawn from (80, 40).
                            float x = Position.X - (dimensions.X / 2.0f);
                            float y = Position.Y - (dimensions.Y / 2.0f);

                            displayTextPosition = new Vector2(x,y);
                        }
                    }
                }
            }
            else
            {
                if (displayTextTimer > 0)
                {
                    // The label timer only counts down while the item is inactive; Draw uses it
                    // both as the on/off test and as the fade factor.
                    displayTextTimer -= Program.ElapsedTime;
                }
            }
        }

        public void Draw()
        {
            if (Active)
            {
                // Indexes TextureIDs by CurrentTextureFrame, so an active item must have at least
                // one texture ID.
                Program.SpriteBatch.Draw(
                    Program.CurrentTextureManager.Textures[TextureIDs[CurrentTextureFrame]],
                    new Rectangle(
                        Convert.ToInt32(Position.X),
                        Convert.ToInt32(Position.Y),
                        width, height), Color.White);
            }
            else
            {
                if(displayTextTimer > 0)
                {
                    // Multiplying the color by the remaining time fades the label linearly: full
                    // yellow at 1.0, half strength at 0.5, invisible at 0.
                    Program.SpriteBatch.DrawString(
                        Program.ItemDisplayText,
                        DisplayText,
                        displayTextPosition,
                        Color.Yellow*displayTextTimer);
                }
            }
        }
    }
}
