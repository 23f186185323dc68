using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Whole numbers from min to max, both included. A unique draw gives no value twice until every
    /// value of the range has come, then starts again; the rule can refuse values.
    /// </summary>
    public class Randomizer
    {
        public RandomizerRule randomRule;

        private readonly int min;
        private readonly int max;
        private readonly bool unique;
        private readonly HashSet<int> left = new HashSet<int>();

        public Randomizer(int min, int max, bool unique = true) : this(min, max, unique, new RandomizerRule())
        {
        }

        private Randomizer(int min, int max, bool unique, RandomizerRule rule)
        {
            this.min = min;
            this.max = max;
            this.unique = unique;
            randomRule = rule;
        }

        public static Randomizer CreateRandomizer<T>(int min, int max, bool unique = true) where T : RandomizerRule, new()
        {
            return new Randomizer(min, max, unique, new T());
        }

        public int getRandom()
        {
            return getRandom(unique);
        }

        public int getRandom(bool unique)
        {
            List<int> candidates = draw(unique);
            if (candidates.Count == 0)
            {
                // Only the value the rule refuses is left: the unique round starts again.
                left.Clear();
                candidates = draw(true);
            }
            int value = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            if (unique)
            {
                left.Remove(value);
            }
            randomRule.lastBlock = value;
            randomRule.drawn = true;
            return value;
        }

        private List<int> draw(bool unique)
        {
            if (unique && left.Count == 0)
            {
                for (int i = min; i <= max; i++)
                {
                    left.Add(i);
                }
            }
            List<int> candidates = new List<int>();
            for (int i = min; i <= max; i++)
            {
                if ((!unique || left.Contains(i)) && randomRule.allows(i, min, max))
                {
                    candidates.Add(i);
                }
            }
            return candidates;
        }
    }

    /// <summary>
    /// Lets every value through and remembers the last one drawn.
    /// </summary>
    public class RandomizerRule
    {
        internal int lastBlock;
        internal bool drawn;

        public int getLastBlock()
        {
            return lastBlock;
        }

        internal virtual bool allows(int value, int min, int max)
        {
            return true;
        }
    }

    public static class RandomizerRules
    {
        /// <summary>
        /// Never the same value twice in a row where the range holds more than one.
        /// </summary>
        public class SemiRandom : RandomizerRule
        {
            internal override bool allows(int value, int min, int max)
            {
                bool repeat = drawn && value == lastBlock && max > min;
                return !repeat;
            }
        }
    }
}
