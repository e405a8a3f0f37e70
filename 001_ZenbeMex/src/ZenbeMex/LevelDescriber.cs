/*
 * Turns a short level into display text from StringTable2. Levels 1 and 2 have their own strings
 * and any other value gets a shared fallback; IsValidLevel accepts exactly those two levels.
 */
namespace ZenbeMex
{
    internal abstract class LevelDescriber
    {
        protected LevelDescriber()
        {
        }

        public static string DescribeLevel(short level)
        {
            switch (level)
            {
                case 1:
                    return StringTable2.Lookup(-2077826220);
                case 2:
                    return StringTable2.Lookup(-2077826180);
                default:
                    return StringTable2.Lookup(-2076496570);
            }
        }

        public static string DescribeLevelWithValue(short level)
        {
            // The raw number is placed between two fixed table strings after the description, so
            // level 7 yields the fallback text followed by the wrapped 7.
            return DescribeLevel(level) + StringTable2.Lookup(-2076844192) + level.ToString() + StringTable2.Lookup(-2076844136);
        }

        public static bool IsValidLevel(short level)
        {
            return level switch
            {
                2 => true,
                1 => true,
                _ => false,
            };
        }
    }
}
