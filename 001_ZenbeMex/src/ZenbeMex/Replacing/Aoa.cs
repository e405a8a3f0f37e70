/*
 * Base for subclasses that edit a Hoa character buffer built over a Goa source; subclasses
 * implement Aoa1RIc.
 */
namespace ZenbeMex.Replacing
{
    internal abstract class Aoa
    {
        protected Aoa(Goa source)
        {
            alt = source;
            alu = new Hoa(alt);
        }

        internal abstract void Aoa1RIc();

        /// <summary>
        /// e passes the same index for both positions.
        /// </summary>
        protected void d(char character, int index, int nextIndex)
        {
            alu[index] = character;
            alu.j(nextIndex);
        }

        protected void e(char character, int index)
        {
            d(character, index, index);
        }

        protected Goa alt;
        protected Hoa alu;
    }
}
