/*
 * Builds, runs and draws one level of the game at a time. StartLevel must run first: it folds the
 * finished level's counters into game totals, picks a block texture band, adds the level's
 * enemies, turns shape cells and random picks into Blocks, and stacks caterpillar chains above the
 * top edge. Update advances a Starting, Normal, Ending, GameOver state machine; when no piece has
 * health left it grades the level with SetGrade, explodes what remains and later calls StartLevel
 * for the next number. Draw and DrawUI read the same lists and timers, and shared services live on
 * Program.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace BadCaterpillar
{
    /// <summary>
    /// Contains all the state and functionally for a level.
    /// </summary>
    public class Level
    {
        #region Constants

        /// <summary>
        /// The number of seconds the level complete screen lasts before the next level starts.
        /// </summary>
        private const float LEVEL_END_TIME = 5;

        /// <summary>
        /// The amount of time the transition between levels takes.
        /// </summary>
        private const float LEVEL_START_TIME = 1;

        /// <summary>
        /// The distance the caterpillar travels between movements.
        /// </summary>
        private const float MOVE_DISTANCE = 4;

        /// <summary>
        /// The amount of time for each leg frame.
        /// </summary>
        private const float LEG_TIME = 0.05f;

        /// <summary>
        /// The amount of time for each level background frame.
        /// </summary>
        private const float LEVEL_BACKGROUND_TIME = .15f;


        /// <summary>
        /// The amount of time that can pass in the level before it is too long and it
        /// gets too hard. :D
        /// </summary>
        public const float TOO_SLOW_TIME = 30;

        /// <summary>
        /// The amount of time between the "Game OVer" screen and going back to the title
        /// screen.
        /// </summary>
        public const float GAME_OVER_TIME = 2;

        /// <summary>
        /// The amount of time between bomb background and black.
        /// </summary>
        public const float BOMB_BACKGROUND_FADE_SPEED = 1.5f;

        /// <summary>
        /// The amount of time between level background and black.
        /// </summary>
        public const float LEVEL_BACKGROUND_FADE_SPEED = 1.5f;

        #endregion

        #region Fields

        #region Texture2D

        // Block Textures
        private Texture2D block1;
        /// <summary>
        /// Together with block1 above, block2 and block3 are never loaded from content; StartLevel
        /// points all three at one of the six loaded sets. Draw then uses block1 for a block above
        /// health 2, block2 at health 2 and block3 at health 1, so a block's look steps down as it
        /// is damaged.
        /// </summary>
        private Texture2D block2;
        private Texture2D block3;
        /// <summary>
        /// The six loaded sets, blockN_1 to blockN_3, belong to level bands of five. StartLevel
        /// reduces LevelNumber modulo 30 and takes set 1 for 0 to 4, set 2 for 5 to 9, and so on up
        /// to set 6 for 25 to 29, so the looks repeat every thirty levels.
        /// </summary>
        private Texture2D block1_1;
        private Texture2D block1_2;
        private Texture2D block1_3;
        private Texture2D block2_1;
        private Texture2D block2_2;
        private Texture2D block2_3;
        private Texture2D block3_1;
        private Texture2D block3_2;
        private Texture2D block3_3;
        private Texture2D block4_1;
        private Texture2D block4_2;
        private Texture2D block4_3;
        private Texture2D block5_1;
        private Texture2D block5_2;
        private Texture2D block5_3;
        private Texture2D block6_1;
        private Texture2D block6_2;
        private Texture2D block6_3;
        /// <summary>
        /// Overlay drawn on top of a living block while its RefreshTimer is positive, with that
        /// timer as the alpha, so it fades as Update drains the timer.
        /// </summary>
        private Texture2D blockRefresh;

        // Caterpillar textures
        private Texture2D caterpillarBodyLeft;
        /// <summary>
        /// Draw picks one body texture per living piece in this priority: hit, carrying an item,
        /// vertical (down or up), moving left, otherwise moving right.
        /// </summary>
        private Texture2D caterpillarBodyRight;
        private Texture2D caterpillarBodyUp;
        private Texture2D caterpillarBodyDown;
        private Texture2D caterpillarBodyHit;
        private Texture2D caterpillarBodyWithItem;
        /// <summary>
        /// Three leg frames per axis drive a four-step cycle in Draw: frames 1, 2, 3, then 2 again,
        /// so the legs swing back and forth instead of jumping from 3 to 1.
        /// </summary>
        private Texture2D caterpillarLegsH1;
        private Texture2D caterpillarLegsH2;
        private Texture2D caterpillarLegsH3;
        private Texture2D caterpillarLegsV1;
        private Texture2D caterpillarLegsV2;
        private Texture2D caterpillarLegsV3;

        // Player icon textures.
        private Texture2D playerLife;
        /// <summary>
        /// DrawUI repeats these icons once per remaining bomb from x = 200 and once per life from x
        /// = 270, each step 16 pixels to the right.
        /// </summary>
        private Texture2D playerBombs;

        // Title text
        private Texture2D levelTextBackground;

        // Game over texture
        private Texture2D gameOver;

        // Score UI textures
        private Texture2D scoreBackground;
        private Texture2D orange;
        /// <summary>
        /// Weapon bar fills: DrawUI uses blue for the laser shot, green for the multi shot and
        /// yellow for the rail shot, in that order of priority.
        /// </summary>
        private Texture2D blue;
        private Texture2D green;
        private Texture2D yellow;

        // Backgrounds
        private Texture2D levelBackground1;
        /// <summary>
        /// The three level backgrounds are animation frames that Update cycles every
        /// LEVEL_BACKGROUND_TIME seconds.
        /// </summary>
        private Texture2D levelBackground2;
        private Texture2D levelBackground3;
        /// <summary>
        /// Flash overlays drawn over the background with BombBackgroundTimer or
        /// LevelEndBackgroundTimer as alpha.
        /// </summary>
        private Texture2D levelBackgroundBomb;
        private Texture2D levelBackgroundEnd;

        // Level Complete textures
        private Texture2D levelComplete;
        /// <summary>
        /// DrawLevelComplete and DrawGameOverMenu choose one grade image by the lowercase letter in
        /// LevelGrade.
        /// </summary>
        private Texture2D gradeA;
        private Texture2D gradeB;
        private Texture2D gradeC;
        private Texture2D gradeD;
        private Texture2D gradeF;

        #endregion

        #region Timer variables

        /// <summary>
        /// The amount of time that is left on the level complete screen before the next
        /// level starts.
        /// </summary>
        private float levelEndTimer;
        /// <summary>
        /// The amount of time that is left for the level start transition to take place.
        /// </summary>
        private float levelStartTimer;

        /// <summary>
        /// The amount of time that is left to when the leg needs to switch to the next
        /// frame.
        /// </summary>
        private float legTimer;

        #endregion

        #region Other variables

        /// <summary>
        /// The text to be displayed for the level start transition.
        /// </summary>
        private string levelText;

        /// <summary>
        /// Stores what current leg image is being shown index wise.
        /// </summary>
        private int legFrame;

        /// <summary>
        /// This stores a constant point where the score ui is drawn.
        /// </summary>
        private Vector2 scorePosition;

        /// <summary>
        /// The score grade used for game stats. 
        /// </summary>
        public string LevelGrade;

        /// <summary>
        /// The amount of bonus score the player has received for playing the
        /// Level well.
        /// </summary>
        private int levelBonusScore;

        /// <summary>
        /// The rank of the player based on how many points they get.
        /// </summary>
        private string rank;

        /// <summary>
        /// What background frame the level is currently on.
        /// </summary>
        private int currentLevelBackground;

        /// <summary>
        /// Determine how much time is left between background frames.
        /// </summary>
        private float levelBackgroundTimer;

        #endregion

        #region List Fields

        /// <summary>
        /// Contains all the blocks that are on the map. Mostly used for collission and drawing.
        /// </summary>
        public List<Block> Blocks;

        /// <summary>
        /// Contains all the health and position data for all of the caterpillar pieces.
        /// </summary>
        public List<CaterpillarPiece> CaterpillarPieces;

        /// <summary>
        /// Contains all items that are possibly avaliable on the game. An item is an element that continually
        /// moves and cna be colleceted by the player.
        /// </summary>
        public List<Item> Items;

        /// <summary>
        /// Contains all of the enemy data in the map.
        /// </summary>
        public List<Enemy> Enemies;

        #endregion

        #region Field Accessors

        /// <summary>
        /// Counts all the levels that has been beaned. Mostly used for the game over
        /// stats for the player. Also used for generating inforamtion.
        /// </summary>
        public int LevelNumber;

        /// <summary>
        /// Drives both Update's switch and Draw's fades. StartLevel sets Starting, Update moves
        /// Starting to Normal once levelStartTimer runs out, and Normal to Ending on the first
        /// frame no caterpillar piece has health. This class reads GameOver in Update and the draw
        /// methods but never assigns it itself.
        /// </summary>
        public LevelState CurrentLevelState;

        #region Score Variables

        /// <summary>
        /// Contains the amount of shots the player has fired in a single level. Mostly used for when the player
        /// game overs.
        /// </summary>
        public int ShotsFired;


        /// <summary>
        /// Contains the amount of shots that did damage to an enemy on the level.
        /// </summary>
        public int ShotsHit;

        /// <summary>
        /// Contains the amount of enemies the player has destroyed during the level.
        /// </summary>
        public int EnemiesKilled;

        /// <summary>
        /// Mainly used for the overall game over.
        /// </summary>
        public int TotalShotsFired;

        /// <summary>
        /// Mainly used for the overall game over
        /// </summary>
        public int TotalShotsHit;

        /// <summary>
        /// Mainly used for the overall game over
        /// </summary>
        public int TotalEnemiesKilled;

        /// <summary>
        /// Mainly used for the overall game over.
        /// </summary>
        public int TotalEnemiesSpawned;

        /// <summary>
        /// Contains the amount of times the player had been destroyed by enemies.
        /// </summary>
        public int Deaths;

        /// <summary>
        /// Contains the amount that enemies that spawned on the level.
        /// </summary>
        public int EnemiesSpawned;

        #endregion

        #region Timers

        /// <summary>
        /// The amount of time left on the game over screen. After this ends, it
        /// goes back to the main title screen.
        /// </summary>
        public float GameOverTimer;

        /// <summary>
        /// Controls the white effect when a bomb is used.
        /// </summary>
        public float BombBackgroundTimer;

        /// <summary>
        /// Contains the current white effect when the level bar is destroyed.
        /// </summary>
        public float LevelEndBackgroundTimer;

        /// <summary>
        /// Contains the amount of time the player has spent on the level.
        /// </summary>
        public float Time;

        #region Block explosion particles

        /// <summary>
        /// The particle to pop when the block has 2 health left. This is set by the
        /// current level.
        /// </summary>
        public Particle.ParticleType BlockHealth2;

        /// <summary>
        /// The particle to pop when the block has 1 health left. This is set by the
        /// current level.
        /// </summary>
        public Particle.ParticleType BlockHealth1;

        /// <summary>
        /// The particle to pop when the block has 0 health left. This is set by the
        /// current level.
        /// </summary>
        public Particle.ParticleType BlockHealth0;

        #endregion

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// The constructer will load all the textures that will be used for the entire avaliable game
        /// and save them for later uses.
        /// </summary>
        /// <param name="content"></param>
        public Level(ContentManager content)
        {
            // Lists start empty. StartLevel later replaces Blocks, CaterpillarPieces and Enemies
            // with new lists each level but does not rebuild Items, so the item pool created below
            // lasts across levels.
            Blocks = new List<Block>();
            CaterpillarPieces = new List<CaterpillarPiece>();
            Items = new List<Item>();
            Enemies = new List<Enemy>();

            // Left at 0, a call to StartLevel would take the random default design and would add
            // the per-level counters to the totals rather than clear them, since only level 1
            // clears them.
            LevelNumber = 0;

            // Fixed pixel position where DrawUI writes the player's score over the score
            // background.
            scorePosition = new Vector2(6, 5);
            // The background timer starts full, so the first frame change comes after 0.15
            // seconds; until then currentLevelBackground is still 0, which Draw treats as frame 3.
            levelBackgroundTimer = LEVEL_BACKGROUND_TIME;

            // The game totals start at zero here and are zeroed again whenever StartLevel runs
            // with LevelNumber 1.
            TotalShotsFired = 0;
            TotalShotsHit = 0;
            TotalEnemiesKilled = 0;
            TotalEnemiesSpawned = 0;

            #region Load Textures

            // Block
            block1_1 = content.Load<Texture2D>(@"Units\Block1");
            // All textures are loaded once here. ContentManager keeps loaded assets by name, and
            // StartLevel only swaps which loaded block set the block1 to block3 fields point at.
            block1_2 = content.Load<Texture2D>(@"Units\Block2");
            block1_3 = content.Load<Texture2D>(@"Units\Block3");
            block2_1 = content.Load<Texture2D>(@"Units\Block2_1");
            block2_2 = content.Load<Texture2D>(@"Units\Block2_2");
            block2_3 = content.Load<Texture2D>(@"Units\Block2_3");
            block3_1 = content.Load<Texture2D>(@"Units\Block3_1");
            block3_2 = content.Load<Texture2D>(@"Units\Block3_2");
            block3_3 = content.Load<Texture2D>(@"Units\Block3_3");
            block4_1 = content.Load<Texture2D>(@"Units\Block4_1");
            block4_2 = content.Load<Texture2D>(@"Units\Block4_2");
            block4_3 = content.Load<Texture2D>(@"Units\Block4_3");

            block5_1 = content.Load<Texture2D>(@"Units\Block5_1");
            block5_2 = content.Load<Texture2D>(@"Units\Block5_2");
            block5_3 = content.Load<Texture2D>(@"Units\Block5_3");
            block6_1 = content.Load<Texture2D>(@"Units\Block6_1");
            block6_2 = content.Load<Texture2D>(@"Units\Block6_2");
            block6_3 = content.Load<Texture2D>(@"Units\Block6_3");
            blockRefresh = content.Load<Texture2D>(@"Units\BlockRefresh");

            // Caterpillar
            caterpillarBodyRight = content.Load<Texture2D>(@"Units\CaterpillarBodyRight");
            caterpillarBodyLeft = content.Load<Texture2D>(@"Units\CaterpillarBodyLeft");
            caterpillarBodyUp = content.Load<Texture2D>(@"Units\CaterpillarBodyUp");
            caterpillarBodyDown = content.Load<Texture2D>(@"Units\CaterpillarBodyDown");
            caterpillarBodyHit = content.Load<Texture2D>(@"Units\CaterpillarBodyHit");
            caterpillarBodyWithItem = content.Load<Texture2D>(@"Units\CaterpillarBodyWithItem");
            caterpillarLegsH1 = content.Load<Texture2D>(@"Units\CaterpillarLegsH1");
            caterpillarLegsH2 = content.Load<Texture2D>(@"Units\CaterpillarLegsH2");
            caterpillarLegsH3 = content.Load<Texture2D>(@"Units\CaterpillarLegsH3");
            caterpillarLegsV1 = content.Load<Texture2D>(@"Units\CaterpillarLegsV1");
            caterpillarLegsV2 = content.Load<Texture2D>(@"Units\CaterpillarLegsV2");
            caterpillarLegsV3 = content.Load<Texture2D>(@"Units\CaterpillarLegsV3");

            // Life
            playerLife = content.Load<Texture2D>(@"UI\PlayerLife");

            // Bomb
            playerBombs = content.Load<Texture2D>(@"UI\PlayerBomb");

            // Text background
            levelTextBackground = content.Load<Texture2D>(@"UI\LevelTextBackground");

            // Backgrounds
            levelBackground1 = content.Load<Texture2D>(@"UI\LevelBackground1");
            levelBackground2 = content.Load<Texture2D>(@"UI\LevelBackground2");
            levelBackground3 = content.Load<Texture2D>(@"UI\LevelBackground3");
            levelBackgroundBomb = content.Load<Texture2D>(@"UI\LevelBackgroundBomb");
            levelBackgroundEnd = content.Load<Texture2D>(@"UI\LevelBackgroundEnd");

            // Level complete
            levelComplete = content.Load<Texture2D>(@"UI\LevelComplete");

            // Game over
            gameOver = content.Load<Texture2D>(@"UI\GameOver");

            // Grades
            gradeA = content.Load<Texture2D>(@"UI\GradeA");
            gradeB = content.Load<Texture2D>(@"UI\GradeB");
            gradeC = content.Load<Texture2D>(@"UI\GradeC");
            gradeD = content.Load<Texture2D>(@"UI\GradeD");
            gradeF = content.Load<Texture2D>(@"UI\GradeF");

            // Score display graphics.
            scoreBackground = content.Load<Texture2D>(@"UI\ScoreBackground");
            orange = content.Load<Texture2D>(@"Particles\Orange");
            blue = content.Load<Texture2D>(@"UI\WeaponBarBlue");
            green = content.Load<Texture2D>(@"UI\WeaponBarGreen");
            yellow = content.Load<Texture2D>(@"UI\WeaponBarYellow");

            #endregion

            #region Create Level Time variables

            // Ten inactive Bomb items form a fixed pool in Items. Nothing in this class activates
            // them; Update and Draw call every item in the pool each frame whatever its Active
            // flag.
            for (int i = 0; i < 10; i++)
            {
                Item item = new Item(Item.ItemType.Bomb);
                item.Active = false;

                Items.Add(item);
            }

            // Not sure if this a good idea :D
            foreach (Particle particle in Program.CurrentParticleManager.ListOfParticles)
            {
                // Every particle in the shared particle manager is switched off, so effects still
                // active from earlier play do not appear over the new level.
                if (particle.Active)
                {
                    particle.Active = false;
                }
            }

            #endregion
        }

        #region Public Methods

        /// <summary>
        /// Being the level and set all the default variables.
        /// </summary>
        public void StartLevel(ContentManager content)
        {
            // Trial mode upsell - ignore this stuff
            if (Guide.IsTrialMode)
            {
                // In trial mode a level number above 9 ends play here: the game-over cue plays,
                // the game mode becomes Upsell, and the method returns before any counter, list,
                // timer or state is touched. Level 10 is the first one stopped this way; levels 1
                // to 9 run normally.
                if (LevelNumber > 9)
                {
                    Program.SoundBank.PlayCue("GameOver");
                    Program.CurrentGameMode = Game1.GameMode.Upsell;
                    return;
                }
            }

            #region Alter stats levels

            // Level 1 marks a new game, so the running totals are cleared and the counters of
            // whatever level came before are dropped. For any other number the previous level's
            // per-level counters are added to the totals; this must come before ShotsFired and the
            // other per-level counters are reset further down, or their values would be lost.
            if (LevelNumber == 1)
            {
                TotalShotsFired = 0;
                TotalShotsHit = 0;
                TotalEnemiesKilled = 0;
                TotalEnemiesSpawned = 0;
            }
            else
            {
                TotalShotsFired += ShotsFired;
                TotalShotsHit += ShotsHit;
                TotalEnemiesKilled += EnemiesKilled;
                TotalEnemiesSpawned += EnemiesSpawned;
            }

            #endregion

            #region Set Level Display Data

            // display is LevelNumber reduced modulo 30 by repeated subtraction. Example: level 37
            // gives 7, which selects the second band; level 30 gives 0 and the first band. A
            // negative number never enters the loop and falls to the first band.
            int display = LevelNumber;

            while (display >= 30)
            {
                display -= 30;
            }

            // Each band of five display values picks the three block textures and the particle
            // types used as a block's health drops to 2, 1 and 0. Bands 5 and 6 reuse a color for
            // two health levels.
            if (display < 5)
            {
                block1 = block1_1;
                block2 = block1_2;
                block3 = block1_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodeGreen;
                BlockHealth1 = Particle.ParticleType.BlockExplodeYellow;
                BlockHealth0 = Particle.ParticleType.BlockExplodeGray;
            }
            else if (display < 10)
            {
                block1 = block2_1;
                block2 = block2_2;
                block3 = block2_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodePurple;
                BlockHealth1 = Particle.ParticleType.BlockExplodeBlue;
                BlockHealth0 = Particle.ParticleType.BlockExplodeGray;
            }
            else if (display < 15)
            {
                block1 = block3_1;
                block2 = block3_2;
                block3 = block3_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodeRed;
                BlockHealth1 = Particle.ParticleType.BlockExplodeOrange;
                BlockHealth0 = Particle.ParticleType.BlockExplodeYellow;
            }
            else if (display < 20)
            {
                block1 = block4_1;
                block2 = block4_2;
                block3 = block4_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodeBrown;
                BlockHealth1 = Particle.ParticleType.BlockExplodeLightBrown;
                BlockHealth0 = Particle.ParticleType.BlockExplodeGray;
            }
            else if (display < 25)
            {
                block1 = block5_1;
                block2 = block5_2;
                block3 = block5_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodeRed;
                BlockHealth1 = Particle.ParticleType.BlockExplodeRed;
                BlockHealth0 = Particle.ParticleType.BlockExplodePink;
            }
            else
            {
                block1 = block6_1;
                block2 = block6_2;
                block3 = block6_3;
                BlockHealth2 = Particle.ParticleType.BlockExplodeOrange;
                BlockHealth1 = Particle.ParticleType.BlockExplodeGray;
                BlockHealth0 = Particle.ParticleType.BlockExplodeOrange;
            }

            #endregion

            // levelText uses the raw LevelNumber, not the reduced band value, so level 37 shows as
            // LEVEL 37 even though it looks like level 7.
            Program.SoundBank.PlayCue("WarpIn");

            levelText = string.Format("LEVEL {0}", LevelNumber);

            // Starting with levelStartTimer at 1 drives the one-second intro: Draw fades blocks in
            // with one minus the timer and fades the title and its backdrop out with the timer
            // itself, so both reach their end at the same moment.
            CurrentLevelState = LevelState.Starting;
            levelStartTimer = LEVEL_START_TIME;
            // New lists drop the previous level's blocks, chains and enemies outright; no cleanup
            // is run on them here.
            Blocks = new List<Block>();
            CaterpillarPieces = new List<CaterpillarPiece>();
            Enemies = new List<Enemy>();

            // Leg animation restarts at frame 0 and any leftover freeze is cleared, so
            // caterpillars can move as soon as the state turns Normal.
            legTimer = LEG_TIME;
            legFrame = 0;
            Program.FreezeTimer = 0;

            // Per-level counters are cleared only now, after the earlier step has added them to
            // the totals.
            ShotsFired = 0;
            ShotsHit = 0;
            EnemiesKilled = 0;
            Deaths = 0;
            Time = 0;
            EnemiesSpawned = 0;

            // A new parameterless Random, seeded from the system clock, replaces the shared one
            // for each level. Every later draw in this method, in AddRandomShape and in block and
            // chain placement comes from it, and Enemy.GetRandomYPosition and
            // GetRandomTopXPosition are called in between.
            Program.Random = new Random();

            // Each design below sets maxBlocks (the total block target, manual cells included),
            // pieceLength (pieces per chain) and caterpillarCount (number of chains). A case that
            // leaves caterpillarCount alone keeps one chain. defaultPositions holds grid cells,
            // not pixels.
            int maxBlocks = 0;
            int pieceLength = 0;
            int caterpillarCount = 1;

            List<Vector2> defaultPositions = new List<Vector2>();

            #region Manual Blocks, Caterpillar and Enemy Design

            // Levels 1 to 30 are designed by hand. Each adds enemies with a start position and an
            // InactiveTimer, then fills defaultPositions with fixed cells or through
            // AddRandomShape. Enemies at x = -64 or MaxXPosition + 64 start outside the left or
            // right edge, and bees start at y = -64 above the top.
            switch (LevelNumber)
            {
                // Level 1: one chain of 8 pieces and a single spider at InactiveTimer 6. The
                // random shape's cells count toward the 40-block target; if the shape already has
                // 40 or more cells, no random blocks are added.
                case 1:
                    maxBlocks = 40;
                    pieceLength = 8;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 2 has a chain of 12 and a spider plus a scorpion. Its 28 fixed cells leave
                // 22 random blocks to reach 50.
                case 2:
                    maxBlocks = 50;
                    pieceLength = 12;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 3f,
                    });

                    // Cells are column, row pairs on a 16-pixel grid: (2, 5) becomes a block at
                    // pixel (32, 80) when the manual blocks are built after the switch.
                    defaultPositions.Add(new Vector2(2, 5));
                    defaultPositions.Add(new Vector2(3, 5));
                    defaultPositions.Add(new Vector2(7, 5));
                    defaultPositions.Add(new Vector2(11, 5));
                    defaultPositions.Add(new Vector2(12, 5));
                    defaultPositions.Add(new Vector2(13, 5));
                    defaultPositions.Add(new Vector2(14, 5));
                    defaultPositions.Add(new Vector2(15, 5));
                    defaultPositions.Add(new Vector2(1, 6));
                    defaultPositions.Add(new Vector2(6, 6));
                    defaultPositions.Add(new Vector2(8, 6));
                    defaultPositions.Add(new Vector2(13, 6));
                    defaultPositions.Add(new Vector2(1, 7));
                    defaultPositions.Add(new Vector2(5, 7));
                    defaultPositions.Add(new Vector2(6, 7));
                    defaultPositions.Add(new Vector2(7, 7));
                    defaultPositions.Add(new Vector2(8, 7));
                    defaultPositions.Add(new Vector2(9, 7));
                    defaultPositions.Add(new Vector2(13, 7));
                    defaultPositions.Add(new Vector2(1, 8));
                    defaultPositions.Add(new Vector2(5, 8));
                    defaultPositions.Add(new Vector2(9, 8));
                    defaultPositions.Add(new Vector2(13, 8));
                    defaultPositions.Add(new Vector2(2, 9));
                    defaultPositions.Add(new Vector2(3, 9));
                    defaultPositions.Add(new Vector2(5, 9));
                    defaultPositions.Add(new Vector2(9, 9));
                    defaultPositions.Add(new Vector2(13, 9));
                    break;

                // Level 3 has two chains of 4 pieces, so EnemiesSpawned becomes 8; the second
                // chain gets its own column and a random lift above the screen.
                case 3:
                    maxBlocks = 40;
                    pieceLength = 4;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 128), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 2f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 4 sends spiders in from both sides, the right-hand one two seconds earlier
                // than the left by their InactiveTimer values.
                case 4:
                    maxBlocks = 40;
                    pieceLength = 8;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 7f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 5 has a single 18-piece chain with 35 blocks. Its eight fixed cells form
                // one column at x = 13, rows 4 to 11, i.e. pixel x 208 and y 64 to 176, leaving 27
                // random blocks.
                case 5:
                    maxBlocks = 35;
                    pieceLength = 18;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 2f,
                    });

                    defaultPositions.Add(new Vector2(13, 4));
                    defaultPositions.Add(new Vector2(13, 5));
                    defaultPositions.Add(new Vector2(13, 6));
                    defaultPositions.Add(new Vector2(13, 7));
                    defaultPositions.Add(new Vector2(13, 8));
                    defaultPositions.Add(new Vector2(13, 9));
                    defaultPositions.Add(new Vector2(13, 10));
                    defaultPositions.Add(new Vector2(13, 11));
                    break;

                // Rolly pollies get their row from GetRandomYPosition(true) while scorpions pass
                // false; Enemy decides what the flag selects.
                case 6:
                    maxBlocks = 60;
                    pieceLength = 8;
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(Program.MaxXPosition + 64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 5f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 7 uses two copies of one 12-cell pattern, the second shifted by 8 columns
                // and 5 rows: (6, 7) becomes (14, 12). With 24 fixed cells, 16 random blocks reach
                // the target of 40.
                case 7:
                    defaultPositions.Add(new Vector2(6, 7));
                    defaultPositions.Add(new Vector2(6, 8));
                    defaultPositions.Add(new Vector2(7, 6));
                    defaultPositions.Add(new Vector2(7, 9));
                    defaultPositions.Add(new Vector2(7, 10));
                    defaultPositions.Add(new Vector2(8, 6));
                    defaultPositions.Add(new Vector2(8, 10));
                    defaultPositions.Add(new Vector2(9, 6));
                    defaultPositions.Add(new Vector2(9, 9));
                    defaultPositions.Add(new Vector2(9, 10));
                    defaultPositions.Add(new Vector2(10, 7));
                    defaultPositions.Add(new Vector2(10, 8));

                    defaultPositions.Add(new Vector2(14, 12));
                    defaultPositions.Add(new Vector2(14, 13));
                    defaultPositions.Add(new Vector2(15, 11));
                    defaultPositions.Add(new Vector2(15, 14));
                    defaultPositions.Add(new Vector2(15, 15));
                    defaultPositions.Add(new Vector2(16, 11));
                    defaultPositions.Add(new Vector2(16, 15));
                    defaultPositions.Add(new Vector2(17, 11));
                    defaultPositions.Add(new Vector2(17, 14));
                    defaultPositions.Add(new Vector2(17, 15));
                    defaultPositions.Add(new Vector2(18, 12));
                    defaultPositions.Add(new Vector2(18, 13));

                   // Setting the counts after the cells makes no difference, since nothing reads
                   // maxBlocks, pieceLength or caterpillarCount until the switch ends. Three
                   // chains of 8 give 24 counted pieces.
                   maxBlocks = 40;
                    pieceLength = 8;
                    caterpillarCount = 3;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(Program.MaxXPosition + 64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 5f,
                    });
                    break;

                // Level 8 adds its first bees, each starting above the top edge at a random x from
                // GetRandomTopXPosition, and one 16-piece chain.
                case 8:
                    maxBlocks = 50;
                    pieceLength = 16;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 128), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 9 has three bees spaced one second apart by InactiveTimer, a spider, and
                // 27 fixed cells in three groups, so 23 random blocks fill the target of 50.
                case 9:
                    maxBlocks = 50;
                    pieceLength = 8;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 128), content)
                    {
                        InactiveTimer = 3f,
                    });
                   defaultPositions.Add(new Vector2(5, 4));
                    defaultPositions.Add(new Vector2(6, 4));
                    defaultPositions.Add(new Vector2(5, 5));
                    defaultPositions.Add(new Vector2(7, 5));
                    defaultPositions.Add(new Vector2(5, 6));
                    defaultPositions.Add(new Vector2(7, 6));
                    defaultPositions.Add(new Vector2(5, 7));
                    defaultPositions.Add(new Vector2(6, 7));
                    defaultPositions.Add(new Vector2(9, 9));
                    defaultPositions.Add(new Vector2(10, 9));
                    defaultPositions.Add(new Vector2(11, 9));
                    defaultPositions.Add(new Vector2(10, 10));
                    defaultPositions.Add(new Vector2(10, 11));
                    defaultPositions.Add(new Vector2(9, 12));
                    defaultPositions.Add(new Vector2(10, 12));
                    defaultPositions.Add(new Vector2(11, 12));
                    defaultPositions.Add(new Vector2(13, 14));
                    defaultPositions.Add(new Vector2(14, 14));
                    defaultPositions.Add(new Vector2(15, 14));
                    defaultPositions.Add(new Vector2(13, 15));
                    defaultPositions.Add(new Vector2(13, 16));
                    defaultPositions.Add(new Vector2(14, 16));
                    defaultPositions.Add(new Vector2(15, 16));
                    defaultPositions.Add(new Vector2(13, 17));
                    defaultPositions.Add(new Vector2(13, 18));
                    defaultPositions.Add(new Vector2(14, 18));
                    defaultPositions.Add(new Vector2(15, 18));
                    break;

                // Level 10's 12 fixed cells form one row, row 6, in two runs: columns 6 to 12 and
                // 18 to 22. That leaves 38 random blocks for the target of 50.
                case 10:
                    maxBlocks = 50;
                    pieceLength = 16;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    defaultPositions.Add(new Vector2(6, 6));
                    defaultPositions.Add(new Vector2(7, 6));
                    defaultPositions.Add(new Vector2(8, 6));
                    defaultPositions.Add(new Vector2(9, 6));
                    defaultPositions.Add(new Vector2(10, 6));
                    defaultPositions.Add(new Vector2(11, 6));
                    defaultPositions.Add(new Vector2(12, 6));
                    defaultPositions.Add(new Vector2(18, 6));
                    defaultPositions.Add(new Vector2(19, 6));
                    defaultPositions.Add(new Vector2(20, 6));
                    defaultPositions.Add(new Vector2(21, 6));
                    defaultPositions.Add(new Vector2(22, 6));
                    break;

                // Level 11 has two chains of 8 and four enemies; the scorpion's InactiveTimer of 1
                // makes it the earliest.
                case 11:
                    maxBlocks = 40;
                    pieceLength = 8;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 1f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 12 uses seven bees with InactiveTimer 3 through 9, one second apart, so
                // they arrive one by one.
                case 12:
                    maxBlocks = 50;
                    pieceLength = 8;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 8f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 9f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 13 adds the first ladybug, placed at y = MaxYPosition, and 18 fixed cells
                // that leave 32 random blocks.
                case 13:
                    maxBlocks = 50;
                    pieceLength = 16;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                   Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 4f,
                    });
                    defaultPositions.Add(new Vector2(10, 10));
                    defaultPositions.Add(new Vector2(11, 10));
                    defaultPositions.Add(new Vector2(12, 10));
                    defaultPositions.Add(new Vector2(13, 10));
                    defaultPositions.Add(new Vector2(14, 10));
                    defaultPositions.Add(new Vector2(15, 10));
                    defaultPositions.Add(new Vector2(10, 11));
                    defaultPositions.Add(new Vector2(10, 12));
                    defaultPositions.Add(new Vector2(10, 13));
                    defaultPositions.Add(new Vector2(10, 14));
                    defaultPositions.Add(new Vector2(11, 14));
                    defaultPositions.Add(new Vector2(12, 14));
                    defaultPositions.Add(new Vector2(13, 14));
                    defaultPositions.Add(new Vector2(14, 14));
                    defaultPositions.Add(new Vector2(10, 15));
                    defaultPositions.Add(new Vector2(10, 16));
                    defaultPositions.Add(new Vector2(10, 17));
                    defaultPositions.Add(new Vector2(10, 18));
                    break;

                // Level 14 uses five chains of 4 pieces, counted as 20 spawned pieces, each in a
                // separate column.
                case 14:
                    maxBlocks = 50;
                    pieceLength = 4;
                    caterpillarCount = 5;

                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 6f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 15 adds the first moth at y = 32. Its 11 fixed cells leave 29 random
                // blocks for the target of 40, and three chains of 12 count as 36 pieces.
                case 15:
                    maxBlocks = 40;
                    pieceLength = 12;
                    caterpillarCount = 3;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    defaultPositions.Add(new Vector2(7, 6));
                    defaultPositions.Add(new Vector2(6, 7));
                    defaultPositions.Add(new Vector2(8, 7));
                    defaultPositions.Add(new Vector2(5, 8));
                    defaultPositions.Add(new Vector2(9, 8));
                    defaultPositions.Add(new Vector2(4, 9));
                    defaultPositions.Add(new Vector2(10, 9));
                    defaultPositions.Add(new Vector2(3, 10));
                    defaultPositions.Add(new Vector2(11, 10));
                    defaultPositions.Add(new Vector2(2, 11));
                    defaultPositions.Add(new Vector2(13, 11));
                    break;

                // Level 16 adds the first shooter spider, whose web shot Update shuts off when the
                // level ends.
                case 16:
                    maxBlocks = 50;
                    pieceLength = 5;
                    caterpillarCount = 3;
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 17 has three chains of 5 and spaces its ladybug, shooter spider and moth
                // two seconds apart.
                case 17:
                    maxBlocks = 50;
                    pieceLength = 5;
                    caterpillarCount = 3;
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 6f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 18 uses twelve chains of 3 pieces, 36 counted; chain placement must find
                // twelve different columns for them.
                case 18:
                    maxBlocks = 50;
                    pieceLength = 3;
                    caterpillarCount = 12;
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    // The offsets move the whole pattern: cell (5, 1) lands at (10, 6), pixel
                    // (160, 96). The leftmost cell is column -1 + 5 = 4, so an xOffset below 1
                    // would put cells at negative x.
                    int xOffset = 5;
                    int yOffset = 5;
                    defaultPositions.Add(new Vector2(5 + xOffset, 1 + yOffset));
                    defaultPositions.Add(new Vector2(4 + xOffset, 2 + yOffset));
                    defaultPositions.Add(new Vector2(6 + xOffset, 2 + yOffset));
                    defaultPositions.Add(new Vector2(3 + xOffset, 3 + yOffset));
                    defaultPositions.Add(new Vector2(7 + xOffset, 3 + yOffset));
                    defaultPositions.Add(new Vector2(2 + xOffset, 4 + yOffset));
                    defaultPositions.Add(new Vector2(8 + xOffset, 4 + yOffset));
                    defaultPositions.Add(new Vector2(1 + xOffset, 5 + yOffset));
                    defaultPositions.Add(new Vector2(9 + xOffset, 5 + yOffset));
                    defaultPositions.Add(new Vector2(0 + xOffset, 6 + yOffset));
                    defaultPositions.Add(new Vector2(10 + xOffset, 6 + yOffset));
                    defaultPositions.Add(new Vector2(-1 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(0 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(1 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(2 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(3 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(4 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(5 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(6 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(7 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(8 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(9 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(10 + xOffset, 7 + yOffset));
                    defaultPositions.Add(new Vector2(11 + xOffset, 7 + yOffset));
                    break;

                // Level 19 has the largest block target of the designed levels, 120, all from one
                // random shape plus random scatter.
                case 19:
                    maxBlocks = 120;
                    pieceLength = 10;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 20 sends moths from both sides, the left one first at InactiveTimer 4.
                case 20:
                    maxBlocks = 50;
                    pieceLength = 5;
                    caterpillarCount = 3;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(Program.MaxXPosition + 64, 32), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 21 has three ladybugs; the right-hand one starts at MaxXPosition + 16
                // rather than + 64.
                case 21:
                    maxBlocks = 70;
                    pieceLength = 12;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(Program.MaxXPosition + 16, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 22 has one 14-piece chain and shooter spiders on both sides.
                case 22:
                    maxBlocks = 65;
                    pieceLength = 14;
                    caterpillarCount = 1;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 16, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 23 has a single 30-piece chain, the longest designed chain, with only 35
                // blocks.
                case 23:
                    maxBlocks = 35;
                    pieceLength = 30;
                    caterpillarCount = 1;
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 10f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 24 starts two rolly pollies with InactiveTimer 0, the lowest value used.
                case 24:
                    maxBlocks = 90;
                    pieceLength = 12;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 128), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 0f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(Program.MaxXPosition + 64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 0f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(Program.MaxXPosition + 64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(Program.MaxXPosition + 64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 10f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 25 adds three random shapes. Cells from different shapes are not checked
                // against each other, so two shapes can place a block on the same cell; the random
                // fill up to 100 is still checked against every block already placed.
                case 25:
                    maxBlocks = 100;
                    pieceLength = 5;
                    caterpillarCount = 1;
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(Program.MaxXPosition + 16, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 1f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    AddRandomShape(defaultPositions);
                    AddRandomShape(defaultPositions);
                    AddRandomShape(defaultPositions);
                    break;

                // Level 26 has three chains of 5 and an upside-down version of level 18's pattern.
                case 26:
                    maxBlocks = 50;
                    pieceLength = 5;
                    caterpillarCount = 3;
                    // Cell (5, 7) lands at (10, 14), pixel (160, 224), and the long row sits at
                    // row 8, i.e. 1 + 7, so the pattern's point is at the bottom.
                    int xOffsetTwo = 5;
                    int yOffsetTwo = 7;
                    defaultPositions.Add(new Vector2(5 + xOffsetTwo, 7 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(4 + xOffsetTwo, 6 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(6 + xOffsetTwo, 6 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(3 + xOffsetTwo, 5 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(7 + xOffsetTwo, 5 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(2 + xOffsetTwo, 4 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(8 + xOffsetTwo, 4 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(1 + xOffsetTwo, 3 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(9 + xOffsetTwo, 3 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(0 + xOffsetTwo, 2 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(10 + xOffsetTwo, 2 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(-1 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(0 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(1 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(2 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(3 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(4 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(5 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(6 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(7 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(8 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(9 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(10 + xOffsetTwo, 1 + yOffsetTwo));
                    defaultPositions.Add(new Vector2(11 + xOffsetTwo, 1 + yOffsetTwo));

                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 9f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                    {
                        InactiveTimer = 1f,
                    });
                    break;

                // Level 27 has ten chains of only 2 pieces, 20 counted, with two shooter spiders
                // four seconds apart.
                case 27:
                    maxBlocks = 75;
                    pieceLength = 2;
                    caterpillarCount = 10;
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 2f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 6f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 7f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 28 has one 16-piece chain and five enemies, all but the ladybug entering
                // at x = -64, y = 64.
                case 28:
                    maxBlocks = 70;
                    pieceLength = 16;
                    caterpillarCount = 1;
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 1f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 3f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 4f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 29 has two chains of 24, 48 counted, and two bees held back to
                // InactiveTimer 13.
                case 29:
                    maxBlocks = 50;
                    pieceLength = 24;
                    caterpillarCount = 2;
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 10f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 5f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 1f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 13f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                    {
                        InactiveTimer = 13f,
                    });
                    AddRandomShape(defaultPositions);
                    break;

                // Level 30 places its own fixed pattern at a random offset instead of calling
                // AddRandomShape.
                case 30:
                    maxBlocks = 60;
                    pieceLength = 12;
                    caterpillarCount = 2;
                    
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                    {
                        InactiveTimer = 4f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(Program.MaxXPosition + 64, 32), content)
                    {
                        InactiveTimer = 7f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(Program.MaxXPosition + 64, 32), content)
                    {
                        InactiveTimer = 10f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                    {
                        InactiveTimer = 1f,
                    });
                    Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(-64, 64), content)
                    {
                        InactiveTimer = 2f,
                    });
                    // randomShapeX of 0 to 11 and randomShapeY of 0 to 4 move a 25-cell pattern
                    // covering columns 0 to 8 and rows 0 to 6. Example: X 3 and Y 2 put the cell
                    // (1 + X, Y) at (4, 2), pixel (64, 32).
                    int randomShapeX = Program.Random.Next(0, 12);
                    int randomShapeY = Program.Random.Next(0, 5);
                    Program.Random.Next(0, 18);

                    defaultPositions.Add(new Vector2(randomShapeX, 1 + randomShapeY));
                    defaultPositions.Add(new Vector2(randomShapeX, 5 + randomShapeY));
                    defaultPositions.Add(new Vector2(1 + randomShapeX, randomShapeY));
                    defaultPositions.Add(new Vector2(1 + randomShapeX, 6 + randomShapeY));
                    defaultPositions.Add(new Vector2(2 + randomShapeX, randomShapeY));
                    defaultPositions.Add(new Vector2(2 + randomShapeX, 3 + randomShapeY));
                    defaultPositions.Add(new Vector2(2 + randomShapeX, 6 + randomShapeY));
                    defaultPositions.Add(new Vector2(3 + randomShapeX, 1 + randomShapeY));
                    defaultPositions.Add(new Vector2(3 + randomShapeX, 2 + randomShapeY));
                    defaultPositions.Add(new Vector2(3 + randomShapeX, 4 + randomShapeY));
                    defaultPositions.Add(new Vector2(3 + randomShapeX, 5 + randomShapeY));
                    defaultPositions.Add(new Vector2(5 + randomShapeX, 1 + randomShapeY));
                    defaultPositions.Add(new Vector2(5 + randomShapeX, 2 + randomShapeY));
                    defaultPositions.Add(new Vector2(5 + randomShapeX, 3 + randomShapeY));
                    defaultPositions.Add(new Vector2(5 + randomShapeX, 4 + randomShapeY));
                    defaultPositions.Add(new Vector2(5 + randomShapeX, 5 + randomShapeY));
                    defaultPositions.Add(new Vector2(6 + randomShapeX, randomShapeY));
                    defaultPositions.Add(new Vector2(6 + randomShapeX, 6 + randomShapeY));
                    defaultPositions.Add(new Vector2(7 + randomShapeX, randomShapeY));
                    defaultPositions.Add(new Vector2(7 + randomShapeX, 6 + randomShapeY));
                    defaultPositions.Add(new Vector2(8 + randomShapeX, 1 + randomShapeY));
                    defaultPositions.Add(new Vector2(8 + randomShapeX, 2 + randomShapeY));
                    defaultPositions.Add(new Vector2(8 + randomShapeX, 3 + randomShapeY));
                    defaultPositions.Add(new Vector2(8 + randomShapeX, 4 + randomShapeY));
                    defaultPositions.Add(new Vector2(8 + randomShapeX, 5 + randomShapeY));
                    break;

                // Any LevelNumber outside 1 to 30, including 0 and every number past 30, gets a
                // random design. Next(0, 5) picks one of five size presets, Next(0, 3) one of
                // three enemy rosters, then one random shape is added.
                default:
                    int randomLevelMode = Program.Random.Next(0, 5);

                    switch (randomLevelMode)
                    {
                        case 0:
                            maxBlocks = 60;
                            pieceLength = 15;
                            caterpillarCount = 3;
                            break;

                        case 1:
                            maxBlocks = 70;
                            pieceLength = 10;
                            caterpillarCount = 4;
                            break;

                        case 2:
                            maxBlocks = 50;
                            pieceLength = 25;
                            caterpillarCount = 1;
                            break;

                        // Preset 3 gives ten chains of 2, counted as 20 spawned pieces, with a
                        // 90-block target.
                        case 3:
                            maxBlocks = 90;
                            pieceLength = 2;
                            caterpillarCount = 10;
                            break;

                        case 4:
                            maxBlocks = 70;
                            pieceLength = 6;
                            caterpillarCount = 6;
                            break;

                        default:
                            maxBlocks = 80;
                            pieceLength = 15;
                            caterpillarCount = 2;
                            break;
                    }

                    // The three rosters share a fast spider and a shooter spider, then differ in
                    // bees, scorpions, ladybugs and moths; their InactiveTimer values spread
                    // arrivals over about fifteen seconds.
                    int randomEnemyConfiguration = Program.Random.Next(0, 3);

                    switch (randomEnemyConfiguration)
                    {
                        case 0:
                            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content)
                            {
                                InactiveTimer = 1f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                            {
                                InactiveTimer = 3f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 6f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 7f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                            {
                                InactiveTimer = 10f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                            {
                                InactiveTimer = 2f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                            {
                                InactiveTimer = 5f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(Program.MaxXPosition + 16, Program.MaxYPosition), content)
                            {
                                InactiveTimer = 14f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 12f,
                            });
                            break;

                        case 1:
                            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content)
                            {
                                InactiveTimer = 6f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                            {
                                InactiveTimer = 3f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Spider, new Vector2(-64, 64), content)
                            {
                                InactiveTimer = 3f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                            {
                                InactiveTimer = 10f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                            {
                                InactiveTimer = 5f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(Program.MaxXPosition + 16, Program.MaxYPosition), content)
                            {
                                InactiveTimer = 14f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 12f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 8f,
                            });
                            break;

                        case 2:
                            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content)
                            {
                                InactiveTimer = 1f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                            {
                                InactiveTimer = 3f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 6f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 7f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 8f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                            {
                                InactiveTimer = 10f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                            {
                                InactiveTimer = 4f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(Program.MaxXPosition + 16, Enemy.GetRandomYPosition(false)), content)
                            {
                                InactiveTimer = 4f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                            {
                                InactiveTimer = 4f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 12f,
                            });
                            break;

                        default:
                            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content)
                            {
                                InactiveTimer = 1f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                            {
                                InactiveTimer = 3f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.ShooterSpider, new Vector2(Program.MaxXPosition + 64, 64), content)
                            {
                                InactiveTimer = 7f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Bee, new Vector2(Enemy.GetRandomTopXPosition(), -64), content)
                            {
                                InactiveTimer = 6f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.RollyPolly, new Vector2(-64, Enemy.GetRandomYPosition(true)), content)
                            {
                                InactiveTimer = 10f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Scorpion, new Vector2(-64, Enemy.GetRandomYPosition(false)), content)
                            {
                                InactiveTimer = 2f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.LadyBug, new Vector2(-64, Program.MaxYPosition), content)
                            {
                                InactiveTimer = 5f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 15f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 2f,
                            });
                            Enemies.Add(new Enemy(Enemy.EnemyType.Moth, new Vector2(-64, 32), content)
                            {
                                InactiveTimer = 6f,
                            });
                            break;
                    }

                    AddRandomShape(defaultPositions);
                    break;
            }

            #endregion

            // EnemiesSpawned counts caterpillar pieces only; the Enemy objects added above are not
            // included. Example: level 14 has 5 chains of 4, so 20. SetGrade divides EnemiesKilled
            // by this number.
            EnemiesSpawned += pieceLength * caterpillarCount;

            #region Wind spiders

            // Every level, designed or random, gets a FastSpider on each side with InactiveTimer
            // equal to TOO_SLOW_TIME, 30 seconds, the same 30 that SetGrade uses as a time
            // bracket.
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 128), content) { InactiveTimer = TOO_SLOW_TIME, });
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 128), content) { InactiveTimer = TOO_SLOW_TIME, });

            #endregion

            #region More Wind spiders !!!

            // Four more FastSpiders at y 96 and 160 take InactiveTimer 31 and 32. None of these
            // six is counted in EnemiesSpawned.
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 96), content) { InactiveTimer = TOO_SLOW_TIME + 1, });
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 96), content) { InactiveTimer = TOO_SLOW_TIME + 1, });
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(-64, 160), content) { InactiveTimer = TOO_SLOW_TIME+ 2, });
            Enemies.Add(new Enemy(Enemy.EnemyType.FastSpider, new Vector2(Program.MaxXPosition + 64, 160), content) { InactiveTimer = TOO_SLOW_TIME + 2, });

            #endregion

            #region Manual Block Generation

            // Manual cells become blocks first, at cell times 16 pixels, so (13, 4) lands at (208,
            // 64). They are added without overlap checks; only the random blocks below are tested
            // against what is already in Blocks.
            foreach (Vector2 point in defaultPositions)
            {
                Block currentBlock = new Block();
                currentBlock.Position = new Vector2(point.X * 16, point.Y * 16);
                Blocks.Add(currentBlock);
            }

            // Manual blocks count toward maxBlocks. Level 2's 28 cells leave 22 random blocks to
            // reach 50. If shape cells already meet the target, for example a 54-cell shape on a
            // 40-block level, no random block is added.
            int currentBlockCounter = Blocks.Count;

            #endregion

            #region Random Block Generation

            // Start adding random blocks.
            while (currentBlockCounter < maxBlocks)
            {
                // Randomly assign a block position.
                int currentX = Program.Random.Next(0, Program.MaxXPosition / 16);
                // Next excludes its upper bound, so columns run from 0 to MaxXPosition / 16 - 1
                // and rows from 1 to MaxYPosition / 16 - 9. Row 0 and rows at or beyond
                // MaxYPosition / 16 - 8 get no random block.
                int currentY = Program.Random.Next(1, Program.MaxYPosition / 16 - 8);

                Block block = new Block();
                block.Position = new Vector2(currentX * 16, currentY * 16);

                // Make sure that the block doesn't overlap with an existing one.
                bool allowConstruction = true;

                // The candidate is tested against every block already in the list, manual ones
                // included, using each block's own Width and Height. A rejected draw does not
                // count, so the loop keeps drawing until maxBlocks blocks stand.
                Rectangle blockRectangle = new Rectangle((int)block.Position.X, (int)block.Position.Y, block.Width, block.Height);

                foreach (Block currentBlock in Blocks)
                {
                    Rectangle constructionRectangle = new Rectangle((int)currentBlock.Position.X, (int)currentBlock.Position.Y, currentBlock.Width, currentBlock.Height);

                    if (blockRectangle.Intersects(constructionRectangle))
                    {
                        allowConstruction = false;
                        break;
                    }
                }

                // If it is then update the amount of blocks that has been added.
                if (allowConstruction)
                {
                    currentBlockCounter++;
                    Blocks.Add(block);
                }
            }

            #endregion

            #region Create caterpillar pieces

            // direction alternates per chain: the first chain starts with MoveLeft true, the
            // second false, and so on.
            bool direction = true;

            for (int j = 0; j < caterpillarCount; j++)
            {
                bool columnFree = false;
                // startX is a column from 3 to MaxXPosition / 16 - 4, keeping chains at least
                // three columns from either edge. The first chain keeps this draw.
                int startX = Program.Random.Next(3, Program.MaxXPosition / 16 - 3);
                int stackCount = 0;
                // The first chain takes its column directly. A later chain redraws its column
                // until no existing piece sits in that column.
                if (CaterpillarPieces.Count > 0)
                {
                    while (!columnFree)
                    {
                        startX = Program.Random.Next(3, Program.MaxXPosition / 16 - 3);
                        if (j > 0)
                        {
                            // stackCount of 0 to 9 lifts a later chain that many extra rows above
                            // the screen, so chains enter at different times; the first chain
                            // keeps 0.
                            stackCount = Program.Random.Next(0, 10);
                        }
                        int currentPositionX = startX * 16;
                        columnFree = true;
                        for (int l = 0; l < CaterpillarPieces.Count; l++)
                        {
                            // No piece has moved yet, so comparing pixel X rejects any column
                            // already taken by an earlier chain.
                            if (CaterpillarPieces[l].Position.X == currentPositionX)
                            {
                                columnFree = false;
                                break;
                            }
                        }
                    }
                }
                for (int s = 0; s < pieceLength; s++)
                {
                    CaterpillarPiece p = new CaterpillarPiece();
                    p.Position.X = startX * 16;
                    // Pieces stack upward from just above the top edge: s = 0 with stackCount 0
                    // sits at y = -16, and s = 2 with stackCount 3 sits at -48 - 48 = -96. The
                    // lowest-index piece of a chain reaches the screen first.
                    p.Position.Y = -(16 * (s + 1)) - stackCount*16;
                    p.MoveLeft = direction;

                    // Next(0, 8) returns 0 to 7, so each piece carries an item with odds of one in
                    // eight.
                    int perkNum = Program.Random.Next(0, 8);

                    if (perkNum == 5)
                    {
                        p.HasItem = true;
                    }

                    // The Initial fields copy position, direction and item flag only after all
                    // three are final for this piece.
                    p.InitialPosition = p.Position;
                    p.InitialMoveLeft = p.MoveLeft;
                    p.InitialHasItem = p.HasItem;

                    CaterpillarPieces.Add(p);                 
                }
                direction = !direction;
            }

            #endregion
        }

        /// <summary>
        /// Adds one of several predefined block shapes at a random offset on the map.
        /// </summary>
        /// <param name="manualBlocks"></param>
        private void AddRandomShape(List<Vector2> manualBlocks)
        {
            // The offsets and the pick are drawn in that order from Program.Random. randomX of 0
            // to 11 and randomY of 0 to 4 move the shape in grid cells, and randomPick of 0 to 20
            // matches cases 0 to 20, so each call adds exactly one shape. Cells from separate
            // calls may coincide.
            int randomX = Program.Random.Next(0, 12);
            int randomY = Program.Random.Next(0, 5);
            int randomPick = Program.Random.Next(0, 21);

            switch (randomPick)
            {
                // Shape 0 adds 22 cells within columns 0 to 6 and rows 0 to 9. Example: randomX 4
                // and randomY 1 turn (randomX, 5 + randomY) into cell (4, 6), pixel (64, 96).
                case 0:
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 7 + randomY));
                    break;

                // Shape 1 adds 18 cells within columns 0 to 8 and rows 0 to 7.
                case 1:
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    break;

                // Shape 2 adds 24 cells within columns 0 to 8 and rows 0 to 6.
                case 2:
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 6 + randomY));
                    break;

                // Shape 3 adds 16 cells within columns 0 to 7 and rows 2 to 9; nothing is placed
                // in its first two rows.
                case 3:
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 7 + randomY));
                    break;

                // Shape 4 is among the largest, 45 cells within columns 0 to 8 and rows 0 to 11,
                // enough on its own to exceed a 40-block target.
                case 4:
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 5 + randomY));
                    break;

                // Shape 5 adds 32 cells and is the tallest, reaching row 16; with randomY 4 its
                // lowest cells land on row 20.
                case 5:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 12 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 13 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 14 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 15 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 16 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 13 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 14 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 12 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 13 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 14 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 15 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 16 + randomY));
                    break;

                // Shape 6 is the largest, 54 cells within columns 0 to 9 and rows 0 to 8, more
                // than the 50-block target of many levels.
                case 6:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 8 + randomY));
                    break;

                // Shape 7 adds 33 cells and is the widest, columns 0 to 12; with randomX 11 its
                // right end lands on column 23, pixel x 368.
                case 7:
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(11 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(11 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(12 + randomX, 6 + randomY));
                    break;

                // Shape 8 adds 35 cells within columns 0 to 10 and rows 0 to 12.
                case 8:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 12 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 9 + randomY));
                    break;

                // Shape 9 adds 19 cells within columns 2 to 10 and rows 2 to 5.
                case 9:
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 3 + randomY));
                    break;

                // Shape 10 is a dot grid: every second column from 0 to 10 and every second row
                // from 0 to 6, 6 times 4 = 24 cells.
                case 10:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 6 + randomY));
                    break;

                // Shape 11 is four vertical bars: columns 0 and 10 with rows 2 to 6, and columns 3
                // and 7 with rows 0 to 8, 5 + 9 + 9 + 5 = 28 cells.
                case 11:
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 6 + randomY));
                    break;

                // Shape 12 repeats a five-cell 3 by 3 cross at columns 0, 4 and 8, 15 cells on
                // rows 0 to 2.
                case 12:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 2 + randomY));
                    break;

                // Shape 13 adds 30 cells within columns 0 to 5 and rows 0 to 8.
                case 13:
                    manualBlocks.Add(new Vector2(randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 7 + randomY));
                    break;

                // Shape 14 adds 20 cells within columns 0 to 7 and rows 0 to 8.
                case 14:
                    manualBlocks.Add(new Vector2(randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    break;

                // Shape 15 is two diagonals of an 8 by 8 square: cells (k, k) and (k, 7 - k) for k
                // from 0 to 7, 16 cells.
                case 15:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 7 + randomY));
                    break;

                // Shape 16 adds 24 cells in two groups, one in columns 1 to 5, rows 0 to 4, and
                // one in columns 6 to 10, rows 6 to 10.
                case 16:
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 8 + randomY));
                    break;

                // Shape 17 adds 30 cells within columns 0 to 7 and rows 0 to 8.
                case 17:
                    manualBlocks.Add(new Vector2(randomX, randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    break;

                // Shape 18 adds 34 cells within columns 0 to 9 and rows 0 to 8.
                case 18:
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 8 + randomY));
                    break;

                // Shape 19 adds 42 cells within columns 0 to 10 and rows 0 to 10.
                case 19:
                    manualBlocks.Add(new Vector2(randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(1 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 9 + randomY));
                    break;

                // Shape 20 adds 35 cells within columns 1 to 12 and rows 0 to 11.
                case 20:
                    manualBlocks.Add(new Vector2(1 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(2 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(3 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(4 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(5 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 1 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(6 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 5 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 6 + randomY));
                    manualBlocks.Add(new Vector2(7 + randomX, 7 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 4 + randomY));
                    manualBlocks.Add(new Vector2(8 + randomX, 8 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 2 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 9 + randomY));
                    manualBlocks.Add(new Vector2(9 + randomX, 10 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(10 + randomX, 11 + randomY));
                    manualBlocks.Add(new Vector2(11 + randomX, 3 + randomY));
                    manualBlocks.Add(new Vector2(12 + randomX, 4 + randomY));
                    break;
            }
        }

        /// <summary>
        /// Renders all of the current level on the graphics buffer.
        /// </summary>
        public void Draw()
        {
            // Frames 1 and 2 map directly; any other value, including the 0 held before Update's
            // first frame change, draws frame 3.
            if (currentLevelBackground == 1)
            {
                Program.SpriteBatch.Draw(levelBackground1, Vector2.Zero, Color.White);
            }
            else if (currentLevelBackground == 2)
            {
                Program.SpriteBatch.Draw(levelBackground2, Vector2.Zero, Color.White);
            }
            else
            {
                Program.SpriteBatch.Draw(levelBackground3, Vector2.Zero, Color.White);
            }
 
            // LevelEndBackgroundTimer is set to 1 when a level ends and drains at 1.5 per second,
            // so the flash fades over about 0.67 seconds; BombBackgroundTimer drains at the same
            // rate from whatever value it is given. Both use their timer as alpha, and both can
            // show at once.
            if (LevelEndBackgroundTimer > 0)
            {
                Program.SpriteBatch.Draw(levelBackgroundEnd, Vector2.Zero, Color.White * LevelEndBackgroundTimer);
            }

            if (BombBackgroundTimer > 0)
            {
                Program.SpriteBatch.Draw(levelBackgroundBomb, Vector2.Zero, Color.White * BombBackgroundTimer);
            }

            // While Starting, blocks fade in with one minus levelStartTimer: with 0.25 seconds
            // left they draw at 0.75 alpha. In every other state they draw fully opaque.
            Color startColor;

            if (CurrentLevelState == LevelState.Starting)
            {
                startColor = Color.White * (1 - levelStartTimer);
            }
            else
            {
                startColor = Color.White;
            }

            // Health above 2 uses block1, health 2 block2, health 1 block3; a block at 0 or below
            // stays in the list but draws nothing, refresh overlay included.
            foreach (Block block in Blocks)
            {
                if (block.Health > 2)
                {
                    Program.SpriteBatch.Draw(block1, block.Position, startColor);
                }
                else if (block.Health > 1)
                {
                    Program.SpriteBatch.Draw(block2, block.Position, startColor);
                }
                else if(block.Health>0)
                {
                    Program.SpriteBatch.Draw(block3, block.Position, startColor);
                }
                if (block.RefreshTimer > 0 && block.Health > 0)
                {
                    Program.SpriteBatch.Draw(blockRefresh, block.Position, startColor * block.RefreshTimer);
                }
            }
            // Enemies are drawn in two passes, ground enemies here under the caterpillar and
            // items, flying ones after the items; in a batch that draws in submission order the
            // flying ones end up on top.
            foreach (Enemy enemy in Enemies)
            {
                if (!enemy.Flying)
                {
                    enemy.Draw();
                }
            }
            // Dead pieces are skipped entirely. For the rest, the hit texture wins over the item
            // texture, which wins over the direction textures, so a hit piece carrying an item
            // shows as hit.
            foreach (CaterpillarPiece currentPiece in CaterpillarPieces)
            {
                if (currentPiece.Health > 0)
                {
                    if (currentPiece.HitTimer > 0)
                    {
                        Program.SpriteBatch.Draw(caterpillarBodyHit, currentPiece.Position, Color.White);
                    }
                    else if (currentPiece.HasItem)
                    {
                        Program.SpriteBatch.Draw(caterpillarBodyWithItem, currentPiece.Position, Color.White);
                    }
                    else if (currentPiece.MoveVerticle)
                    {
                        if (currentPiece.MoveDown)
                        {
                            Program.SpriteBatch.Draw(caterpillarBodyDown, currentPiece.Position, Color.White);
                        }
                        else
                        {
                            Program.SpriteBatch.Draw(caterpillarBodyUp, currentPiece.Position, Color.White);
                        }

                    }
                    else if (currentPiece.MoveLeft)
                    {
                        Program.SpriteBatch.Draw(caterpillarBodyLeft, currentPiece.Position, Color.White);
                    }
                    else
                    {
                        Program.SpriteBatch.Draw(caterpillarBodyRight, currentPiece.Position, Color.White);
                    }

                    // Horizontal movers get legs 8 pixels above the body, vertical movers 8 pixels
                    // to its left. legFrame 0 to 3 selects frames 1, 2, 3, 2; Draw stores each leg
                    // position on the piece before using it.
                    if (!currentPiece.MoveVerticle)
                    {
                        currentPiece.PositionLegsH = new Vector2(currentPiece.Position.X, currentPiece.Position.Y - 8);

                        switch (legFrame)
                        {
                            case 0: Program.SpriteBatch.Draw(caterpillarLegsH1,
                                currentPiece.PositionLegsH, Color.White); break;

                            case 1: Program.SpriteBatch.Draw(caterpillarLegsH2,
                               currentPiece.PositionLegsH, Color.White); break;

                            case 2: Program.SpriteBatch.Draw(caterpillarLegsH3,
                               currentPiece.PositionLegsH, Color.White); break;

                            case 3: Program.SpriteBatch.Draw(caterpillarLegsH2,
                               currentPiece.PositionLegsH, Color.White); break;
                        }
                    }
                    else
                    {
                        currentPiece.PositionLegsV = new Vector2(currentPiece.Position.X - 8, currentPiece.Position.Y);

                        switch (legFrame)
                        {
                            case 0: Program.SpriteBatch.Draw(caterpillarLegsV1,
                                currentPiece.PositionLegsV, Color.White); break;

                            case 1: Program.SpriteBatch.Draw(caterpillarLegsV2,
                               currentPiece.PositionLegsV, Color.White); break;

                            case 2: Program.SpriteBatch.Draw(caterpillarLegsV3,
                               currentPiece.PositionLegsV, Color.White); break;

                            case 3: Program.SpriteBatch.Draw(caterpillarLegsV2,
                               currentPiece.PositionLegsV, Color.White); break;
                        }
                    }
                }
            }

            // Every pooled item is drawn each frame, active or not.
            foreach (Item i in Items)
            {
                i.Draw();
            }

            foreach (Enemy enemy in Enemies)
            {
                if (enemy.Flying)
                {
                    enemy.Draw();
                }
            }

            // Particles draw after all units so explosions appear over blocks, pieces and enemies.
            Program.CurrentParticleManager.Draw();

            // The level title and its backdrop fade out with levelStartTimer, the reverse of the
            // block fade-in.
            if (CurrentLevelState == LevelState.Starting)
            {
                Program.SpriteBatch.Draw(levelTextBackground, Vector2.Zero, Color.White * levelStartTimer);

                Utilities.DrawCentered(levelText, Program.InGameUILarge, 118, Color.Orange * levelStartTimer);
            }
            // The UI is drawn last so it sits over everything else, including the level title.
            DrawUI();
        }

        /// <summary>
        /// Renders all the ui elements to the buffer.
        /// </summary>
        private void DrawUI()
        {
            // The score background is always drawn; the weapon bar, score text and icons go on top
            // of it.
            Program.SpriteBatch.Draw(scoreBackground, new Vector2(0, 0), Color.White);

            // Only one bar shows, chosen in the order laser, multi, rail. Its width is two pixels
            // per remaining special shot and its height 6, at 0.85 opacity: 40 shots give an
            // 80-pixel bar, and 0 shots draw nothing visible.
            if (Program.CurrentPlayer.LaserShot)
            {
                Program.SpriteBatch.Draw(blue, new Rectangle(0, 0, Program.CurrentPlayer.SpecialShotCount * 2, 6),
                  Color.White * 0.85f);
            }
            else if (Program.CurrentPlayer.MultiShot)
            {
                Program.SpriteBatch.Draw(green, new Rectangle(0, 0, Program.CurrentPlayer.SpecialShotCount * 2, 6),
                   Color.White * 0.85f);
            }
            else if (Program.CurrentPlayer.RailShot)
            {
                Program.SpriteBatch.Draw(yellow, new Rectangle(0, 0, Program.CurrentPlayer.SpecialShotCount * 2, 6),
                 Color.White * 0.85f);
            }

            Program.SpriteBatch.DrawString(Program.ScoreUI, Program.CurrentPlayer.Score.ToString(), scorePosition,
                Color.Orange);

            // Lives go at x 270, 286, 302 and so on, and bombs at x 200, 216, 232, all at y 6; a
            // count of zero draws no icons.
            for (int i = 0; i < Program.CurrentPlayer.Lives; i++)
            {
                Program.SpriteBatch.Draw(playerLife, new Vector2(270 + i * 16, 6), Color.White);
            }
            for (int i = 0; i < Program.CurrentPlayer.Bombs; i++)
            {
                Program.SpriteBatch.Draw(playerBombs, new Vector2(200 + i * 16, 6), Color.White);
            }

            // levelEndTimer counts down from 5, so the level complete panel shows while it is
            // between 0.75 and 4.25: it appears 0.75 seconds after the level ends and disappears
            // 0.75 seconds before the next level starts.
            if (CurrentLevelState == LevelState.Ending)
            {
                if (levelEndTimer > LEVEL_END_TIME - 4.25f)
                {
                    if (levelEndTimer < LEVEL_END_TIME - .75f)
                    {
                        DrawLevelComplete();
                    }
                }
            }

            // Called every frame; DrawGameOverMenu checks the state itself and draws nothing
            // outside GameOver.
            DrawGameOverMenu();
        }

        private void DrawLevelComplete()
        {
            // Shows this level's counters. rank and LevelGrade come from SetGrade, which also
            // calls SetRank after adding the bonus, so the rank reflects the score including this
            // level's bonus. Time prints with two decimals, for example 12.5 as 12.50.
            Program.SpriteBatch.Draw(levelComplete, Vector2.Zero, Color.White);
            Utilities.DrawCentered(rank, Program.GameOverFont, 240, Color.Red);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Shots Fired: "
               + ShotsFired.ToString(), new Vector2(80, 260), Color.Orange);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Shots Hit: "
               + ShotsHit.ToString(), new Vector2(80, 280), Color.Orange);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Enemies Killed: "
             + EnemiesKilled.ToString() + "/" + EnemiesSpawned.ToString(), new Vector2(80, 300), Color.Orange);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Deaths: "
               + Deaths.ToString(), new Vector2(80, 320), Color.Orange);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Time: "
             + Time.ToString("0.00"), new Vector2(80, 340), Color.Orange);
            Program.SpriteBatch.DrawString(Program.GameOverFont, "Bonus Points: "
              + levelBonusScore.ToString(), new Vector2(80, 360), Color.Orange);

            // Grades are lowercase letters; any other value, including null before the first
            // grade, draws no grade image.
            switch (LevelGrade)
            {
                case "a":
                    Program.SpriteBatch.Draw(gradeA, Vector2.Zero, Color.White);
                    break;
                case "b":
                    Program.SpriteBatch.Draw(gradeB, Vector2.Zero, Color.White);
                    break;
                case "c":
                    Program.SpriteBatch.Draw(gradeC, Vector2.Zero, Color.White);
                    break;
                case "d":
                    Program.SpriteBatch.Draw(gradeD, Vector2.Zero, Color.White);
                    break;
                case "f":
                    Program.SpriteBatch.Draw(gradeF, Vector2.Zero, Color.White);
                    break;
            }
           
        }

        /// <summary>
        /// Renders all the menu for the game over transition.
        /// </summary>
        private void DrawGameOverMenu()
        {
            // Shows game totals instead of per-level counters. Levels Finished is LevelNumber
            // minus one, so a game that ends on level 7 reports 6.
            if (CurrentLevelState == LevelState.GameOver)
            {
                Program.SpriteBatch.Draw(gameOver, Vector2.Zero, Color.White);
                Utilities.DrawCentered(rank, Program.GameOverFont, 240, Color.Red);
                Program.SpriteBatch.DrawString(Program.GameOverFont, "Shots Fired: "
                   + TotalShotsFired.ToString(), new Vector2(80, 260), Color.Orange);
                Program.SpriteBatch.DrawString(Program.GameOverFont, "Shots Hit: "
                    + TotalShotsHit.ToString(), new Vector2(80, 280), Color.Orange);
                Program.SpriteBatch.DrawString(Program.GameOverFont, "Enemies Killed: "
                  + TotalEnemiesKilled.ToString() + "/" + TotalEnemiesSpawned.ToString(), new Vector2(80, 300), Color.Orange);
                Program.SpriteBatch.DrawString(Program.GameOverFont, "Levels Finished: "
                  + (LevelNumber - 1).ToString(), new Vector2(80, 320), Color.Orange);
                switch (LevelGrade)
                {
                    case "a":
                        Program.SpriteBatch.Draw(gradeA, Vector2.Zero, Color.White);
                        break;
                    case "b":
                        Program.SpriteBatch.Draw(gradeB, Vector2.Zero, Color.White);
                        break;
                    case "c":
                        Program.SpriteBatch.Draw(gradeC, Vector2.Zero, Color.White);
                        break;
                    case "d":
                        Program.SpriteBatch.Draw(gradeD, Vector2.Zero, Color.White);
                        break;
                    case "f":
                        Program.SpriteBatch.Draw(gradeF, Vector2.Zero, Color.White);
                        break;
                }
            }
        }

        private static string GAME_OVER_STRING = "Game" + Environment.NewLine + "Over";

        /// <summary>
        /// Contains the current status of the level.
        /// </summary>
        public enum LevelState
        {
            /// <summary>
            /// Is at the start of a level transition state.
            /// </summary>
            Starting,

            /// <summary>
            /// Is mid transistion of a level transition state.
            /// </summary>
            Normal,

            /// <summary>
            /// At the end of the level.
            /// </summary>
            Ending,

            /// <summary>
            /// At the end of the level however, the player game overed.
            /// </summary>
            GameOver,
        }

        #endregion

        #region Timer Update

        /// <summary>
        /// Updates level logic and interactions.
        /// </summary>
        public void Update(ContentManager content)
        {
            // Particles and items update in every state, including the Starting intro and the
            // Ending countdown.
            Program.CurrentParticleManager.Update();
            UpdateItems();

            // Time accrues in Starting, Normal and GameOver and stops only in Ending, so the
            // one-second intro counts toward the time grade. Example: 9.5 seconds of play after
            // the intro gives about 10.5, which falls in the 250 bracket rather than 300.
            if (CurrentLevelState != LevelState.Ending)
            {
                Time += Program.ElapsedTime;
            }

            // The background steps 1, 2, 3, 1 every 0.15 seconds, a full loop every 0.45 seconds.
            levelBackgroundTimer -= Program.ElapsedTime;

            if (levelBackgroundTimer < 0)
            {
                levelBackgroundTimer = LEVEL_BACKGROUND_TIME;
                currentLevelBackground++;

                if (currentLevelBackground > 3)
                {
                    currentLevelBackground = 1;
                }
            }

            // The flash timers can end slightly below zero on their last step; Draw and this check
            // both test for above zero, so that is harmless to them.
            if (BombBackgroundTimer > 0)
            {
                BombBackgroundTimer -= Program.ElapsedTime * BOMB_BACKGROUND_FADE_SPEED;
            }

            if (LevelEndBackgroundTimer > 0)
            {
                LevelEndBackgroundTimer -= Program.ElapsedTime * LEVEL_BACKGROUND_FADE_SPEED;
            }

            // legTimer is reset to LEG_TIME whenever it runs out, so legFrame steps every 0.05
            // seconds and the four-frame cycle repeats every 0.2 seconds.
            if (legTimer > 0)
            {
                legTimer -= Program.ElapsedTime;

                if (legTimer <= 0)
                {
                    legFrame++;
                    legTimer = LEG_TIME;

                    if (legFrame > 3)
                    {
                        legFrame = 0;
                    }
                }
            }

            // A living block's RefreshTimer drains at twice real time, so a timer of 1 fades out
            // in 0.5 seconds; dead blocks keep whatever value they had.
            foreach (Block block in Blocks)
            {
                if (block.Health > 0 && block.RefreshTimer > 0)
                {
                    block.RefreshTimer -= Program.ElapsedTime * 2;
                }
            }

            switch (CurrentLevelState)
            {
                default:
                    return;

                // Once the timer reaches zero or below, the switch to Normal happens on the
                // following frame, so Starting lasts one frame past the timer.
                case LevelState.Starting:

                    if (levelStartTimer > 0)
                    {
                        levelStartTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        CurrentLevelState = LevelState.Normal;
                    }
                    break;

                // FreezeTimer counts down here, and UpdateCaterpillar moves no piece while it is
                // above zero; enemies still update.
                case LevelState.Normal:
                    if (Program.FreezeTimer > 0)
                    {
                        Program.FreezeTimer -= Program.ElapsedTime;
                    }

                    UpdateCaterpillar();
                    UpdateEnemies();

                    // Any piece with health left ends Update for this frame, so the end-of-level
                    // block below runs once, on the first frame no piece has health. Pieces still
                    // above the screen count as alive.
                    foreach (CaterpillarPiece currentPiece in CaterpillarPieces)
                    {
                        if (currentPiece.Health > 0)
                        {
                            return;
                        }
                    }

                    // levelEndTimer is set to 5 here and counted down in Ending.
                    CurrentLevelState = LevelState.Ending;
                    levelEndTimer = LEVEL_END_TIME;

                    Program.SoundBank.PlayCue("LevelOver");
                    // The flash is set through Program.CurrentLevel rather than this object, so it
                    // reaches this level only when this object is the one stored there.
                    Program.CurrentLevel.LevelEndBackgroundTimer = 1;

                    // Grading uses the counters as they stand at this moment, before the blocks
                    // and enemies below are exploded.
                    SetGrade();

                    // Delete everything!
                    if (Blocks.Count > 0)
                    {
                        // The explode cue plays once, then Explode is called on every block in the
                        // list whatever its health.
                        Program.SoundBank.PlayCue("Explode");
                       
                        foreach (Block block in Blocks)
                        {
                            block.Explode();
                        }
                    }
                    // Living enemies explode; an enemy's active web shot is switched off and then
                    // told it hit, so no web is left in flight during Ending.
                    foreach (Enemy enemy in Enemies)
                    {
                        if (enemy.Health > 0)
                        {
                            enemy.Explode();
                        }
                        if (enemy.SpiderWebShot != null && enemy.SpiderWebShot.Active)
                        {
                            enemy.SpiderWebShot.Active = false;
                            enemy.SpiderWebShot.Hit();
                        }
                    }

                    if (Program.Paused)
                    {
                        // Paused with a fresh press of B: the level number goes back to 1 and
                        // StartLevel rebuilds level 1 and clears the totals before the game mode
                        // switches to the main menu.
                        if (ButtonBPressed())
                        {
                            Program.SoundBank.PlayCue("MenuSelected");
                            LevelNumber = 1;
                            StartLevel(content);
                            Program.CurrentGameMode = Game1.GameMode.MainMenu;
                        }
                    }
                    break;

                case LevelState.Ending:
                    // During Ending enemies only animate; they do not move or act.
                    UpdateEnemiesAnimations();

                    // Either the five-second countdown running out or a fresh press of X starts
                    // the next level early.
                    if (levelEndTimer <= 0 || ButtonXPressed())
                    {
                        // The number is raised before StartLevel, so the new number is not 1 and
                        // this level's counters are added to the totals there.
                        LevelNumber++;
                        StartLevel(content);
                    }
                    else
                    {
                        levelEndTimer -= Program.ElapsedTime;
                    }
                    break;

                // In GameOver the caterpillar and enemies keep moving, but no end-of-level check
                // runs.
                case LevelState.GameOver:
                    UpdateCaterpillar();
                    UpdateEnemies();
                    break;
            }
        }

        private void SetGrade()
        {
            // The bonus is rebuilt from zero out of four parts: deaths, hit rate, kill rate and
            // time. The total ranges from 150 to 1150.
            levelBonusScore = 0;

            // No deaths gives 250, one 200, two 100, three or more nothing.
            if (Deaths == 0)
            {
                levelBonusScore += 250;
            }
            else if (Deaths == 1)
            {
                levelBonusScore += 200;
            }
            else if (Deaths == 2)
            {
                levelBonusScore += 100;
            }

            // The brackets use strict greater-than, so exactly 90 percent earns 250, not 300. With
            // no shots fired, zero hits gives 0 / 0, which is NaN and fails every test, so it
            // lands in the 50 bracket; hits with zero shots give infinity and 300.
            float hitPercent = ((float)ShotsHit / (float)ShotsFired) * 100;

            if (hitPercent > 90)
            {
                levelBonusScore += 300;
            }
            else if (hitPercent > 80)
            {
                levelBonusScore += 250;
            }
            else if (hitPercent > 70)
            {
                levelBonusScore += 200;
            }
            else if (hitPercent > 60)
            {
                levelBonusScore += 150;
            }
            else if (hitPercent > 50)
            {
                levelBonusScore += 100;
            }
            else
            {
                levelBonusScore += 50;
            }

            // Same brackets as the hit rate. EnemiesSpawned counts caterpillar pieces only, so
            // killing 18 of a 20-piece level is 90 percent and earns 250, while 19 of 20 earns
            // 300.
            float killedPercent = ((float)EnemiesKilled / (float)EnemiesSpawned) * 100;

            if (killedPercent > 90)
            {
                levelBonusScore += 300;
            }
            else if (killedPercent > 80)
            {
                levelBonusScore += 250;
            }
            else if (killedPercent > 70)
            {
                levelBonusScore += 200;
            }
            else if (killedPercent > 60)
            {
                levelBonusScore += 150;
            }
            else if (killedPercent > 50)
            {
                levelBonusScore += 100;
            }
            else
            {
                levelBonusScore += 50;
            }

            // Time brackets are below 10, 20, TOO_SLOW_TIME (30), 40 and 50 seconds, worth 300
            // down to 100, and 50 for anything longer.
            if (Time < 10)
            {
                levelBonusScore += 300;
            }
            else if (Time < 20)
            {
                levelBonusScore += 250;
            }
            else if (Time < TOO_SLOW_TIME)
            {
                levelBonusScore += 200;
            }
            else if (Time < 40)
            {
                levelBonusScore += 150;
            }
            else if (Time < 50)
            {
                levelBonusScore += 100;
            }
            else
            {
                levelBonusScore += 50;
            }

            // Thresholds are strict: 1050 gives a, exactly 1000 gives b. Example: 0 deaths (250),
            // 46 of 50 hits at 92 percent (300), 18 of 20 kills (250) and 12.5 seconds (250) total
            // 1050, an a.
            if (levelBonusScore > 1000)
            {
                LevelGrade = "a";
            }
            else if (levelBonusScore > 900)
            {
                LevelGrade = "b";
            }
            else if (levelBonusScore > 800)
            {
                LevelGrade = "c";
            }
            else if (levelBonusScore > 700)
            {
                LevelGrade = "d";
            }
            else
            {
                LevelGrade = "f";
            }

            // The bonus is added to the player's score before SetRank reads it, so the rank
            // reflects the score including this level's bonus.
            Program.CurrentPlayer.Score += levelBonusScore;
            SetRank();
        }

        public void SetRank()
        {
            // Ranks use greater-or-equal thresholds on the player's score: 45,000 gives Katydid,
            // exactly 50,000 gives Hornet, and anything under 5,000 gives Grub.
            if (Program.CurrentPlayer.Score >= 100000)
            {
                rank = "Bad Caterpillar";
            }
            else if (Program.CurrentPlayer.Score >= 90000)
            {
                rank = "Tarantula";
            }
            else if (Program.CurrentPlayer.Score >= 80000)
            {
                rank = "Scorpian";
            }
            else if (Program.CurrentPlayer.Score >= 70000)
            {
                rank = "Praying Mantis";
            }
            else if (Program.CurrentPlayer.Score >= 60000)
            {
                rank = "Dragon Fly";
            }
            else if (Program.CurrentPlayer.Score >= 50000)
            {
                rank = "Hornet";
            }
            else if (Program.CurrentPlayer.Score >= 40000)
            {
                rank = "Katydid";
            }
            else if (Program.CurrentPlayer.Score >= 30000)
            {
                rank = "Stick Bug";
            }
            else if (Program.CurrentPlayer.Score >= 20000)
            {
                rank = "Mosquito";
            }
            else if (Program.CurrentPlayer.Score >= 10000)
            {
                rank = "Worm";
            }
            else if (Program.CurrentPlayer.Score >= 5000)
            {
                rank = "Dung Beatle";
            }
            else
            {
                rank = "Grub";
            }
        }

        private void UpdateItems()
        {
            // Each pooled item updates every frame, whether active or not.
            foreach (Item i in Items)
            {
                i.Update();
            }
        }

        /// <summary>
        /// Logic for the caterpillar.
        /// </summary>
        private void UpdateCaterpillar()
        {
            // Pieces are updated one by one in list order, and each one moves by itself; no
            // position is copied from a neighbor.
            for (int i = 0; i < CaterpillarPieces.Count; i++)
            {
                // A piece waiting to respawn ends the whole pass: pieces before it in the list
                // were already updated this frame, and pieces after it are not.
                if (CaterpillarPieces[i].WaitingRespawn)
                {
                    return;
                }

                // HitTimer counts down even for dead or frozen pieces, so the hit texture ends on
                // time either way.
                if (CaterpillarPieces[i].HitTimer > 0)
                {
                    CaterpillarPieces[i].HitTimer -= Program.ElapsedTime;
                }

                // Only living pieces move, and none move while FreezeTimer is positive.
                if (CaterpillarPieces[i].Health > 0 && Program.FreezeTimer <= 0)
                {
                    if (!CaterpillarPieces[i].MoveVerticle)
                    {
                        // X movement.
                        if (CaterpillarPieces[i].MoveLeft)
                        {
                            // Each step is a fixed MOVE_DISTANCE of 4 pixels per Update call, not
                            // scaled by ElapsedTime, so movement speed follows the update rate.
                            CaterpillarPieces[i].Position.X -= MOVE_DISTANCE;

                            // On reaching the left edge the piece is clamped to 0 and always
                            // turns right. If the cell below overlaps its own full rectangle it
                            // stays horizontal. Otherwise it starts a one-row vertical move.
                            if (CaterpillarPieces[i].Position.X < 0)
                            {
                                CaterpillarPieces[i].Position.X = 0;
                                // Left side of the screen, test if any other piece is blocking.
                                Rectangle lowRectangle = new Rectangle((int)CaterpillarPieces[i].Position.X, (int)CaterpillarPieces[i].Position.Y + 16, 16, 16);
                                // FullRectangle comes from CaterpillarPiece; lowRectangle is the
                                // 16 by 16 cell directly below the clamped position.
                                Rectangle fullRectangle = CaterpillarPieces[i].FullRectangle;
                                if (fullRectangle.Intersects(lowRectangle))
                                {
                                    CaterpillarPieces[i].MoveLeft = false;
                                }
                                else
                                {
                                    CaterpillarPieces[i].MoveLeft = false;
                                    CaterpillarPieces[i].MoveVerticle = true;
                                    CaterpillarPieces[i].MovedDistance = 0;

                                    // Only the turns made while moving left use Reverse: a pending
                                    // Reverse is cleared and flips MoveDown once, so the next
                                    // vertical step goes the other way.
                                    if (CaterpillarPieces[i].Reverse)
                                    {
                                        CaterpillarPieces[i].Reverse = false;
                                        CaterpillarPieces[i].MoveDown = !CaterpillarPieces[i].MoveDown;
                                    }
                                }
                            }
                            else
                            {
                                // Turn around when running into a block.
                                foreach (Block currentBlock in Blocks)
                                {
                                    // Dead blocks are ignored, and the first living block that
                                    // overlaps decides the turn; the loop breaks after it.
                                    if (currentBlock.Health > 0)
                                    {
                                        if (currentBlock.CollissionRectangle.Intersects(CaterpillarPieces[i].FullRectangle))
                                        {
                                            // The piece is placed one pixel past the block's right
                                            // edge: with a block at x 64 and width 16 it goes to
                                            // 81.
                                            CaterpillarPieces[i].Position.X = currentBlock.Position.X + currentBlock.Width + 1;

                                            Rectangle lowRectangle = new Rectangle((int)CaterpillarPieces[i].Position.X, (int)CaterpillarPieces[i].Position.Y + 16, 16, 16);
                                            Rectangle fullRectangle = CaterpillarPieces[i].FullRectangle;

                                            if (fullRectangle.Intersects(lowRectangle))
                                            {
                                                CaterpillarPieces[i].MoveLeft = false;
                                                break;
                                            }
                                            else
                                            {
                                                CaterpillarPieces[i].MoveLeft = false;
                                                CaterpillarPieces[i].MoveVerticle = true;
                                                CaterpillarPieces[i].MovedDistance = 0;

                                                if (CaterpillarPieces[i].Reverse)
                                                {
                                                    CaterpillarPieces[i].Reverse = false;
                                                    CaterpillarPieces[i].MoveDown = !CaterpillarPieces[i].MoveDown;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Moving right mirrors moving left, but neither the edge turn nor the
                            // block turn here reads Reverse.
                            CaterpillarPieces[i].Position.X += MOVE_DISTANCE;

                            // The right edge clamps the piece so its right side meets
                            // MaxXPosition: a 16-pixel-wide piece stops at MaxXPosition - 16.
                            if (CaterpillarPieces[i].Position.X > Program.MaxXPosition - CaterpillarPieces[i].Width)
                            {
                                CaterpillarPieces[i].Position.X = Program.MaxXPosition - CaterpillarPieces[i].Width;

                                Rectangle lowRectangle = new Rectangle((int)CaterpillarPieces[i].Position.X, (int)CaterpillarPieces[i].Position.Y + 16, 16, 16);
                                Rectangle fullRectangle = CaterpillarPieces[i].FullRectangle;

                                if (fullRectangle.Intersects(lowRectangle))
                                {
                                    CaterpillarPieces[i].MoveLeft = true;
                                }
                                else
                                {
                                    CaterpillarPieces[i].MoveLeft = true;
                                    CaterpillarPieces[i].MoveVerticle = true;
                                    CaterpillarPieces[i].MovedDistance = 0;
                                }
                            }
                            else
                            {
                                foreach (Block currentBlock in Blocks)
                                {
                                    if (currentBlock.Health > 0)
                                    {
                                        Rectangle collissionRectangle = currentBlock.CollissionRectangle;
                                        if (collissionRectangle.Intersects(CaterpillarPieces[i].FullRectangle))
                                        {
                                            // The piece is placed flush against the block's left
                                            // side: with a block at x 64 and a 16-pixel piece it
                                            // goes to 48.
                                            CaterpillarPieces[i].Position.X = currentBlock.Position.X - CaterpillarPieces[i].Width;

                                            Rectangle lowRectangle = new Rectangle((int)CaterpillarPieces[i].Position.X, (int)CaterpillarPieces[i].Position.Y + 16, 16, 16);

                                            if (CaterpillarPieces[i].FullRectangle.Intersects(lowRectangle))
                                            {
                                                CaterpillarPieces[i].MoveLeft = true;
                                                break;
                                            }
                                            else
                                            {
                                                CaterpillarPieces[i].MoveLeft = true;
                                                CaterpillarPieces[i].MoveVerticle = true;
                                                CaterpillarPieces[i].MovedDistance = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A vertical move covers one 16-pixel row and then returns to horizontal
                        // movement in the direction already set at the turn.
                        if (CaterpillarPieces[i].MoveDown)
                        {
                            CaterpillarPieces[i].Position.Y += MOVE_DISTANCE;

                            // Distance counts only once the piece is below y = 0. Example:
                            // starting at -8, the steps go to -4 and 0 without counting, then 4,
                            // 8, 12 and 16 count, so the move ends at y = 16.
                            if (CaterpillarPieces[i].Position.Y > 0)
                            {
                                CaterpillarPieces[i].MovedDistance += MOVE_DISTANCE;
                            }

                            // Reaching the bottom limit, MaxYPosition - Height + 16, clamps the
                            // piece, turns vertical travel upward and restarts the distance count.
                            if (CaterpillarPieces[i].Position.Y > Program.MaxYPosition - CaterpillarPieces[i].Height + 16)
                            {
                                CaterpillarPieces[i].Position.Y = Program.MaxYPosition - CaterpillarPieces[i].Height + 16;
                                CaterpillarPieces[i].MoveDown = false;
                                CaterpillarPieces[i].MovedDistance = 0;
                            }
                            // The move ends on exactly 16, which works only because MOVE_DISTANCE
                            // divides 16; with 4 it takes four steps. A step size that does not
                            // divide 16 would never hit 16 exactly.
                            if (CaterpillarPieces[i].MovedDistance == 16)
                            {
                                CaterpillarPieces[i].MovedDistance = 0;
                                CaterpillarPieces[i].MoveVerticle = false;
                            }

                        }
                        else if (!CaterpillarPieces[i].MoveDown)
                        {
                            CaterpillarPieces[i].Position.Y -= MOVE_DISTANCE;

                            // Moving up counts every step, including those that take y below zero
                            // before the clamp.
                            CaterpillarPieces[i].MovedDistance += MOVE_DISTANCE;

                            // Passing the top edge clamps the piece to 0, turns vertical travel
                            // downward and restarts the count.
                            if (CaterpillarPieces[i].Position.Y < 0)
                            {
                                CaterpillarPieces[i].Position.Y = 0;
                                CaterpillarPieces[i].MoveDown = true;
                                CaterpillarPieces[i].MovedDistance = 0;
                            }

                            if (CaterpillarPieces[i].MovedDistance == 16)
                            {
                                CaterpillarPieces[i].MovedDistance = 0;
                                CaterpillarPieces[i].MoveVerticle = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logic for enemies.
        /// </summary>
        private void UpdateEnemies()
        {
            foreach (Enemy currentEnemy in Enemies)
            {
                // Each enemy runs its own full update; this method adds no order rule beyond list
                // order.
                currentEnemy.Update();
            }
        }

        private void UpdateEnemiesAnimations()
        {
            foreach (Enemy currentEnemy in Enemies)
            {
                // Used during Ending so enemies keep animating without moving or acting.
                currentEnemy.UpdateAnimation();
            }
        }

        private bool ButtonBPressed()
        {
            GamePadButtons buttons = Program.CurrentGamePadState.Buttons;

            // A press counts only on the frame the button goes down: pressed now and not pressed
            // in the previous frame's state. Holding B therefore triggers once.
            if (buttons.B == ButtonState.Pressed &&
                Program.PreviousGamePadState.Buttons.B != ButtonState.Pressed)
            {
                return true;
            }

            // The keyboard B key is checked the same way, as a fallback when the gamepad shows no
            // fresh press.
            if (Program.CurrentKeyboardState.IsKeyDown(Keys.B) &&
              Program.PreviousKeyboardState.IsKeyUp(Keys.B))
            {
                return true;
            }
            return false;
        }

        private bool ButtonXPressed()
        {
            GamePadButtons buttons = Program.CurrentGamePadState.Buttons;

            // Same edge detection as ButtonBPressed, for the gamepad X button and then the X key;
            // Ending uses it to skip the countdown.
            if (buttons.X == ButtonState.Pressed &&
                Program.PreviousGamePadState.Buttons.X != ButtonState.Pressed)
            {
                return true;
            }

            if (Program.CurrentKeyboardState.IsKeyDown(Keys.X) &&
              Program.PreviousKeyboardState.IsKeyUp(Keys.X))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
