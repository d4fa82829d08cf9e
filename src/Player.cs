/*
 * Controls the player's ship. It reads gamepad and keyboard input, moves and clamps the ship, and
 * fires from a fixed pool of reusable shots. It also checks hits in both directions against the
 * current level's blocks, caterpillar pieces and enemies, and draws the ship and its shots.
 * StartGame must run before Reset, because Reset restores the start position and speed that
 * StartGame works out from the chosen ship. Each frame, Update advances timers, moves, fires and
 * tests whether the ship was hit, then moves every active shot, while Draw advances the blink and
 * afterburner timers. Killed either rewinds part of the level for a respawn or ends the game and
 * stores the high score.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace BadCaterpillar
{
    /// <summary>
    /// Shares its state with the rest of the game through public fields such as Position, Score,
    /// Lives, Bombs and the weapon flags. It reads frame input, elapsed time and level data through
    /// static Program members.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Thumbstick tilt at or below this magnitude on an axis counts as no input. For example, a
        /// stick X of 0.1 gives no movement, while 0.6 gives 0.6 of full speed.
        /// </summary>
        private const float DEAD_ZONE = 0.15f;
        private const float FAST_MOVEMENT_SPEED = 600f;
        /// <summary>
        /// Delays between shots, in seconds. At 0.125 the normal gun fires at most eight times per
        /// second, the laser roughly 16 to 17 and the rail about 5.7, since one cooldown timer
        /// serves all three.
        /// </summary>
        private const float SHOT_COOL_DOWN_TIME = .125f;
        private const float LASER_COOL_DOWN_TIME = .06f;
        private const float RAIL_COOL_DOWN_TIME = .175f;
        private const float LASER_TIME = 6f;
        /// <summary>
        /// Speeds in pixels per second. UpdateShots subtracts speed times elapsed time from the
        /// position, so a positive Y speed moves a shot up the screen.
        /// </summary>
        private const float SHOT_SPEED = 1000f;
        /// <summary>
        /// Sideways speed of the two extra multi-shot bullets. Because speed is subtracted, +50
        /// drifts a shot left and -50 drifts it right.
        /// </summary>
        private const float SHOT_SPREAD_SPEED = 50f;
        private const float BOMB_SPEED = 600f;
        /// <summary>
        /// Height of the band at the bottom of the field that the ship is kept in. Enemies are only
        /// tested for touching the ship while they are inside this band.
        /// </summary>
        public const float PLAY_AREA_HEIGHT = 128;
        private const float RESPAWN_TIME = 2f;
        /// <summary>
        /// Seconds of protection after a respawn, during which collision checks are skipped and the
        /// ship blinks.
        /// </summary>
        private const float INVUNERABLE_TIME = 3f;
        /// <summary>
        /// Seconds each afterburner frame is shown; with four frames, one full loop takes 0.2 s.
        /// </summary>
        private const float AFTERBURNER_TIME = .05f;
        /// <summary>
        /// Shots spawn this many pixels left of the ship's centre and this many pixels above its
        /// top.
        /// </summary>
        private const int SHOT_X_OFFSET = 6;

        public enum PlayerStatus
        {
            Alive,
            Dead
        }

        private Vector2 initialPosition;
        private Texture2D player, playerLeft, playerRight, playerShot, playerLaser, playerBomb, railShot;
        /// <summary>
        /// Shared by normal, laser and rail fire, which are allowed only once it has dropped to
        /// zero or below. Bombs ignore it.
        /// </summary>
        private float shotCooldownTimer;
        /// <summary>
        /// Counts down only while Dead with lives left; the ship comes back once it passes below
        /// zero.
        /// </summary>
        private float respawnTimer;
        /// <summary>
        /// While positive, Draw makes the ship blink and UpdateEnemyCollissions does nothing.
        /// </summary>
        private float invunerableTimer;
        /// <summary>
        /// Set each frame by UpdateMovement to pick the tilted ship texture in Draw. It is cleared
        /// when the ship is pushed against a side edge.
        /// </summary>
        private bool moveLeft;
        private bool moveRight;
        /// <summary>
        /// Fixed pool of 20 shots built in the constructor. Firing reuses the first inactive one,
        /// and the list never grows.
        /// </summary>
        private List<Shot> Shots;
        /// <summary>
        /// Afterburner animation frames, looped by index in Draw.
        /// </summary>
        private List<Texture2D> Afterburners;
        private int currentAfterburnerFrame;
        private float afterburnerTimer;
        /// <summary>
        /// Current speed in pixels per second. It equals initialMovementSpeed except after
        /// SetFastSpeed, and Killed and Reset bring it back to that value.
        /// </summary>
        private float movementSpeed;
        private float initialMovementSpeed;
        /// <summary>
        /// Blink countdown and blink phase used while invulnerable; both are advanced inside Draw.
        /// </summary>
        private float blinkTimer;
        private bool blinkOn;

        public Vector2 Position;
        public int Width;
        public int Height;

        /// <summary>
        /// Untrimmed sprite box at the ship's position, with the position truncated to whole
        /// pixels.
        /// </summary>
        public Rectangle FullRectangle
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, Width, Height); }
        }

        /// <summary>
        /// Hit box trimmed 2 px on the left and right and 4 px off the top, and flush at the
        /// bottom. A 32 x 32 ship at (100, 400) gives (102, 404, 28, 28).
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get { return new Rectangle((int)Position.X + 2, (int)Position.Y + 4, Width - 4, Height - 4); }
        }

        public PlayerStatus CurrentStatus;
        public int Score, Lives, Bombs;
        public bool MultiShot, LaserShot, RailShot;
      
        /// <summary>
        /// Ammo for the active special weapon. Each laser shot or multi-shot volley uses 1 and each
        /// rail shot uses 2; dropping below zero turns every special weapon off.
        /// </summary>
        public int SpecialShotCount;
        public int SelectedShip;
        public Particle.ParticleType ShotParticleType;

        /// <summary>
        /// Per-ship values set in StartGame.
        /// </summary>
        public int WeaponCapacity,MaxBombs;

        /// <summary>
        /// Loads the textures shared by every ship and builds the shot pool and afterburner frames.
        /// Ship-specific textures are loaded later, in StartGame.
        /// </summary>
        public Player( ContentManager content )
        {
            CurrentStatus = PlayerStatus.Alive;
            railShot = content.Load<Texture2D>("Units\\RailShot");
            playerLaser = content.Load<Texture2D>("Units\\PlayerLaser");
            playerBomb = content.Load<Texture2D>("Units\\PlayerBomb");

            Shots = new List<Shot>();
            Afterburners = new List<Texture2D>();

            MultiShot = false;
            LaserShot = false;
            RailShot = false;
            SpecialShotCount = 0;
            SelectedShip = 1;

            blinkOn = false;
            blinkTimer = 0f;

            // Every pooled shot gets a 14 x 20 box whatever type it later becomes. UpdateShots
            // trims this to a 2 x 8 hit box.
            for (int i = 0; i < 20; i++)
            {
                Shot s = new Shot(Shot.ShotType.Normal);
                s.Height = 20;
                s.Width = 14;
                Shots.Add(s);
            }

            currentAfterburnerFrame = 0;
            afterburnerTimer = AFTERBURNER_TIME;

            Texture2D a1 = content.Load<Texture2D>("Units\\Afterburner1");
            Texture2D a2 = content.Load<Texture2D>("Units\\Afterburner2");
            Texture2D a3 = content.Load<Texture2D>("Units\\Afterburner3");
            // Frame 2 is added twice, so the loop plays 1, 2, 3, 2 and then repeats.
            Afterburners.Add(a1);
            Afterburners.Add(a2);
            Afterburners.Add(a3);
            Afterburners.Add(a2);
        }

        /// <summary>
        /// Loads the chosen ship's textures and sets its speed, weapon capacity and bomb counts.
        /// SelectedShip must be 1 to 4, because the player texture is read right after the switch
        /// to size the ship.
        /// </summary>
        public void StartGame(ContentManager content)
        {
            switch (SelectedShip)
            {
                // The ships trade speed against capacity and bombs: ship 4 is fastest at 450 with
                // the least capacity, and ship 2 is slowest at 250 with the most.
                case 1:
                    player = content.Load<Texture2D>("Units\\Player");
                    playerLeft = content.Load<Texture2D>("Units\\PlayerLeft");
                    playerRight = content.Load<Texture2D>("Units\\PlayerRight");
                    playerShot = content.Load<Texture2D>("Units\\PlayerShot1");
                    ShotParticleType = Particle.ParticleType.ShotHit1;
                    initialMovementSpeed = 350f;
                    WeaponCapacity = 125;
                    Bombs = 1;
                    MaxBombs = 3;
                    break;
                case 2:
                    player = content.Load<Texture2D>("Units\\Player_Red");
                    playerLeft = content.Load<Texture2D>("Units\\Player_Red_l");
                    playerRight = content.Load<Texture2D>("Units\\Player_Red_r");
                    playerShot = content.Load<Texture2D>("Units\\PlayerShot2");
                    ShotParticleType = Particle.ParticleType.ShotHit2;
                    initialMovementSpeed = 250f;
                    WeaponCapacity = 175;
                    Bombs = 2;
                    MaxBombs = 4;
                    break;
                case 3:
                    player = content.Load<Texture2D>("Units\\Player_Orange");
                    playerLeft = content.Load<Texture2D>("Units\\Player_Orange_l");
                    playerRight = content.Load<Texture2D>("Units\\Player_Orange_r");
                    playerShot = content.Load<Texture2D>("Units\\PlayerShot3");
                    ShotParticleType = Particle.ParticleType.ShotHit3;
                    initialMovementSpeed = 350f;
                    WeaponCapacity = 100;
                    Bombs = 2;
                    MaxBombs = 3;
                    break;
                case 4:
                    player = content.Load<Texture2D>("Units\\Player_Purple");
                    playerLeft = content.Load<Texture2D>("Units\\Player_Purple_l");
                    playerRight = content.Load<Texture2D>("Units\\Player_Purple_r");
                    playerShot = content.Load<Texture2D>("Units\\PlayerShot4");
                    ShotParticleType = Particle.ParticleType.ShotHit4;
                    initialMovementSpeed = 450f;
                    WeaponCapacity = 75;
                    Bombs = 1;
                    MaxBombs = 2;
                    break;
            }
            // The ship's size comes from its normal texture and is used for clamping, for centring
            // shots and for the hit box.
            Width = player.Width;
            Height = player.Height;

            // Start spot depends on the ship's texture width, e.g. a 32 px wide ship starts at x =
            // 144, y = 448, centred on the 320-wide field.
            initialPosition = new Vector2(160 - (Width / 2), 448);
            // SetFastSpeed and IsFastSpeed compare against this base value, so both fields must
            // match here.
            movementSpeed = initialMovementSpeed;
        }

        /// <summary>
        /// Starts a fresh run with three lives, zero score, no shots in flight and base speed.
        /// Bombs and the weapon flags are left as they are.
        /// </summary>
        public void Reset()
        {
            Position = initialPosition;
            shotCooldownTimer = 0f;
            CurrentStatus = PlayerStatus.Alive;
            Lives = 3;
            Score = 0;
            movementSpeed = initialMovementSpeed;
            SpecialShotCount = 0;
            Program.FreezeTimer = 0f;
            foreach (Shot s in Shots)
                s.Active = false;

        }

        /// <summary>
        /// Draws the active shots first, then, only while alive, the afterburner with the ship on
        /// top of it. The blink and afterburner timers advance here, so how fast they run depends
        /// on Draw being called once per frame.
        /// </summary>
        public void Draw()
        {
            foreach (Shot s in Shots)
            {
                if (s.Active)
                    switch (s.CurrentShotType)
                    {
                        // Multi shots use the same texture as normal shots.
                        case Shot.ShotType.Normal:
                            Program.SpriteBatch.Draw(playerShot, s.Position, Color.White);
                            break;
                        case Shot.ShotType.Laser:
                            Program.SpriteBatch.Draw(playerLaser, s.Position, Color.White);
                            break;
                        case Shot.ShotType.Rail:
                            Program.SpriteBatch.Draw(railShot, s.Position, Color.White);
                            break;
                        case Shot.ShotType.Multi:
                            Program.SpriteBatch.Draw(playerShot, s.Position, Color.White);
                            break;
                        case Shot.ShotType.Bomb:
                            Program.SpriteBatch.Draw(playerBomb, s.Position, Color.White);
                            break;
                    }
            }

            if (CurrentStatus == PlayerStatus.Alive)
            {
                Color tempColor;
                // While invulnerable, the ship switches between full and 30% opacity. blinkOn
                // flips each time blinkTimer runs out, then the timer restarts at 0.15 s, or at
                // 0.075 s during the last second of protection.
                if (invunerableTimer > 0)
                {
                    if (blinkTimer > 0)
                    {
                        blinkTimer = blinkTimer - Program.ElapsedTime;
                    }
                    else
                    {
                        if (invunerableTimer < 1)
                        {
                            blinkTimer = .075f;
                        }
                        else
                        {
                            blinkTimer = .15f;
                        }
                        blinkOn = !blinkOn;
                    }
                    if (blinkOn)
                    {
                        tempColor = Color.White * .3f;
                    }
                    else
                    {
                        tempColor = Color.White;
                    }
                }
                else
                {
                    tempColor = Color.White;
                }

                // Steps the afterburner loop one frame every AFTERBURNER_TIME seconds, wrapping
                // from the last index back to 0.
                if (afterburnerTimer > 0)
                {
                    afterburnerTimer -= Program.ElapsedTime;
                }
                else
                {
                    afterburnerTimer = AFTERBURNER_TIME;
                    currentAfterburnerFrame++;
                    if (currentAfterburnerFrame > Afterburners.Count - 1)
                    {
                        currentAfterburnerFrame = 0;
                    }
                }
                // The flame is drawn at the ship's position before the ship, so the ship covers
                // it, and it fades with the blink as well.
                Program.SpriteBatch.Draw(Afterburners[currentAfterburnerFrame], Position, tempColor);

                // UpdateMovement sets at most one of the two tilt flags per frame.
                if (moveLeft)
                {
                    Program.SpriteBatch.Draw(playerLeft, Position, tempColor);
                }
                else if (moveRight)
                {
                    Program.SpriteBatch.Draw(playerRight, Position, tempColor);
                }
                else
                {
                    Program.SpriteBatch.Draw(player, Position, tempColor);
                }
            }
        }

        /// <summary>
        /// Per-frame logic. While alive, it updates timers, then movement, firing and the hit test,
        /// in that order, so the hit test uses this frame's position. While dead, it counts down to
        /// a respawn if lives remain; with none left the player stays Dead. Shots move in either
        /// state.
        /// </summary>
        public void Update()
        {
            switch (CurrentStatus)
            {
                case PlayerStatus.Alive:
                    UpdateTimers();
                    UpdateMovement();
                    FireShots();
                    UpdateEnemyCollissions();
                    break;

                case PlayerStatus.Dead:
                    // A respawn restores Alive with INVUNERABLE_TIME of protection and releases
                    // any caterpillar pieces held with WaitingRespawn.
                    if (Lives > 0)
                    {
                        respawnTimer -= Program.ElapsedTime;
                        // The respawn happens once the timer passes below zero. With 2 s and 1/60
                        // s frames, that is a little over 120 frames after the death.
                        if (respawnTimer < 0)
                        {
                            CurrentStatus = PlayerStatus.Alive;
                            invunerableTimer = INVUNERABLE_TIME;
                            Program.SoundBank.PlayCue("PlayerRespawn");

                            for (int j = 0; j < Program.CurrentLevel.CaterpillarPieces.Count; j++)
                            {
                                if (Program.CurrentLevel.CaterpillarPieces[j].WaitingRespawn)
                                {
                                    Program.CurrentLevel.CaterpillarPieces[j].WaitingRespawn = false;
                                }
                            }
                        }
                    }

                    break;
            }
            
            UpdateShots();
        }

        /// <summary>
        /// Kills the ship on the first contact found: a living caterpillar piece anywhere, or a
        /// living enemy or its active web shot while that enemy is inside the bottom band. It
        /// returns right after Killed, so one frame costs at most one life.
        /// </summary>
        private void UpdateEnemyCollissions()
        {
            if (invunerableTimer <= 0f)
            {
                Rectangle pr = CollissionRectangle;

                foreach (CaterpillarPiece cp in Program.CurrentLevel.CaterpillarPieces)
                {
                    if (cp.Health > 0)
                    {
                        if (pr.Intersects(cp.CollissionRectangle))
                        {
                            Killed();
                            return;
                        }
                    }
                }

                foreach (Enemy e in Program.CurrentLevel.Enemies)
                {
                    if (e.Health > 0)
                    {
                        // Enemies above the band are skipped entirely, including their web shots.
                        if (e.Position.Y > Program.MaxYPosition - PLAY_AREA_HEIGHT)
                        {
                            if (pr.Intersects(e.CollissionRectangle))
                            {
                                Killed();
                                return;
                            }
                            else if (e.SpiderWebShot != null)
                            {
                                // A web shot is only checked when the enemy's body did not touch
                                // the ship.
                                if (e.SpiderWebShot.Active)
                                {
                                    if (e.SpiderWebShot.CollissionRectangle.Intersects(this.CollissionRectangle))
                                    {
                                        // The web shot is told it hit before the player is killed.
                                        e.SpiderWebShot.Hit();
                                        Killed();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a lost life. It plays the effects and removes every power-up, the speed boost
        /// and all shots, then either rewinds the level for a respawn or ends the game.
        /// </summary>
        public void Killed()
        {
            Program.SoundBank.PlayCue("PlayerKilled");
            Program.RumbleObject.Rumble_Killed();
            // Both bursts start at the ship's centre: 10 red explosion particles and 50 player
            // explosion particles.
            Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + (Width / 2), Position.Y + (Height / 2)), 10, Particle.ParticleType.RedExplode);
            Program.CurrentParticleManager.StartParticles(new Vector2(Position.X + (Width / 2), Position.Y + (Height / 2)), 50, Particle.ParticleType.PlayerExplode);
            CurrentStatus = PlayerStatus.Dead;
            // Lives is reduced before the check below, so dying with 1 life left leads to game
            // over.
            Lives--;
            MultiShot = false;
            LaserShot = false;
            RailShot = false;
            movementSpeed = initialMovementSpeed;
            SpecialShotCount = 0;

            Program.CurrentLevel.Deaths++;

            // Every shot in the pool is cleared, bombs included, so nothing the player fired
            // survives the death.
            foreach (Shot s in Shots)
                if (s.Active)
                    s.Active = false;

            // Respawn path: the ship goes back to its start spot, and the level's blocks and
            // caterpillar are restored while respawnTimer runs.
            if (Lives > 0)
            {
                respawnTimer = RESPAWN_TIME;
                Position = initialPosition;
                bool damagedBlock = false;

                foreach (Block b in Program.CurrentLevel.Blocks)
                {
                    // A block with health 1 or 2 counts as damaged. Only when at least one is
                    // found is the Respawn cue played, after every block has been refreshed.
                    if (b.Health > 0 && b.Health < 3)
                    {
                        damagedBlock = true;
                    }
                    b.Refresh();
                }

                // Reset brings back pieces that were already dead, so their kills are taken back
                // off EnemiesKilled. For example, 3 dead pieces lower it by 3.
                int deadPieces = 0;
                foreach (CaterpillarPiece p in Program.CurrentLevel.CaterpillarPieces)
                {
                    if (p.Health <= 0)
                    {
                        deadPieces++;
                    }
                    p.Reset();
                }
                Program.CurrentLevel.EnemiesKilled = Program.CurrentLevel.EnemiesKilled - deadPieces;

                // The last six entries of Enemies are held inactive for TOO_SLOW_TIME and put back
                // at their starting positions.
                for (int i = Program.CurrentLevel.Enemies.Count - 6; i < Program.CurrentLevel.Enemies.Count; i++)
                {
                    Program.CurrentLevel.Enemies[i].InactiveTimer = Level.TOO_SLOW_TIME;
                    Program.CurrentLevel.Enemies[i].Position = Program.CurrentLevel.Enemies[i].InitialPosition;
                }

                if (damagedBlock)
                {
                    Program.SoundBank.PlayCue("Respawn");
                }
            }
            else
            {
                // Game over path: switches the level to GameOver, adds this level's shot and kill
                // counts to the running totals, and grades the score.
                Program.SoundBank.PlayCue("GameOver");
                Program.CurrentLevel.CurrentLevelState = Level.LevelState.GameOver;
                Program.CurrentGameOverOption = Game1.GameOverOption.NewGame;
                Program.CurrentLevel.GameOverTimer = Level.GAME_OVER_TIME;

                Program.CurrentLevel.SetRank();
                Program.CurrentLevel.TotalShotsFired += Program.CurrentLevel.ShotsFired;
                Program.CurrentLevel.TotalShotsHit += Program.CurrentLevel.ShotsHit;
                Program.CurrentLevel.TotalEnemiesKilled += Program.CurrentLevel.EnemiesKilled;
                Program.CurrentLevel.TotalEnemiesSpawned += Program.CurrentLevel.EnemiesSpawned;

                // The grade bands use strict greater-than, so a score of exactly 60000 gets c and
                // exactly 20000 gets f.
                if (Score > 80000)
                {
                    Program.CurrentLevel.LevelGrade = "a";
                }
                else if (Score > 60000)
                {
                    Program.CurrentLevel.LevelGrade = "b";
                }
                else if (Score > 40000)
                {
                    Program.CurrentLevel.LevelGrade = "c";
                }
                else if (Score > 20000)
                {
                    Program.CurrentLevel.LevelGrade = "d";
                }
                else
                {
                    Program.CurrentLevel.LevelGrade = "f";
                }

                // In trial mode the score is not recorded, and a message is shown for six seconds
                // instead.
                if (Guide.IsTrialMode)
                {
                    Program.ErrorMessage = Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine + "Saving high scores disabled" + Environment.NewLine + "in Trial Mode";
                    Program.ErrorTimer = 6f;
                }
                else
                {
                    // The entry is named after the gamer signed in on the last used controller
                    // index, or *Guest* if that slot has no signed-in gamer.
                    String name = "*Guest*";
                    SignedInGamer LastSignedInGamer = Gamer.SignedInGamers[Program.LastPlayerIndex];
                    if (LastSignedInGamer != null)
                        name = LastSignedInGamer.Gamertag;

                    HighScore NewScore = new HighScore();
                    NewScore.Levels = Program.CurrentLevel.LevelNumber;
                    NewScore.Name = name;
                    NewScore.Score = Program.CurrentPlayer.Score;
                    // DateTime.Now stamps the entry in local time.
                    NewScore.ScoreDate = DateTime.Now;

                    // The new entry is added to the shared list before the whole list is saved.
                    Program.CurrentHighScores.Add(NewScore);

                    this.SaveHighScore();
                }
            }
        }

        private void SaveHighScore()
        {
            Program.CurrentHighScores.SaveHighScores();
        }

        /// <summary>
        /// Counts down the shot cooldown and the invulnerability by the frame time. Either can end
        /// slightly below zero, which the checks that read them allow for.
        /// </summary>
        private void UpdateTimers()
        {
            if (shotCooldownTimer > 0)
            {
                shotCooldownTimer -= Program.ElapsedTime;
            }
            if (invunerableTimer > 0)
            {
                invunerableTimer -= Program.ElapsedTime;
            }
        }

        /// <summary>
        /// Moves each active shot and resolves its first hit against blocks, then caterpillar
        /// pieces, then enemies. After Hit() is called, the later groups are checked only if the
        /// shot is still Active, and within a group the loop stops at the first target struck.
        /// </summary>
        private void UpdateShots()
        {
            foreach (Shot s in Shots)
            {
                if (s.Active)
                {
                    // Speed is subtracted, so (0, 1000) moves a shot up 1000 px per second, and
                    // the X spread of multi-shot bullets drifts them sideways.
                    s.Position = s.Position - (Program.ElapsedTime * s.Speed);

                    // A shot is retired once its bottom edge passes the top of the screen.
                    if (s.Position.Y + s.Height < 0)
                    {
                        s.Active = false;
                        continue;
                    }
                    else
                    {
                        // Hit box trimmed 6 px on every side. A 14 x 20 shot at (150, 300) tests
                        // (156, 306, 2, 8).
                        Rectangle sr = new Rectangle((int)s.Position.X + 6, (int)s.Position.Y + 6, s.Width - 12, s.Height - 12);
                        foreach (Block b in Program.CurrentLevel.Blocks)
                        {
                            if (b.Health > 0)
                            {
                                // Block box is inset 1 px on the left and right.
                                Rectangle br = new Rectangle((int)b.Position.X + 1, (int)b.Position.Y, b.Width - 2, b.Height);
                                if (sr.Intersects(br))
                                {
                                    // Blocks always lose exactly one health, even from rail shots.
                                    s.Hit();
                                    b.Health--;
                                    if (b.Health > 0)
                                    {
                                        b.Hit(true);
                                        break;
                                    }
                                    else
                                    {
                                        b.Killed(true);
                                        break;
                                    }
                                }
                            }
                        }
                        if (s.Active) //collide with caterpillar
                        {
                            foreach (CaterpillarPiece piece in Program.CurrentLevel.CaterpillarPieces)
                            {
                                if (piece.Health > 0)
                                {
                                    if (sr.Intersects(piece.FullRectangle))
                                    {
                                        s.Hit();
                                        // Rail shots remove 5 health, so a piece with 3 health
                                        // ends at -2 and is killed by a single rail hit.
                                        if (s.CurrentShotType == Shot.ShotType.Rail)
                                        {
                                            piece.Health = piece.Health - 5;
                                        }
                                        else
                                        {
                                            piece.Health--;
                                        }
                                        if (piece.Health > 0)
                                        {
                                            piece.Hit(true);
                                            break;
                                        }
                                        else
                                        {
                                            piece.Killed(true);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (s.Active) //collide with enemies
                        {
                            foreach (Enemy e in Program.CurrentLevel.Enemies)
                            {
                                if (e.Health > 0)
                                {
                                    // Enemies are tested with their full sprite box rather than a
                                    // trimmed one.
                                    if (sr.Intersects(e.FullRectangle))
                                    {
                                        s.Hit();
                                        // An unpaused RollyPolly takes no damage and only plays a
                                        // cue, unless the shot is a rail shot.
                                        if (s.CurrentShotType != Shot.ShotType.Rail && e.CurrentEnemyType == Enemy.EnemyType.RollyPolly && e.PauseTimer <= 0)
                                        {
                                            Program.SoundBank.PlayCue("RollyHit");
                                            break;
                                        }
                                        else
                                        {
                                            // Damage follows the caterpillar rule, 5 for rail and
                                            // 1 otherwise, and the health left decides whether Hit
                                            // or Killed is called.
                                            if (s.CurrentShotType == Shot.ShotType.Rail)
                                            {
                                                e.Health = e.Health - 5;
                                            }
                                            else
                                            {
                                                e.Health--;
                                            }
                                            if (e.Health > 0)
                                            {
                                                e.Hit(true);
                                                break;
                                            }
                                            else
                                            {
                                                e.Killed(true);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires at most one weapon per frame: rail if set, otherwise laser, otherwise the normal
        /// or multi gun. Bombs are handled separately and can fire in the same frame. The fire
        /// buttons are read as held, so holding A or the trigger repeats at the cooldown rate.
        /// </summary>
        private void FireShots()
        {
            // Rail and laser are checked first, so while RailShot or LaserShot is set, the
            // MultiShot flag has no effect.
            if (RailShot)
            {
                if (shotCooldownTimer <= 0)
                {
                    if (ButtonAHeld() || ButtonRightTriggerHeld())
                    {
                        Program.SoundBank.PlayCue("RailShot");
                        if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.Ending)
                        {
                            // Shots fired while the level is ending are not counted in ShotsFired.
                            Program.CurrentLevel.ShotsFired++;
                        }
                        // Takes the first inactive pooled shot. If all 20 are in flight, no shot
                        // appears, but the cue, ShotsFired and the cooldown still apply.
                        foreach (Shot s in Shots)
                        {
                            if (!s.Active)
                            {
                                s.CurrentShotType = Shot.ShotType.Rail;
                                s.Active = true;
                                // The spawn point is the ship's centre minus SHOT_X_OFFSET, and
                                // SHOT_X_OFFSET above its top. A 32 px ship at (144, 448) spawns
                                // shots at (154, 442).
                                s.Position = new Vector2(Position.X + (Width / 2) - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                                s.Speed = new Vector2(0, SHOT_SPEED);
                                break;
                            }
                        }
                        shotCooldownTimer = RAIL_COOL_DOWN_TIME;
                        // Rail costs 2 per shot. With 3 ammo, the first shot leaves 1 and the
                        // second leaves -1, which turns the weapon off.
                        SpecialShotCount -= 2;
                        if (SpecialShotCount < 0)
                        {
                            LaserShot = false;
                            MultiShot = false;
                            RailShot = false;
                            Program.SoundBank.PlayCue("WeaponOut");
                        }
                    }
                }
            }
            else if (LaserShot)
            {
                if (shotCooldownTimer <= 0)
                {
                    if (ButtonAHeld() || ButtonRightTriggerHeld())
                    {
                        Program.SoundBank.PlayCue("PlayerLaser");
                        if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.Ending)
                        {
                            Program.CurrentLevel.ShotsFired++;
                        }
                        foreach (Shot s in Shots)
                        {
                            if (!s.Active)
                            {
                                s.CurrentShotType = Shot.ShotType.Laser;
                                s.Active = true;
                                s.Position = new Vector2(Position.X + (Width / 2) - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                                s.Speed = new Vector2(0, SHOT_SPEED);
                                break;
                            }
                        }
                        shotCooldownTimer = LASER_COOL_DOWN_TIME;
                        // Laser costs 1 per shot, so n ammo gives n + 1 shots before the weapon
                        // runs out.
                        SpecialShotCount--;
                        if (SpecialShotCount < 0)
                        {
                            LaserShot = false;
                            MultiShot = false;
                            RailShot = false;
                            Program.SoundBank.PlayCue("WeaponOut");
                        }
                    }
                }
            }
            else if (shotCooldownTimer <= 0)
            {
                if (ButtonAHeld() || ButtonRightTriggerHeld())
                {
                    Program.SoundBank.PlayCue("PlayerShot");
                    if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.Ending)
                    {
                        Program.CurrentLevel.ShotsFired++;
                    }
                    foreach (Shot s in Shots)
                    {
                        if (!s.Active)
                        {
                            s.CurrentShotType = Shot.ShotType.Normal;
                            s.Active = true;
                            s.Position = new Vector2(Position.X + (Width / 2) - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                            s.Speed = new Vector2(0, SHOT_SPEED);

                            // Multi-shot adds two side bullets in the next free slots, counts them
                            // as two more shots fired, and costs 1 ammo per volley rather than per
                            // bullet.
                            if (MultiShot)
                            {
                                if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.Ending)
                                {
                                    Program.CurrentLevel.ShotsFired += 2;
                                }
                                foreach (Shot s2 in Shots)
                                {
                                    if (!s2.Active)
                                    {
                                        s2.CurrentShotType = Shot.ShotType.Normal;
                                        s2.Active = true;
                                        s2.Position = new Vector2(Position.X + (Width / 2) - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                                        // s2 drifts left and s3 drifts right at 50 px per second
                                        // while both rise at 1000.
                                        s2.Speed = new Vector2(SHOT_SPREAD_SPEED, SHOT_SPEED);
                                        break;
                                    }
                                }
                                foreach (Shot s3 in Shots)
                                {
                                    if (!s3.Active)
                                    {
                                        s3.CurrentShotType = Shot.ShotType.Normal;
                                        s3.Active = true;
                                        s3.Position = new Vector2(Position.X + (Width / 2) - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                                        s3.Speed = new Vector2(-SHOT_SPREAD_SPEED, SHOT_SPEED);
                                        break;
                                    }
                                }
                                SpecialShotCount--;
                                if (SpecialShotCount < 0)
                                {
                                    LaserShot = false;
                                    MultiShot = false;
                                    RailShot = false;
                                    Program.SoundBank.PlayCue("WeaponOut");
                                }
                            }

                            // Leaves the pool loop once the main shot is placed, so each cooldown
                            // interval yields one volley.
                            break;
                        }
                    }
                    // The cooldown restarts even when no free shot was found.
                    shotCooldownTimer = SHOT_COOL_DOWN_TIME;
                }
            }
            // Bombs fire only on the press of B, independent of the shot cooldown; with none left,
            // only the empty cue plays.
            if (ButtonBPressed())
            {
                if (Bombs > 0)
                {
                    Program.SoundBank.PlayCue("BombFire");
                    if (Program.CurrentLevel.CurrentLevelState != Level.LevelState.Ending)
                    {
                        Program.CurrentLevel.ShotsFired++;
                    }
                    Bombs--;
                    foreach (Shot s in Shots)
                    {
                        if (!s.Active)
                        {
                            s.CurrentShotType = Shot.ShotType.Bomb;
                            s.Active = true;
                            // A bomb starts 4 px further left than a normal shot.
                            s.Position = new Vector2(Position.X + (Width / 2) - 4 - SHOT_X_OFFSET, Position.Y - SHOT_X_OFFSET);
                            s.Speed = new Vector2(0, BOMB_SPEED);
                            break;
                        }
                    }

                }
                else
                {
                    Program.SoundBank.PlayCue("BombEmpty");
                }
            }


        }

        /// <summary>
        /// Moves the ship by input strength times speed times frame time, then clamps it to the
        /// screen width and to the bottom band. Right beats left and up beats down when both are
        /// held.
        /// </summary>
        private void UpdateMovement()
        {
            float right = ButtonRightHeld();
            float left = ButtonLeftHeld();
            float up = ButtonUpHeld();
            float down = ButtonDownHeld();

            moveRight = false;
            moveLeft = false;
            if (right > 0)
            {
                moveRight = true;
                // For example, speed 350, a stick tilt of 0.5 and a 1/60 s frame move the ship
                // about 2.9 px.
                Position.X = Position.X + (right * Program.ElapsedTime * movementSpeed);
            }
            else if (left > 0)
            {
                moveLeft = true;
                Position.X = Position.X - (left * Program.ElapsedTime * movementSpeed);
            }

            if (up > 0)
            {
                Position.Y = Position.Y - (up * Program.ElapsedTime * movementSpeed);
            }
            else if (down > 0)
            {
                Position.Y = Position.Y + (down * Program.ElapsedTime * movementSpeed);
            }

            // Clamping clears the tilt flag on that side, so a ship pressed against a wall is
            // drawn level.
            if (Position.X < 0)
            {
                moveLeft = false;
                Position.X = 0;
            }
            else if (Position.X > Program.MaxXPosition - Width)
            {
                moveRight = false;
                Position.X = Program.MaxXPosition - Width;
            }
            // The vertical range runs from PLAY_AREA_HEIGHT above MaxYPosition down to where the
            // ship's bottom edge hangs 16 px past MaxYPosition. A 32 px tall ship stops at
            // MaxYPosition - 16.
            if (Position.Y < Program.MaxYPosition - PLAY_AREA_HEIGHT)
            {
                Position.Y = Program.MaxYPosition - PLAY_AREA_HEIGHT;
            }
            else if (Position.Y > Program.MaxYPosition - Height + 16)
            {
                Position.Y = Program.MaxYPosition - Height + 16;
            }
        }

        /// <summary>
        /// Adds 100 px/s once; for example, 350 becomes 450. Further calls do nothing until Killed,
        /// Reset or StartGame restores the base speed.
        /// </summary>
        public void SetFastSpeed()
        {
            if (movementSpeed == initialMovementSpeed)
            {
                movementSpeed = movementSpeed + 100;
            }
        }

        /// <summary>
        /// True while a boost from SetFastSpeed is active.
        /// </summary>
        public Boolean IsFastSpeed()
        {
            if (movementSpeed > initialMovementSpeed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only on the frame B goes down, on the gamepad or on the keyboard B key, so holding
        /// it fires a single bomb.
        /// </summary>
        private Boolean ButtonBPressed()
        {
            if (Program.CurrentGamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (Program.PreviousGamePadState.Buttons.B != ButtonState.Pressed)
                {
                    return true;
                }
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.B) && Program.PreviousKeyboardState.IsKeyUp(Keys.B))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns left strength from 0 to 1, with later checks overwriting earlier ones. The D-pad
        /// gives 1, a stick tilted past the dead zone replaces that with its tilt, and the Left or
        /// A key replaces either with 1. For example, stick X -0.4 alone returns 0.4.
        /// </summary>
        private float ButtonLeftHeld()
        {
            float r = 0;
            if (Program.CurrentGamePadState.DPad.Left == ButtonState.Pressed)
            {
                r = 1;
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.X < -DEAD_ZONE)
            {
                r = Program.CurrentGamePadState.ThumbSticks.Left.X * -1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Left))
            {
                r = 1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.A))
            {
                r = 1;
            }
            return r;
        }

        /// <summary>
        /// Same scheme for right: D-pad, then positive stick X, then the Right or D key.
        /// </summary>
        private float ButtonRightHeld()
        {
            float r = 0;
            if (Program.CurrentGamePadState.DPad.Right == ButtonState.Pressed)
            {
                r = 1;
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.X > DEAD_ZONE)
            {
                r = Program.CurrentGamePadState.ThumbSticks.Left.X;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Right))
            {
                r = 1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.D))
            {
                r = 1;
            }
            return r;
        }

        /// <summary>
        /// Same scheme for down: D-pad, then negative stick Y with its sign flipped, then the Down
        /// or S key.
        /// </summary>
        private float ButtonDownHeld()
        {
            float r = 0;
            if (Program.CurrentGamePadState.DPad.Down == ButtonState.Pressed)
            {
                r = 1;
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y < -DEAD_ZONE)
            {
                r = Program.CurrentGamePadState.ThumbSticks.Left.Y * -1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Down))
            {
                r = 1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.S))
            {
                r = 1;
            }
            return r;
        }

        /// <summary>
        /// Same scheme for up: D-pad, then positive stick Y, then the Up or W key.
        /// </summary>
        private float ButtonUpHeld()
        {
            float r = 0;
            if (Program.CurrentGamePadState.DPad.Up == ButtonState.Pressed)
            {
                r = 1;
            }
            if (Program.CurrentGamePadState.ThumbSticks.Left.Y > DEAD_ZONE)
            {
                r = Program.CurrentGamePadState.ThumbSticks.Left.Y;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Up))
            {
                r = 1;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.W))
            {
                r = 1;
            }
            return r;
        }

        /// <summary>
        /// Read as held rather than on press, so automatic fire is paced only by the cooldown.
        /// </summary>
        private Boolean ButtonAHeld()
        {
            if (Program.CurrentGamePadState.Buttons.A == ButtonState.Pressed)
            {
                return true;
            }
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The right trigger counts as held once it is pulled past a quarter of its travel.
        /// </summary>
        private Boolean ButtonRightTriggerHeld()
        {
            if (Program.CurrentGamePadState.Triggers.Right > 0.25f)
            {
                return true;
            }
            return false;
        }

    }
}
