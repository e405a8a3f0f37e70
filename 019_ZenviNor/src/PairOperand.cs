    internal sealed partial class PairOperand : Transformer
    {
        /// <summary>
        /// -6 is the only level the second TryCreate accepts.
        /// </summary>
        internal override int GetLevel()
        {
            return -6;
        }

        /// <summary>
        /// Copies the weight and count from another PairOperand. Any other source type, including
        /// null, returns false with result null.
        /// </summary>
        protected override bool TryCreate(Transformer source, out Transformer result)
        {
            result = null;
            PairOperand other = source as PairOperand;
            if (other == null)
            {
                return false;
            }

            result = new PairOperand(other.GetWeight(), other.GetCount());
            return true;
        }

        /// <summary>
        /// Builds a new operand from the given weight and count only when level matches GetLevel.
        /// </summary>
        protected override bool TryCreate(int level, double weight, int count, out Transformer result)
        {
            result = null;
            if (level != GetLevel())
            {
                return false;
            }

            result = new PairOperand(weight, count);
            return true;
        }
    }
