/*
 * Implements a ReplaceRule keyed by a number. GetKey formats the number with NumberFormatter3.dxgm
 * and 11. The old value places that key between two table strings. The new value appends the sum
 * of the base's GetLength and GetLimit, formatted with dxgp.
 */
namespace ZenbeMex.Internal
{
    using System.Linq;

    internal sealed class NumberedLabel : ReplaceRule
    {
        private readonly int number;

        internal NumberedLabel(int value)
        {
            number = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override string GetKey()
        {
            return NumberFormatter3.dxgm(number, 11);
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected override string GetOldValue()
        {
            // Builds on GetKey, so the key and the old value always use the same formatting.
            return StringTable2.Lookup(-2076252428) + GetKey() + StringTable2.Lookup(-2076873935);
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected override string GetNewValue()
        {
            return StringTable2.Lookup(-2076252441) + NumberFormatter3.dxgp(GetLength() + GetLimit());
        }
    }
}
