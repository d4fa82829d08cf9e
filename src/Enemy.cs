/*
 * Models one on-screen enemy of eight kinds. The constructor fixes its health, speed, points,
 * respawn delay and sprite lists by kind, and Update advances it by Program.ElapsedTime each call.
 * Each Update either counts down a dormant period, runs animation and kind-specific movement while
 * Health is above zero, or counts down to Respawn once Health is zero. Draw reads the state Update
 * changes (hitTimer, PauseTimer, Flying, MoveLeft, the frame indices) to pick a sprite, or shows
 * fading points text after death. Hit, Killed, Explode and Inactivate are the outside calls that
 * start the hit flash or drop Health to zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace BadCaterpillar
{
    /// <summary>
    /// Reads and writes shared game state through Program statics: ElapsedTime, Random,
    /// FreezeTimer, MaxXPosition and MaxYPosition, CurrentLevel (blocks, enemies, spawn and kill
    /// counters), CurrentPlayer (position, width, score), SoundBank, SpriteBatch and the particle
    /// manager.
    /// </summary>
    public class Enemy
    {
        /// <summary>
        /// Values run 0 to 7 in declaration order; the constructor, Update's movement switch,
        /// PlaySpawnSound and the particle choice all branch on this kind.
        /// </summary>
        public enum EnemyType { Spider = 0, FastSpider, ShooterSpider, Bee, RollyPolly, Scorpion, LadyBug, Moth };

        /// <summary>
        /// Seconds the hit sprite replaces the normal frame after Hit; Update counts hitTimer down
        /// only while the enemy is alive and active.
        /// </summary>
        private const float HIT_TIME = .125f;
        /// <summary>
        /// Seconds a RollyPolly stands still between rolls, drawn with its stand textures.
        /// </summary>
        private const float PAUSE_TIME = 1.5f;
        /// <summary>
        /// Seconds the points text lingers after Killed; the same timer scales Color.Yellow in
        /// Draw, so the text fades from full to nothing over this span.
        /// </summary>
        private const float DISPLAY_TEXT_TIME = 1.0f;
        /// <summary>
        /// Pixels per second a LadyBug climbs once Flying; FastSpider also uses it as its
        /// horizontal speed.
        /// </summary>
        private const float FLY_UP_SPEED = 100f;

        /// <summary>
        /// Walking frame index into Textures or TexturesLeft/Right; Update wraps it to 0 past the
        /// list's last index.
        /// </summary>
        private int currentFrame;
        /// <summary>
        /// Flying frame index kept apart from currentFrame, so a LadyBug switching to its two
        /// flying frames never reads a walking index of 2 into a two-item list.
        /// </summary>
        private int currentFlyingFrame;
        /// <summary>
        /// Counts down from currentFrameTime; the frame index advances on the first update where it
        /// is no longer positive.
        /// </summary>
        private float currentFrameTimer;
        /// <summary>
        /// Seconds each animation frame is held; the Bee case leaves it at 0, so its timer reloads
        /// to 0 and the frame advances on every update.
        /// </summary>
        private float currentFrameTime;
        /// <summary>
        /// Pixels per second, X horizontal and Y vertical, multiplied by ElapsedTime in Update.
        /// </summary>
        private Vector2 speed;
        /// <summary>
        /// Spider leg counter cycling 0, 1, 2; horizontal drift only happens while it is below 2,
        /// so every third vertical leg is straight.
        /// </summary>
        private int moveCount;
        private float hitTimer;
        private float respawnTimer;
        /// <summary>
        /// Per-kind delay in seconds, copied into respawnTimer when the enemy is killed,
        /// inactivated or a bee falls off the bottom.
        /// </summary>
        private float respawnTime;
        /// <summary>
        /// Remaining seconds of the current RollyPolly roll, drawn from GetMoveTime.
        /// </summary>
        private float moveTimer;
        /// <summary>
        /// Captured after the kind switch so Respawn can restore the starting health.
        /// </summary>
        private int initialHealth;
        private Texture2D enemyHit;
        private Texture2D enemyHitRight;
        private Texture2D enemyHitLeft;
        private Texture2D standLeftTexture;
        private Texture2D standRightTexture;
        private Texture2D spiderWeb;
        /// <summary>
        /// Set for RollyPolly, Scorpion and LadyBug, which keep direction-specific frames in
        /// TexturesLeft/Right and take Width and Height from TexturesLeft[0].
        /// </summary>
        private bool useLeftRightTextures = false;
        /// <summary>
        /// Built once from Points at the end of the constructor and drawn at displayTextPosition
        /// after Killed.
        /// </summary>
        private string DisplayText;
        private Vector2 displayTextPosition;
        private float displayTextTimer;
        private Shot EnemyShot;

        /// <summary>
        /// Created only for the ShooterSpider and starting inactive; Update and Draw both skip it
        /// while it is null or inactive.
        /// </summary>
        public Shot SpiderWebShot;
        /// <summary>
        /// Top-left corner in pixels; the rectangles, drawing, particle center and edge tests all
        /// treat it that way.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Start point that Respawn returns to for every kind except Bee, and whose Y the Moth
        /// restores each time it turns around.
        /// </summary>
        public Vector2 InitialPosition;
        /// <summary>
        /// Above zero means alive; zero sends Update to the respawn countdown and Draw to the
        /// points text.
        /// </summary>
        public int Health;
        public int Points;

        public EnemyType CurrentEnemyType;
        /// <summary>
        /// Frames for kinds without direction sprites; indexed by currentFrame or
        /// currentFlyingFrame depending on Flying.
        /// </summary>
        public List<Texture2D> Textures;
        public List<Texture2D> TexturesLeft;
        public List<Texture2D> TexturesRight;
        public List<Texture2D> FlyingTexturesLeft;
        public List<Texture2D> FlyingTexturesRight;
        /// <summary>
        /// Width and Height come from the first frame loaded; they feed the rectangles, the
        /// off-screen turn limits and the particle center.
        /// </summary>
        public int Width;
        public int Height;
        /// <summary>
        /// Vertical direction, read only by the three spider kinds in Update.
        /// </summary>
        public bool MoveDown;
        /// <summary>
        /// Horizontal direction; Draw also uses it to choose the left or right sprite set.
        /// </summary>
        public bool MoveLeft;
        /// <summary>
        /// RollyPolly pause countdown; while above zero it does not move, and Draw shows the stand
        /// sprite for direction-sprite kinds.
        /// </summary>
        public float PauseTimer;
        /// <summary>
        /// While above zero the enemy is dormant: Update counts it down (not during game over) and
        /// skips animation, movement and the respawn countdown, though an active web keeps moving.
        /// </summary>
        public float InactiveTimer;
        /// <summary>
        /// Chooses the flying frame index in Draw and Update; for LadyBug it is also the fly-up
        /// state. Reset and Respawn both clear it.
        /// </summary>
        public bool Flying;

        /// <summary>
        /// Loads every sprite for the chosen kind through the ContentManager. Each enum value has a
        /// case, and after the switch Width and Height are read from the first frame loaded, so a
        /// kind that loaded no frames would fail at that index.
        /// </summary>
        public Enemy(EnemyType initialEnemyType, Vector2 startPosition, ContentManager content)
        {
            this.CurrentEnemyType = initialEnemyType;
            this.Position = startPosition;
            this.InitialPosition = startPosition;
            this.Points = 0;
            this.currentFrame = 0;
            this.Health = 0;
            this.Textures = new List<Texture2D>();
            this.TexturesRight = new List<Texture2D>();
            this.TexturesLeft = new List<Texture2D>();
            this.FlyingTexturesRight = new List<Texture2D>();
            this.FlyingTexturesLeft = new List<Texture2D>();
            this.speed = Vector2.Zero;
            this.moveCount = 0;
            this.respawnTime = 0f;
            this.respawnTimer = 0f;
            this.PauseTimer = 0f;
            this.moveTimer = 0f;
            this.useLeftRightTextures = false;
            this.InactiveTimer = 0f;
            this.displayTextTimer = 0f;
            this.EnemyShot = null;

            // Each case sets stats, frame time and a start heading of down and right, then loads
            // frames in the order they animate, since list order is the animation order.
            switch (CurrentEnemyType)
            {
                case EnemyType.Spider:
                    this.Health = 3;
                    this.currentFrameTime = .075f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(65, 200);
                    this.respawnTime = 5f;
                    this.Points = 250;
                    this.Flying = true;

                    Texture2D spiderTexture1 = content.Load<Texture2D>(@"Units\Spider1");
                    this.Textures.Add(spiderTexture1);
                    Texture2D spiderTexture2 = content.Load<Texture2D>(@"Units\Spider2");
                    this.Textures.Add(spiderTexture2);
                    Texture2D spiderTexture3 = content.Load<Texture2D>(@"Units\Spider3");
                    this.Textures.Add(spiderTexture3);
                    Texture2D spiderTexture4 = content.Load<Texture2D>(@"Units\Spider4");
                    this.Textures.Add(spiderTexture4);
                    Texture2D spiderTexture5 = content.Load<Texture2D>(@"Units\Spider5");
                    this.Textures.Add(spiderTexture5);
                    Texture2D spiderTexture6 = content.Load<Texture2D>(@"Units\Spider6");
                    this.Textures.Add(spiderTexture6);

                    this.enemyHit = content.Load<Texture2D>(@"Units\SpiderHit");
                    break;
                case EnemyType.FastSpider:
                    this.Health = 3;
                    this.currentFrameTime = .075f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    // This spider's horizontal speed is 100 px/s against the plain spider's 65,
                    // and it falls and climbs at 300 instead of 200.
                    this.speed = new Vector2(FLY_UP_SPEED, 300);
                    this.respawnTime = 5f;
                    this.Points = 500;
                    this.Flying = true;

                    Texture2D fastSpiderTexture1 = content.Load<Texture2D>(@"Units\FastSpider1");
                    this.Textures.Add(fastSpiderTexture1);
                    Texture2D fastSpiderTexture2 = content.Load<Texture2D>(@"Units\FastSpider2");
                    this.Textures.Add(fastSpiderTexture2);
                    Texture2D fastSpiderTexture3 = content.Load<Texture2D>(@"Units\FastSpider3");
                    this.Textures.Add(fastSpiderTexture3);
                    Texture2D fastSpiderTexture4 = content.Load<Texture2D>(@"Units\FastSpider4");
                    this.Textures.Add(fastSpiderTexture4);
                    Texture2D fastSpiderTexture5 = content.Load<Texture2D>(@"Units\FastSpider5");
                    this.Textures.Add(fastSpiderTexture5);
                    Texture2D fastSpiderTexture6 = content.Load<Texture2D>(@"Units\FastSpider6");
                    this.Textures.Add(fastSpiderTexture6);

                    this.enemyHit = content.Load<Texture2D>(@"Units\SpiderHit");
                    break;
                case EnemyType.ShooterSpider:
                    this.Health = 3;
                    this.currentFrameTime = .075f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(65, 200);
                    this.respawnTime = 5f;
                    this.Points = 750;
                    this.Flying = true;
                    this.EnemyShot = new Shot(Shot.ShotType.SpiderWeb);

                    Texture2D spiderShooterTexture1 = content.Load<Texture2D>(@"Units\SpiderShooter1");
                    this.Textures.Add(spiderShooterTexture1);
                    Texture2D spiderShooterTexture2 = content.Load<Texture2D>(@"Units\SpiderShooter2");
                    this.Textures.Add(spiderShooterTexture2);
                    Texture2D spiderShooterTexture3 = content.Load<Texture2D>(@"Units\SpiderShooter3");
                    this.Textures.Add(spiderShooterTexture3);
                    Texture2D spiderShooterTexture4 = content.Load<Texture2D>(@"Units\SpiderShooter4");
                    this.Textures.Add(spiderShooterTexture4);
                    Texture2D spiderShooterTexture5 = content.Load<Texture2D>(@"Units\SpiderShooter5");
                    this.Textures.Add(spiderShooterTexture5);
                    Texture2D spiderShooterTexture6 = content.Load<Texture2D>(@"Units\SpiderShooter6");
                    this.Textures.Add(spiderShooterTexture6);

                    this.enemyHit = content.Load<Texture2D>(@"Units\SpiderHit");

                    // The web sprite and its Shot start inactive; Update launches the web at the
                    // top of each climb.
                    this.spiderWeb = content.Load<Texture2D>(@"Units\Web2");
                    this.SpiderWebShot = new Shot(Shot.ShotType.SpiderWeb);
                    this.SpiderWebShot.Active = false;
                    break;
                // No frame time is set here, so currentFrameTime stays 0; with one frame the index
                // wraps back to 0 on each advance.
                case EnemyType.Bee:
                    this.Health = 1;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(0, 500);
                    this.respawnTime = 6f;
                    this.Points = 500;
                    this.Flying = true;

                    Texture2D beeTexture1 = content.Load<Texture2D>(@"Units\Bee");
                    this.Textures.Add(beeTexture1);
                    break;
                case EnemyType.RollyPolly:
                    this.Health = 1;
                    this.currentFrameTime = .1f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(150, 0);
                    this.respawnTime = 4f;
                    this.Points = 1000;
                    this.useLeftRightTextures = true;

                    Texture2D rollyPollyRollRight1 = content.Load<Texture2D>(@"Units\RollyPollyRollRight1");
                    this.TexturesRight.Add(rollyPollyRollRight1);
                    Texture2D rollyPollyRollRight2 = content.Load<Texture2D>(@"Units\RollyPollyRollRight2");
                    this.TexturesRight.Add(rollyPollyRollRight2);
                    Texture2D rollyPollyRollRight3 = content.Load<Texture2D>(@"Units\RollyPollyRollRight3");
                    this.TexturesRight.Add(rollyPollyRollRight3);

                    Texture2D rollyPollyRollLeft1 = content.Load<Texture2D>(@"Units\RollyPollyRollLeft1");
                    this.TexturesLeft.Add(rollyPollyRollLeft1);
                    Texture2D rollyPollyRollLeft2 = content.Load<Texture2D>(@"Units\RollyPollyRollLeft2");
                    this.TexturesLeft.Add(rollyPollyRollLeft2);
                    Texture2D rollyPollyRollLeft3 = content.Load<Texture2D>(@"Units\RollyPollyRollLeft3");
                    this.TexturesLeft.Add(rollyPollyRollLeft3);

                    this.standRightTexture = content.Load<Texture2D>(@"Units\RollyPollyStandRight1");
                    this.standLeftTexture = content.Load<Texture2D>(@"Units\RollyPollyStandLeft1");

                    // Seeds the first roll with 1.0 to 1.9 s, so the rolly polly starts moving at
                    // once and first pauses after that roll.
                    this.moveTimer = GetMoveTime();
                    break;
                case EnemyType.Scorpion:
                    this.Health = 4;
                    this.currentFrameTime = .1f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(75, 0);
                    this.respawnTime = 4f;
                    this.Points = 250;

                    Texture2D scorpianTextureRight1 = content.Load<Texture2D>(@"Units\scorpian1Right");
                    this.TexturesRight.Add(scorpianTextureRight1);
                    Texture2D scorpianTextureRight2 = content.Load<Texture2D>(@"Units\scorpian2Right");
                    this.TexturesRight.Add(scorpianTextureRight2);
                    Texture2D scorpianTextureRight3 = content.Load<Texture2D>(@"Units\scorpian3Right");
                    this.TexturesRight.Add(scorpianTextureRight3);

                    Texture2D scorpianTextureLeft1 = content.Load<Texture2D>(@"Units\scorpian1Left");
                    this.TexturesLeft.Add(scorpianTextureLeft1);
                    Texture2D scorpianTextureLeft2 = content.Load<Texture2D>(@"Units\scorpian2Left");
                    this.TexturesLeft.Add(scorpianTextureLeft2);
                    Texture2D scorpianTextureLeft3 = content.Load<Texture2D>(@"Units\scorpian3Left");
                    this.TexturesLeft.Add(scorpianTextureLeft3);
                    this.useLeftRightTextures = true;
                    this.enemyHitRight = content.Load<Texture2D>(@"Units\ScorpianHitRight");
                    this.enemyHitLeft = content.Load<Texture2D>(@"Units\ScorpianHitLeft");
                    break;
                // Starts walking with Flying left false; Update sets Flying when the player passes
                // underneath, switching Draw to the two flying frames.
                case EnemyType.LadyBug:
                    this.Health = 1;
                    this.currentFrameTime = .1f;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(75, 0);
                    this.respawnTime = 7f;
                    this.Points = 500;

                    Texture2D ladybugFlyingTextureRight1 = content.Load<Texture2D>(@"Units\LadyBugFly1Right");
                    this.FlyingTexturesRight.Add(ladybugFlyingTextureRight1);
                    Texture2D ladybugFlyingTextureRight2 = content.Load<Texture2D>(@"Units\LadyBugFly2Right");
                    this.FlyingTexturesRight.Add(ladybugFlyingTextureRight2);
                    Texture2D ladybugFlyingTextureLeft1 = content.Load<Texture2D>(@"Units\LadyBugFly1Left");
                    this.FlyingTexturesLeft.Add(ladybugFlyingTextureLeft1);
                    Texture2D ladybugFlyingTextureLeft2 = content.Load<Texture2D>(@"Units\LadyBugFly2Left");
                    this.FlyingTexturesLeft.Add(ladybugFlyingTextureLeft2);

                    Texture2D ladybugTextureRight1 = content.Load<Texture2D>(@"Units\LadyBug1Right");
                    this.TexturesRight.Add(ladybugTextureRight1);
                    Texture2D ladybugTextureRight2 = content.Load<Texture2D>(@"Units\LadyBug2Right");
                    this.TexturesRight.Add(ladybugTextureRight2);
                    Texture2D ladybugTextureRight3 = content.Load<Texture2D>(@"Units\LadyBug3Right");
                    this.TexturesRight.Add(ladybugTextureRight3);

                    Texture2D ladybugTextureLeft1 = content.Load<Texture2D>(@"Units\LadyBug1Left");
                    this.TexturesLeft.Add(ladybugTextureLeft1);
                    Texture2D ladybugTextureLeft2 = content.Load<Texture2D>(@"Units\LadyBug2Left");
                    this.TexturesLeft.Add(ladybugTextureLeft2);
                    Texture2D ladybugTextureLeft3 = content.Load<Texture2D>(@"Units\LadyBug3Left");
                    this.TexturesLeft.Add(ladybugTextureLeft3);
                    this.useLeftRightTextures = true;
                    this.enemyHitRight = content.Load<Texture2D>(@"Units\LadybugHitRight");
                    this.enemyHitLeft = content.Load<Texture2D>(@"Units\LadybugHitLeft");
                    break;
                case EnemyType.Moth:
                    this.Health = 3;
                    this.MoveDown = true;
                    this.MoveLeft = false;
                    this.speed = new Vector2(80, 80);
                    this.respawnTime = 6f;
                    this.Points = 2000;
                    this.Flying = true;
                    this.currentFrameTime = .1f;

                    Texture2D mothTexture1 = content.Load<Texture2D>(@"Units\Moth1");
                    this.Textures.Add(mothTexture1);
                    Texture2D mothTexture2 = content.Load<Texture2D>(@"Units\Moth2");
                    this.Textures.Add(mothTexture2);
                    Texture2D mothTexture3 = content.Load<Texture2D>(@"Units\Moth3");
                    this.Textures.Add(mothTexture3);
                    Texture2D mothTexture4 = content.Load<Texture2D>(@"Units\Moth4");
                    this.Textures.Add(mothTexture4);
                    this.enemyHit = content.Load<Texture2D>(@"Units\MothHit");

                    break;
            }

            // Direction-sprite kinds fill only the Left/Right lists, so their size has to come
            // from TexturesLeft.
            if (this.useLeftRightTextures)
            {
                this.Width = this.TexturesLeft[0].Width;
                this.Height = this.TexturesLeft[0].Height;
            }
            else
            {
                this.Width = this.Textures[0].Width;
                this.Height = this.Textures[0].Height;
            }

            // Saved after the switch so Respawn restores this kind's starting health.
            this.initialHealth = this.Health;

            this.DisplayText = this.Points.ToString();
        }

        /// <summary>
        /// Random.Next(10, 20) returns 10 to 19, so each roll lasts 1.0 to 1.9 seconds.
        /// </summary>
        private float GetMoveTime()
        {
            return Program.Random.Next(10, 20) / 10f;
        }

        /// <summary>
        /// Full sprite bounds with the float position truncated toward zero, e.g. (12.7, -3.4)
        /// gives X 12 and Y -3.
        /// </summary>
        public Rectangle FullRectangle
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, Width, Height); }
        }

        /// <summary>
        /// Hit box for collisions; only the Bee is shrunk. A 32x32 bee at (100, 50) gets (104, 50,
        /// 24, 28), trimming 4 px from each side and the bottom.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                switch (this.CurrentEnemyType)
                {
                    case EnemyType.Bee:
                        return new Rectangle((int) Position.X + 4, (int) Position.Y, (Width - 8), (Height - 4));
                    default:
                        return new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                }
            }
        }

        /// <summary>
        /// Draws the web first so the enemy sprite lands on top of it, then either the enemy or,
        /// once Health is zero, the fading points text. SpriteBatch.Draw expects a Begin call to be
        /// open.
        /// </summary>
        public void Draw()
        {
            if (this.SpiderWebShot != null && this.SpiderWebShot.Active)
            {
                Program.SpriteBatch.Draw(this.spiderWeb, this.SpiderWebShot.Position, Color.White);
            }

            // Priority while alive: hit flash, then the pause stand pose (direction-sprite kinds
            // only), then a flying or walking frame.
            if (Health > 0)
            {
                if (this.useLeftRightTextures)
                {
                    if (this.MoveLeft)
                    {
                        if (this.hitTimer > 0)
                        {
                            Program.SpriteBatch.Draw(this.enemyHitLeft, Position, Color.White);
                        }
                        else if (this.PauseTimer > 0)
                        {
                            Program.SpriteBatch.Draw(this.standLeftTexture, Position, Color.White);
                        }
                        else
                        {
                            if (this.Flying)
                            {
                                Program.SpriteBatch.Draw(this.FlyingTexturesLeft[this.currentFlyingFrame], Position,
                                Color.White);
                            }
                            else
                            {
                                Program.SpriteBatch.Draw(this.TexturesLeft[this.currentFrame], Position, Color.White);
                            }
                        }
                    }
                    else
                    {
                        if (this.hitTimer > 0)
                        {
                            Program.SpriteBatch.Draw(this.enemyHitRight, Position, Color.White);
                        }
                        else if (this.PauseTimer > 0)
                        {
                            Program.SpriteBatch.Draw(this.standRightTexture, Position, Color.White);
                        }
                        else
                        {
                            if (this.Flying)
                            {
                                Program.SpriteBatch.Draw(this.FlyingTexturesRight[this.currentFlyingFrame], Position,
                                Color.White);
                            }
                            else
                            {
                                Program.SpriteBatch.Draw(this.TexturesRight[this.currentFrame], Position, Color.White);
                            }
                        }
                    }
                }
                else
                {
                    // Kinds without direction sprites ignore PauseTimer and use the single
                    // enemyHit sprite for the flash.
                    if (hitTimer > 0)
                    {
                        Program.SpriteBatch.Draw(this.enemyHit, Position, Color.White);
                    }
                    else
                    {
                        if (this.Flying)
                        {
                            Program.SpriteBatch.Draw(this.Textures[this.currentFlyingFrame], Position, Color.White);
                        }
                        else
                        {
                            Program.SpriteBatch.Draw(this.Textures[this.currentFrame], Position, Color.White);
                        }
                    }
                }
            }
            else
            {
                // displayTextTimer falls from 1.0 toward 0 and scales Yellow's alpha with it, so
                // with 0.5 s left the text is drawn at half opacity.
                if (this.displayTextTimer > 0)
                {
                    Program.SpriteBatch.DrawString(Program.ItemDisplayText, this.DisplayText, this.displayTextPosition, Color.Yellow * this.displayTextTimer);
                }
            }
        }

        /// <summary>
        /// Only ages the points text; it neither animates nor moves the enemy.
        /// </summary>
        public void UpdateAnimation()
        {
            if (this.displayTextTimer > 0)
            {
                this.displayTextTimer -= Program.ElapsedTime;
            }
        }

        /// <summary>
        /// Per-frame step using Program.ElapsedTime. Order: fade text, move the web, then exactly
        /// one of the dormant countdown, live behavior or respawn countdown.
        /// </summary>
        public void Update()
        {
            if (this.displayTextTimer > 0)
            {
                this.displayTextTimer -= Program.ElapsedTime;
            }

            if (this.SpiderWebShot != null && this.SpiderWebShot.Active)
            {
                // Position moves by minus Speed per second, so the negative Speed.Y carries the
                // web down. It is switched off once it leaves the field at either edge.
                this.SpiderWebShot.Position -= Program.ElapsedTime * this.SpiderWebShot.Speed;

                if (this.SpiderWebShot.Position.Y + this.SpiderWebShot.Height < 0 || this.SpiderWebShot.Position.Y > Program.MaxYPosition)
                {
                    this.SpiderWebShot.Active = false;
                }
            }

            // A dormant enemy does nothing else this update; at game over its countdown halts, so
            // it never activates.
            if (this.InactiveTimer > 0)
            {
                if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.GameOver)
                {
                    this.InactiveTimer -= Program.ElapsedTime;

                    //time to activate
                    if (this.InactiveTimer <= 0)
                    {
                        this.PlaySpawnSound();
                        Program.CurrentLevel.EnemiesSpawned++;
                    }
                }
            }
            else if (Health > 0)
            {
                //hit effect
                if (this.hitTimer > 0)
                {
                    this.hitTimer -= Program.ElapsedTime;
                }

                // Flying and walking frames share one timer but use separate indices. At 60 fps
                // (about 0.0167 s) a 0.075 s frame time is decremented five times to about -0.008,
                // so the index advances on the sixth update and each frame holds about 0.1 s.
                if (this.Flying)
                {
                    if (this.currentFrameTimer > 0)
                    {
                        this.currentFrameTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        this.currentFlyingFrame++;
                        this.currentFrameTimer = this.currentFrameTime;
                        if (this.useLeftRightTextures)
                        {
                            // Wrapping uses the Right flying list and the Left walking list; each
                            // kind loads the same number of frames into both of its Left and Right
                            // lists.
                            if (this.currentFlyingFrame > this.FlyingTexturesRight.Count - 1)
                            {
                                this.currentFlyingFrame = 0;
                            }
                        }
                        else
                        {
                            if (this.currentFlyingFrame > this.Textures.Count - 1)
                            {
                                this.currentFlyingFrame = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (this.currentFrameTimer > 0)
                    {
                        this.currentFrameTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        this.currentFrame++;
                        this.currentFrameTimer = this.currentFrameTime;
                        if (this.useLeftRightTextures)
                        {
                            if (this.currentFrame > this.TexturesLeft.Count - 1)
                            {
                                this.currentFrame = 0;
                            }
                        }
                        else
                        {
                            if (this.currentFrame > this.Textures.Count - 1)
                            {
                                this.currentFrame = 0;
                            }
                        }
                    }
                }

                // FreezeTimer above zero halts all movement, while the hit flash and animation
                // above keep running.
                if (Program.FreezeTimer <= 0)
                {
                    switch (this.CurrentEnemyType)
                    {
                        case EnemyType.Spider:
                        case EnemyType.FastSpider:
                        case EnemyType.ShooterSpider:
                            //move down or up
                            if (this.MoveDown)
                            {
                                this.Position.Y += Program.ElapsedTime * this.speed.Y;
                                if (this.Position.Y > Program.MaxYPosition)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveDown = false;
                                    this.moveCount++;
                                    //move count cycles from 0 to 2
                                    if (this.moveCount > 2)
                                    {
                                        this.moveCount = 0;
                                    }
                                }
                            }
                            else
                            {
                                this.Position.Y -= Program.ElapsedTime * this.speed.Y;
                                // Turns back down once above a third of MaxYPosition, e.g. Y 200
                                // when MaxYPosition is 600; the ShooterSpider fires at this turn.
                                if (this.Position.Y < Program.MaxYPosition / 3)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveDown = true;
                                    this.moveCount++;
                                    //move count cycles from 0 to 2
                                    if (this.moveCount > 2)
                                    {
                                        this.moveCount = 0;
                                    }

                                    //shooter enemy shoot webs
                                    if (this.CurrentEnemyType == EnemyType.ShooterSpider)
                                    {
                                        // Fires only while the spider's left edge is strictly
                                        // inside the horizontal field, so a spider wandering off
                                        // screen holds its web.
                                        if (Position.X > 0 && Position.X < Program.MaxXPosition)
                                        {
                                            Program.SoundBank.PlayCue("WebShot");

                                            // Aims the web at the player's current position. Since
                                            // Position decreases by Speed times elapsed time, if
                                            // Speed.Y were -400 with the spider at (300, 160) and
                                            // the player at (100, 560): yDistance -400, time 1 s,
                                            // xDistance 200, Speed.X 200, so X goes from 300 to
                                            // 100 as Y reaches 560.
                                            float yDistance = this.Position.Y - Program.CurrentPlayer.Position.Y;
                                            float time = yDistance / this.SpiderWebShot.Speed.Y;
                                            float xDistance = this.Position.X - Program.CurrentPlayer.Position.X;
                                            this.SpiderWebShot.Speed.X = xDistance / time;
                                            this.SpiderWebShot.Active = true;
                                            this.SpiderWebShot.Position = this.Position;
                                        }
                                    }
                                }
                            }

                            // Spiders turn 64 px past either side measured at their left edge;
                            // other kinds also subtract Width on the left.
                            if (MoveLeft)
                            {
                                // On the moveCount 2 leg X is frozen, but the edge checks still
                                // run.
                                if (moveCount < 2)
                                {
                                    this.Position.X -= Program.ElapsedTime * this.speed.X;
                                }

                                if (this.Position.X < -64)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveLeft = false;
                                }
                            }
                            else
                            {
                                if (moveCount < 2)
                                {
                                    this.Position.X += Program.ElapsedTime * this.speed.X;
                                }

                                if (this.Position.X > Program.MaxXPosition + 64)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveLeft = true;
                                }
                            }
                            break;
                        case EnemyType.Bee:
                            // Falls straight down at 500 px/s. Passing the bottom zeroes Health
                            // and starts the respawn timer directly, bypassing Reset, so no score,
                            // particles or kill count.
                            this.Position.Y += Program.ElapsedTime * this.speed.Y;
                            if (Position.Y > Program.MaxYPosition)
                            {
                                this.Health = 0;
                                this.respawnTimer = this.respawnTime;
                            }
                            break;
                        case EnemyType.RollyPolly:
                            // Alternates rolls of 1.0 to 1.9 s with 1.5 s pauses; the roll cue
                            // plays as each pause ends.
                            if (this.PauseTimer > 0)
                            {
                                this.PauseTimer -= Program.ElapsedTime;
                                if (this.PauseTimer <= 0)
                                {
                                    this.moveTimer = this.GetMoveTime();
                                    Program.SoundBank.PlayCue("RollyRoll");
                                }
                            }
                            else
                            {
                                this.moveTimer -= Program.ElapsedTime;
                                if (MoveLeft)
                                {
                                    this.Position.X -= Program.ElapsedTime * this.speed.X;

                                    // After leaving either side it reappears heading the other way
                                    // at a random Y from 0 to MaxYPosition - 1.
                                    if (this.Position.X < -64 - Width)
                                    {
                                        this.PlaySpawnSound();
                                        this.MoveLeft = false;
                                        this.Position.Y = GetRandomYPosition(true);
                                    }
                                }
                                else
                                {
                                    this.Position.X += Program.ElapsedTime * this.speed.X;

                                    if (this.Position.X > Program.MaxXPosition + 64)
                                    {
                                        this.PlaySpawnSound();
                                        this.MoveLeft = true;
                                        this.Position.Y = GetRandomYPosition(true);
                                    }
                                }

                                // Destroys each live block it overlaps while rolling; a paused
                                // rolly polly never reaches this loop.
                                foreach (Block block in Program.CurrentLevel.Blocks)
                                {
                                    if (block.Health > 0)
                                    {
                                        if (CollissionRectangle.Intersects(block.CollissionRectangle))
                                        {
                                            Program.SoundBank.PlayCue("RollyHitBlock");
                                            block.Explode();
                                        }
                                    }
                                }

                                // Strictly below zero, so the pause starts just after the
                                // roll's move time.
                                if (this.moveTimer < 0)
                                {
                                    this.PauseTimer = PAUSE_TIME;
                                }
                            }
                            break;
                        // Walks side to side; after leaving either side it gets a new Y in the
                        // lower half of the field.
                        case EnemyType.Scorpion:
                            if (MoveLeft)
                            {
                                this.Position.X -= Program.ElapsedTime * this.speed.X;

                                if (this.Position.X < -64 - Width)
                                {
                                    PlaySpawnSound();
                                    this.MoveLeft = false;
                                    this.Position.Y = GetRandomYPosition(false);
                                }
                            }
                            else
                            {
                                Position.X += Program.ElapsedTime * speed.X;

                                if (this.Position.X > Program.MaxXPosition + 64)
                                {
                                    PlaySpawnSound();
                                    this.MoveLeft = true;
                                    this.Position.Y = GetRandomYPosition(false);
                                }
                            }

                            foreach (Block block in Program.CurrentLevel.Blocks)
                            {
                                if (block.Health > 0)
                                {
                                    //can't go through blocks
                                    if (this.CollissionRectangle.Intersects(block.CollissionRectangle))
                                    {
                                        // Flipping MoveLeft sends it back the way it came from the
                                        // next update.
                                        this.MoveLeft = !this.MoveLeft;
                                    }
                                }
                            }
                            break;
                        case EnemyType.LadyBug:
                            //change texture to flying version and fly up the screen
                            if (this.Flying)
                            {
                                // Climbs at 100 px/s whatever MoveLeft holds; once its bottom edge
                                // is above Y 0 it is inactivated.
                                this.Position.Y -= (Program.ElapsedTime * Enemy.FLY_UP_SPEED);

                                if (this.Position.Y + this.Height < 0)
                                {
                                    // Inactivate goes through Reset, so Health drops to zero,
                                    // Flying is cleared, the respawn countdown starts and Points
                                    // are added to the score.
                                    this.Inactivate();
                                }
                            }
                            else
                            {
                                // Walks until the player's whole width lies strictly inside its
                                // span. With the ladybug at X 100 and Width 40, a 20 px-wide
                                // player triggers flight at X 101 to 119.
                                if (MoveLeft)
                                {
                                    Position.X -= Program.ElapsedTime * speed.X;

                                    if (this.Position.X < -64 - Width)
                                    {
                                        this.PlaySpawnSound();
                                        this.MoveLeft = false;
                                    }
                                }
                                else
                                {
                                    Position.X += Program.ElapsedTime * speed.X;

                                    if (this.Position.X > Program.MaxXPosition + 64)
                                    {
                                        this.PlaySpawnSound();
                                        this.MoveLeft = true;
                                    }
                                }

                                //is the player underneath - fly up!!
                                if (Program.CurrentPlayer.Position.X > this.Position.X && Program.CurrentPlayer.Position.X + Program.CurrentPlayer.Width < this.Position.X + this.Width)
                                {
                                    Program.SoundBank.PlayCue("LadyBugFly");
                                    this.Flying = true;
                                }
                            }
                            break;
                        
                        // Each update moves 80 px/s horizontally plus one GetRandomMothMovement
                        // nudge, and drifts down toward the player.
                        case EnemyType.Moth:
                            if (MoveLeft)
                            {
                                Position.X -= Program.ElapsedTime * speed.X;
                                this.GetRandomMothMovement();

                                if (this.Position.X < -64 - Width)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveLeft = false;
                                    this.Position.Y = this.InitialPosition.Y;
                                }
                            }
                            else
                            {
                                Position.X += Program.ElapsedTime * speed.X;
                                this.GetRandomMothMovement();

                                if (this.Position.X > Program.MaxXPosition + 64)
                                {
                                    this.PlaySpawnSound();
                                    this.MoveLeft = true;
                                    this.Position.Y = this.InitialPosition.Y;
                                }
                            }

                            //is the player underneath - move down a little quicker
                            if (this.Position.Y < Program.CurrentPlayer.Position.Y)
                            {
                                // A fixed 3 px per update, not scaled by ElapsedTime, so the
                                // descent rate follows the frame rate.
                                this.Position.Y += 3f;
                            }

                            // Once below the field, X is set 1 px past the turn limit on its
                            // current heading, so the turn branch, which restores
                            // InitialPosition.Y, fires on the next update unless that update's
                            // random nudge pushes it back inside.
                            if (Position.Y > Program.MaxYPosition + 16)
                            {
                                //reset position
                                if (this.MoveLeft)
                                {
                                    this.Position.X = -64 - Width - 1;
                                }
                                else
                                {
                                    this.Position.X = Program.MaxXPosition + 64 + 1;
                                }
                            }
                            
                            break;
                    }
                }
            }
            else
            {
                //are we dead - respawn
                if (Program.FreezeTimer <= 0)
                {
                    // Paused while FreezeTimer is above zero; Respawn runs on the first update
                    // where the timer is strictly negative, e.g. just over 5 s after a spider
                    // dies.
                    this.respawnTimer -= Program.ElapsedTime;
                    if (this.respawnTimer < 0)
                    {
                        this.Respawn();
                    }
                }
            }
        }

        /// <summary>
        /// Plays one kind-specific cue. It serves spawns, respawns and direction changes alike, so
        /// a spider uses its direction-change cue on respawn too.
        /// </summary>
        private void PlaySpawnSound()
        {
            switch (this.CurrentEnemyType)
            {
                case EnemyType.Bee:
                    Program.SoundBank.PlayCue("BeeDrop");
                    break;
                case EnemyType.Spider:
                case EnemyType.FastSpider:
                case EnemyType.ShooterSpider:
                    Program.SoundBank.PlayCue("SpiderChangeDirection");
                    break;
                case EnemyType.LadyBug:
                    Program.SoundBank.PlayCue("LadyBugSpawn");
                    break;
                case EnemyType.Moth:
                    Program.SoundBank.PlayCue("MothSpawn");
                    break;
                case EnemyType.RollyPolly:
                    Program.SoundBank.PlayCue("RollyRoll");
                    break;
                case EnemyType.Scorpion:
                    Program.SoundBank.PlayCue("ScorpionSpawn");
                    break;
            }
        }

        /// <summary>
        /// Next(1, 5) yields 1 to 4 and Next(1, 10) yields 1 to 9, so each call moves the moth 1 to
        /// 9 px in exactly one of four directions, independent of ElapsedTime.
        /// </summary>
        private void GetRandomMothMovement()
        {
            int randomNumber = Program.Random.Next(1, 5);
            switch (randomNumber)
            {
                case 1:
                    //down
                    Position.Y = Position.Y + Program.Random.Next(1, 10);
                    break;
                case 2:
                    //up
                    Position.Y = Position.Y - Program.Random.Next(1, 10);
                    break;
                case 3:
                    //right
                    Position.X = Position.X + Program.Random.Next(1, 10);
                    break;

                case 4:
                    //left
                    Position.X = Position.X - Program.Random.Next(1, 10);
                    break;
            }
        }

        /// <summary>
        /// Only starts the 0.125 s hit flash; Health is not changed here.
        /// </summary>
        public void Hit(bool playSound)
        {
            if (playSound)
            {
                Program.SoundBank.PlayCue("Hit");
            }
            this.hitTimer = HIT_TIME;
        }

        /// <summary>
        /// Reset runs first, so Health is zero, the score is credited and the respawn countdown is
        /// running before particles and text are set up. The text is centred on Position, the
        /// sprite's top-left: a 40x20 string at (100, 200) is drawn at (80, 190).
        /// </summary>
        public void Killed(bool playSound)
        {
            this.Reset();
            this.startParticleExplossion();

            if (playSound)
            {
                Program.SoundBank.PlayCue("Explode");
            }
            this.displayTextTimer = DISPLAY_TEXT_TIME;

            Vector2 stringLength = Program.ItemDisplayText.MeasureString(this.DisplayText);
            float collectedX = this.Position.X - stringLength.X / 2;
            float collectedY = this.Position.Y - stringLength.Y / 2;
            this.displayTextPosition = new Vector2(collectedX, collectedY);
            Program.CurrentLevel.EnemiesKilled++;
        }

        /// <summary>
        /// Shared by Killed and Inactivate: credits Points to the player, clears Flying and
        /// restarts the respawn countdown from respawnTime.
        /// </summary>
        private void Reset()
        {
            this.Health = 0;
            Program.CurrentPlayer.Score += this.Points;
            this.Flying = false;
            this.respawnTimer = this.respawnTime;
        }

        /// <summary>
        /// Same effect as Reset, with no sound, particles, points text or kill count.
        /// </summary>
        public void Inactivate()
        {
            this.Reset();
        }

        /// <summary>
        /// Emits 50 particles at the sprite center, computed with integer halves of Width and
        /// Height.
        /// </summary>
        private void startParticleExplossion()
        {
            // Bees and moths have no case here, so they produce no particles.
            switch (this.CurrentEnemyType)
            {
                case EnemyType.Spider:
                case EnemyType.FastSpider:
                case EnemyType.ShooterSpider:
                    Program.CurrentParticleManager.StartParticles(new Vector2(this.Position.X + (this.Width / 2), this.Position.Y + (this.Height / 2)), 50, Particle.ParticleType.SpiderExplode);
                    break;
                case EnemyType.RollyPolly:
                    Program.CurrentParticleManager.StartParticles(new Vector2(this.Position.X + (this.Width / 2), this.Position.Y + (this.Height / 2)), 50, Particle.ParticleType.RollyPollyExplode);
                    break;
                case EnemyType.Scorpion:
                case EnemyType.LadyBug:
                    Program.CurrentParticleManager.StartParticles(new Vector2(this.Position.X + (this.Width / 2), this.Position.Y + (this.Height / 2)), 50, Particle.ParticleType.RedExplode);
                    break;
            }
        }

        /// <summary>
        /// Zeroes Health and emits particles, but leaves respawnTimer, score, Flying and the kill
        /// count as they are, so the respawn countdown runs from whatever respawnTimer last held.
        /// </summary>
        public void Explode()
        {
            this.Health = 0;
            this.startParticleExplossion();

        }

        /// <summary>
        /// Restores starting health and clears Flying; EnemiesSpawned rises here as well as when a
        /// dormant enemy activates.
        /// </summary>
        private void Respawn()
        {
            //reset
            this.Health = this.initialHealth;
            this.Flying = false;
            this.PlaySpawnSound();
            Program.CurrentLevel.EnemiesSpawned++;

            // Health is already restored above, so this bee counts as live in
            // GetRandomTopXPosition and its own old X blocks spots within 32 px of where it left
            // the field.
            if (this.CurrentEnemyType == EnemyType.Bee)
            {
                //bees will always just fall from the top
                this.Position = new Vector2(GetRandomTopXPosition(), -64);
            }
            else
            {
                this.Position = this.InitialPosition;
            }
        }

        /// <summary>
        /// The loop repeats while positionTaken is true, that is while another live, active enemy
        /// lies within 32 px of the chosen X. Exiting requires a spot clear of all of them.
        /// </summary>
        public static float GetRandomTopXPosition()
        {
            bool positionTaken = true;
            float XPosition = 0;

            while (positionTaken)
            {
                positionTaken = false;

                // Next's upper bound is exclusive, so X ranges from 0 to MaxXPosition - 17.
                XPosition = Program.Random.Next(0, Program.MaxXPosition - 16);

                foreach (Enemy enemy in Program.CurrentLevel.Enemies)
                {
                    // Dead and dormant enemies never block a spot; both bounds are exclusive, so
                    // an enemy exactly 32 px away leaves the spot free.
                    if (enemy.Health > 0 && enemy.InactiveTimer <= 0)
                    {
                        if (enemy.Position.X > XPosition - 32 && enemy.Position.X < XPosition + 32)
                        {
                            positionTaken = true;
                            break;
                        }
                    }
                    
                }
            }

            return XPosition;
        }

        /// <summary>
        /// Full screen gives 0 to MaxYPosition - 1; otherwise the lower half, e.g. 300 to 583 when
        /// MaxYPosition is 600.
        /// </summary>
        public static float GetRandomYPosition(bool useFullScreen)
        {
            if (useFullScreen)
            {
                return Program.Random.Next(0, Program.MaxYPosition);
            }
            else
            {
                return Program.Random.Next(Program.MaxYPosition / 2, Program.MaxYPosition - 16);
            }
        }
    }
}
