/*
 * Loads and evaluates a curve entry made of float samples. Load reads and checks the header,
 * Evaluate maps an input through the samples, and IsIdentity reports whether the curve leaves
 * inputs unchanged.
 */
namespace Aspose.Drawing.Imaging
{
    internal sealed class GammaCurve : ColorEntry
    {
        #region Constructor

        public GammaCurve()
        {
        }

        #endregion

        #region Methods
        public override void Load(BinaryStreamReader reader)
        {
            this.signature = (ChunkType)reader.ReadUInt32();
            this.ValidateHeader();
            this.reserved = reader.ReadUInt32();

            uint count = reader.ReadUInt32();
            // The count must fit in an int because ReadFloats takes one.
            if (count > int.MaxValue)
            {
                throw new InvalidSignatureException();
            }
            this.values = reader.ReadFloats((int)count);
        }

        public override float Evaluate(float input)
        {
            input = ProfileClassNames.Clamp(input);

            int count = this.values.Length;
            // No samples means identity. A single sample, scaled by 255.99609375, becomes the
            // exponent of a power curve.
            if (count == 0)
            {
                return input;
            }

            if (count == 1)
            {
                return (float)System.Math.Pow(input, this.values[0] * 255.99609375);
            }

            float[] table = this.values;
            int lastIndex = count - 1;
            // With five samples and input 0.6, lastIndex is 4 and the position is 2.4, so sample 2
            // is blended 40 percent of the way toward sample 3, and the result is capped at 1.
            int index = (int)(input * lastIndex);
            if (index != lastIndex)
            {
                float fraction = input * lastIndex - index;
                float lower = table[index];
                float result = lower + ((table[index + 1] - lower) * fraction);
                if (result > 1)
                {
                    result = 1;
                }

                return result;
            }

            // An input that lands exactly on the last sample returns that sample directly, which
            // avoids reading past the end.
            return table[index];
        }

        public override bool IsIdentity()
        {
            if (this.GetValues().Length == 0)
            {
                return true;
            }

            if (this.GetValues().Length == 1)
            {
                return ProfileClassNames.IsUnity(this.values[0] * 255.9961f);
            }

            float lastIndex = this.values.Length - 1;
            for (int i = 0; i < this.values.Length; i++)
            {
                // Each sample must lie within 1e-7 of an even ramp, so three samples must be 0,
                // 0.5 and 1.
                if (System.Math.Abs(this.values[i] - (i / lastIndex)) > 1e-7f)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void ValidateHeader()
        {
            if (this.signature != ChunkType.Curve)
            {
                throw new InvalidSignatureException();
            }
        }
        #endregion
    }
}
