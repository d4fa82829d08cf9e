/*
 * Keeps the leaderboard as an ordered collection of HighScore entries, draws up to ten rows of it,
 * and saves and loads it as a text file in the game's storage container. LoadHighScore either
 * decodes one entry per non-empty line of that file or, when the file is absent, adds ten default
 * entries. SaveHighScores sorts the list, trims it to ten entries and writes each entry's Encode
 * output on its own line. Both open the container through OpenContainer, which blocks until the
 * storage device answers, and both skip storage when Program.Device is null. Draw reads the same
 * Items list these methods fill and reorder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Collections.ObjectModel;

namespace BadCaterpillar
{
    /// <summary>
    /// Deriving from Collection supplies the indexer, Count and the protected Items list used
    /// throughout. Entries stay in insertion order until SortHighScores reorders them.
    /// </summary>
    public class HighScores : System.Collections.ObjectModel.Collection<HighScore>
    {
        private const int MAX_SCORES = 100; //Max number of scores to keep after sorting
        private const int SCORE_DISPLAY_COUNT = 10; //The number of scores displayed at a time on screen.
        /// <summary>
        /// Rank numbers on screen are this index plus one. Only the constructor sets it here, so
        /// the view always starts at rank 1.
        /// </summary>
        private int startingDisplayScore; //The index for the current start of the scores to display in the list box

        public HighScores()
        {
            startingDisplayScore = 0; //Start at the top of the leaderboard
        }

        //Draw the leaderboard to the screen
        public void Draw()
        {
            // Header labels sit at fixed pixel columns. The rows below reuse the same X values,
            // except Levels and Date, which are drawn at 820 and 950.
            Program.SpriteBatch.DrawString(Program.InGameUI, "#", new Vector2(150, 245), Color.White);
            Program.SpriteBatch.DrawString(Program.InGameUI, "Name", new Vector2(200, 245), Color.White);
            Program.SpriteBatch.DrawString(Program.InGameUI, "Score", new Vector2(450, 245), Color.White);
            Program.SpriteBatch.DrawString(Program.InGameUI, "Levels", new Vector2(800, 245), Color.White);
            Program.SpriteBatch.DrawString(Program.InGameUI, "Date", new Vector2(980, 245), Color.White);
            int top = 0;
            // Stops at whichever comes first, the end of the list or ten rows past
            // startingDisplayScore. With 4 entries and a start of 0, rows 0 to 3 are drawn. With
            // 25 entries and a start of 10, ranks 11 to 20 would be drawn. Each row sits 30 pixels
            // below the previous one, starting at Y 280.
            for (int scoreIndex = startingDisplayScore; scoreIndex < Count && scoreIndex < startingDisplayScore + SCORE_DISPLAY_COUNT; scoreIndex++)
            {
                Program.SpriteBatch.DrawString(Program.InGameUI, (scoreIndex + 1).ToString(), new Vector2(150, 280 + top * 30), Color.Yellow);
                Program.SpriteBatch.DrawString(Program.InGameUI, this[scoreIndex].Name, new Vector2(200, 280 + top * 30), Color.Yellow);
                StringBuilder pointsString = new StringBuilder();
                pointsString.Append(Convert.ToInt32(this[scoreIndex].Score).ToString());
                // Left-pads the score with zeros to eight characters, so 81750 is drawn as
                // 00081750. A value that already has eight or more digits is drawn unchanged.
                while (pointsString.Length < 8)
                {
                    pointsString.Insert(0, "0");
                }
                Program.SpriteBatch.DrawString(Program.InGameUI, pointsString, new Vector2(450, 280 + top * 30), Color.Yellow);
                StringBuilder levelsString = new StringBuilder();
                levelsString.Append(this[scoreIndex].Levels.ToString());
                // Same left padding to three characters, so 22 levels is drawn as 022.
                while (levelsString.Length < 3)
                {
                    levelsString.Insert(0, "0");
                }
                Program.SpriteBatch.DrawString(Program.InGameUI, levelsString, new Vector2(820, 280 + top * 30), Color.Yellow);
                Program.SpriteBatch.DrawString(Program.InGameUI, this[scoreIndex].ScoreDate.ToShortDateString(), new Vector2(950, 280 + top * 30), Color.Yellow);
                top++;
            }
        }

        //Save the highscores
        public void SaveHighScores()
        {
            try
            {
                // Sorting first means the trim below drops the entries that sort last, not
                // whichever were added last.
                SortHighScores(); //Sort highscores first
                if (Count > SCORE_DISPLAY_COUNT)
                {
                    // Removes from the end backwards until ten remain. With 12 entries, i runs 12
                    // then 11, removing indices 11 and 10. The saved file therefore holds at most
                    // ten entries, although SortHighScores keeps up to a hundred.
                    for (int i = Count; i > SCORE_DISPLAY_COUNT; i--)
                    {
                        Items.RemoveAt(i - 1);
                    }
                }
                // Without a storage device nothing is written, but the in-memory list has still
                // been sorted and trimmed.
                if (Program.Device != null)
                {
                    //Open the container
                    using (StorageContainer container = OpenContainer(Program.Device, "BadCaterpillar"))
                    {
                        //Get the full path for the save.
                        string filename = "HighScores.txt";

                        // FileMode.Create replaces any earlier file, so the file holds only the
                        // list written now.
                        using (Stream stream = container.OpenFile(filename, FileMode.Create))
                        {
                            string encodedScores = string.Empty;
                            foreach (HighScore score in Items)
                            {
                                // One entry per line is the layout LoadHighScore reads back with
                                // ReadLine.
                                encodedScores += score.Encode() + Environment.NewLine;
                            }
                            // Disposing the writer flushes the text to the stream before the
                            // container closes.
                            using (StreamWriter writer = new StreamWriter(stream))
                            {
                                writer.Write(encodedScores);
                            }
                        }
                    }
                }                
            }
            catch(Exception e)
            {
                e.ToString();
            }
        }
        /// <summary>
        /// Turns the asynchronous Begin/End container open into a blocking call. The calling thread
        /// waits on the handle and then ends the operation to get the container, which both callers
        /// dispose through using.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice,
                                              string saveGameName)
        {
            // Open a storage container.
            IAsyncResult result =
                storageDevice.BeginOpenContainer(saveGameName, null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            return container;
        }
        //Sorts the high scores from highest to lowest
        private void SortHighScores()
        {
            // Copies into a List so List.Sort can reorder the entries, then refills Items in that
            // order. The order itself comes from HighScore's own comparison.
            List<HighScore> scores = new List<HighScore>();
            foreach (HighScore score in Items)
            {
                scores.Add(score);
            }
            scores.Sort();
            Items.Clear();
            foreach (HighScore score in scores)
            {
                Items.Add(score);
            }
            
            // Entries past the first hundred are collected first and removed afterwards, so the
            // list does not shrink while it is being indexed. With 103 entries, indices 100 to 102
            // are collected.
            List<HighScore> removeList = new List<HighScore>();
            if (Items.Count > MAX_SCORES)
            {
                for (int i = MAX_SCORES; i < Items.Count; i++)
                {
                    removeList.Add(Items[i]);
                }
            }

            foreach (HighScore score in removeList)
            {
                Remove(score);
            }
        }

        /// <summary>
        /// Loads the current high
        /// scores from the high score file.
        /// </summary>
        public void LoadHighScore()
        {
            // An exception during loading ends the load quietly, keeping whatever entries had been
            // added before it.
            try
            {
                // With no device the collection is left exactly as it was.
                if (Program.Device != null)
                {
                    //Opens the storage device
                    using (StorageContainer container = OpenContainer(Program.Device, "BadCaterpillar"))
                    {
                        //Get the full path for the save.
                        string filename = "HighScores.txt";

                        // When no file exists yet, ten default entries are appended to whatever
                        // the collection already holds, and the method returns without writing
                        // them. They reach disk only when SaveHighScores runs.
                        if (!container.FileExists(filename))
                        {
                            //If we do not have a high score file, make one up.
                            HighScore highScore = new HighScore();
                            highScore.Levels = 22;
                            highScore.Name = "TopPlayer";
                            highScore.Score = 81750;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 10;
                            highScore.Name = "Bad";
                            highScore.Score = 70000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 9;
                            highScore.Name = "Cat";
                            highScore.Score = 60000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 8;
                            highScore.Name = "Bad";
                            highScore.Score = 50000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 7;
                            highScore.Name = "Cat";
                            highScore.Score = 40000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 6;
                            highScore.Name = "Bad";
                            highScore.Score = 30000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 5;
                            highScore.Name = "Cat";
                            highScore.Score = 15000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 4;
                            highScore.Name = "Bad";
                            highScore.Score = 12000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 3;
                            highScore.Name = "Cat";
                            highScore.Score = 10000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);

                            highScore = new HighScore();
                            highScore.Levels = 2;
                            highScore.Name = "Pizza";
                            highScore.Score = 5000;
                            highScore.ScoreDate = DateTime.Now;
                            Items.Add(highScore);
                            return;
                        }

                        using (Stream stream = container.OpenFile(filename, FileMode.Open))
                        {
                            string line = string.Empty;

                            StreamReader reader = new StreamReader(stream);
                            // Existing entries are cleared only after the file has opened, so a
                            // missing file never empties the list.
                            Items.Clear();
                            while((line = reader.ReadLine()) != null)
                            {
                                // Blank lines, such as one left after the final newline, are
                                // skipped. Every other line goes to HighScore.Decode, which
                                // defines the per-line format.
                                if (!string.IsNullOrEmpty(line))
                                {
                                    HighScore highScore = new HighScore();
                                    highScore.Decode(line);
                                    Items.Add(highScore);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
