/*
 * Both names prepend the same string-table prefix to a value from byrp(): zrw() for the primary
 * name and axsx() for the secondary name.
 */
using System.Windows;
namespace ZenbeMex
{
    internal sealed class PrefixedEncodingName : ihc
    {
        public PrefixedEncodingName(Criterion certificate) : base(certificate) { }

        internal override string PrefixedPrimaryName()
        {
            return StringTable.cgza(1247614686) + byrp().zrw();
        }

        internal override string PrefixedSecondaryName()
        {
            return StringTable.cgza(1247614686) + byrp().axsx();
        }
    }
}
