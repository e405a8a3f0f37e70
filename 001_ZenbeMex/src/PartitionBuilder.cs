/// <summary>
/// Initialize must be called before Split, which reads the two sizes and the random source it
/// stores. Split computes two numbers from them and derives a third from that pair. It returns the
/// first and third.
/// </summary>
internal sealed class PartitionBuilder
    {
        public PartitionBuilder() { }

        private int firstSize;

        private int secondSize;

        private RandomSource3 random;

        public void Initialize(int x, int y, RandomSource3 c)
        {
            firstSize = x;
            secondSize = y;
            random = c;
        }

        public DualKeyPair Split()
        {
            BigNumber[] range = SplitHelper.Compute(firstSize, secondSize, random);
            BigNumber r1 = range[0];
            BigNumber r2 = range[1];
            BigNumber r3 = SplitHelper.Compute(r1, r2, random);
            return new DualKeyPair(r1, r3);
        }
    }
