/*
 * Holds an empirical distribution of game lengths: num_turns lists turn counts in ascending order
 * and rfs gives their relative frequencies, which are normalized into a cumulative distribution.
 * The constructor also tabulates a weight for each turn. getSample draws a random turn count from
 * the distribution, optionally shifted by whole positions.
 */
using System;

namespace mtg3
{
    public class PMFTurnPicker
    {
        int N;
        int[] num_turns;
        int[] rfs;
        double[] cdfs;
        /// <summary>
        /// A single generator shared by all instances.
        /// </summary>
        public static Random rnd = new Random();
        double[] turn_weights;

        public PMFTurnPicker(int[] num_turns, int[] rfs)
        {
            this.N = num_turns.Length;
            this.num_turns = num_turns;
            this.rfs = rfs;
            // num_turns and rfs must have the same length, and rfs must sum to more than zero.
            double sum = 0;
            foreach (int rf in rfs)
            {
                sum += rf;
            }
            cdfs = new double[num_turns.Length];
            for (int u = 0; u < this.N; u++)
            {
                cdfs[u] = rfs[u] / sum;
            }
            for (int u = 1; u < this.N; u++)
            {
                cdfs[u] = cdfs[u] + cdfs[u - 1];
            }

            int minTurn = this.num_turns[0];
            int maxTurn = this.num_turns[this.num_turns.Length - 1];
            turn_weights = new double[maxTurn + 1];
            turn_weights[0] = 0;
            for (int z = 1; z <= maxTurn; z++)
            {
                // turn_weights[z] is the chance that a sampled game lasts at least z turns.
                // Example: turns {3,5,7} with frequencies {1,1,2} give cdfs {.25,.5,1}, so the
                // weights are 1 for turns 1 to 3, .75 for turns 4 and 5, and .5 for turns 6 and 7.
                // The while loop finds the first listed turn not below z; q is at least 1 here
                // because num_turns[0] < z.
                if (z <= minTurn)
                {
                    turn_weights[z] = 1;
                }
                else
                {
                    int q = 0;
                    while (num_turns[q] < z)
                    {
                        q++;
                    }
                    turn_weights[z] = 1 - cdfs[q - 1];
                }
            }
        }

        public int getNumTurns()
        {
            return num_turns[num_turns.Length - 1];
        }

        public double getTurnWeight(int turn_num)
        {
            return turn_weights[turn_num];
        }

        public int getSample(int offset = 0)
        {
            double val = rnd.NextDouble();
            // Picks the first position whose cumulative value reaches val, then moves it by
            // offset, clamped to the ends of the list. If no position matches, b ends at N and the
            // clamp returns the last turn. Example: with the distribution above, val 0.6 gives 7,
            // or 5 with offset -1.
            int b = 0;
            for (; b < this.N; b++)
            {
                if (val <= cdfs[b])
                {
                    break;
                }
            }
            if (b + offset >= 0 && b + offset < this.N)
            {
                return num_turns[b + offset];
            }
            else if (b + offset < 0)
            {
                return num_turns[0];
            }
            else
            {
                return num_turns[N - 1];
            }
        }
    }
}
