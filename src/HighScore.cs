/*
 * Holds one high-score entry and converts it to and from a single semicolon-separated text line of
 * name, score, levels and date; sorting a list of entries with CompareTo puts the highest score
 * first.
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
    public class HighScore : IComparable<HighScore>
    {
        public string Name;
        public float Score;
        public DateTime ScoreDate;
        public int Levels;

        public string Encode()
        {
            // Field order here must match the positions Decode reads: 0 name, 1 score, 2 levels, 3
            // date. Score and date are formatted with the current culture, and Decode parses them
            // with the current culture as well.
            return
                string.Format("{0};{1};{2};{3}", Name, Score, Levels, ScoreDate);
        }

        public int CompareTo(HighScore other)
        {
            if (this.Score > other.Score)
            {
                return -1;
            }
            else if (this.Score < other.Score)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public void Decode(string thisScoreString)
        {
            try
            {
                // If a field is missing or fails to parse, the exception is swallowed: fields
                // assigned before the failing one keep their new values and the rest keep whatever
                // they held before.
                string[] data = thisScoreString.Split(new char[] { ';' });

                Name = data[0];
                Score = float.Parse(data[1]);
                Levels = Convert.ToInt32(data[2]);
                ScoreDate = Convert.ToDateTime(data[3]);
            }
            catch (Exception) { }
        }
    }
}
