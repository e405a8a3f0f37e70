/*
 * Wraps one m5 value as a Raa: b() hands it out, Raa1RIb clones the wrapper with its own m5, and
 * Raa1RIa turns the m5's h() value into an Ow.
 */
namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal sealed class Taa : Raa
    {
        /// <summary>
        /// Internal.
        /// </summary>
        internal Taa() : this(new m5())
        {
        }

        private m5 data = new m5();

        internal Taa(m5 data)
        {
            this.data = data;
        }

        internal override Raa Raa1RIb()
        {
            // MemberwiseClone leaves the copy sharing data with this instance, so the copy's field
            // is replaced with data.b(); a null data stays null.
            Taa copy = (Taa)this.MemberwiseClone();
            if (this.data != null)
            {
                copy.data = this.data.b();
            }
            return copy;
        }

        internal override Bw Raa1RIa()
        {
            return new Ow(this.data.h());
        }

        internal m5 b()
        {
            return this.data;
        }
    }
}
