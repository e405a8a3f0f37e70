/*
 * Fixed named format whose name, flag and checkers are all set in its constructor: one checker for
 * TextSymbol014, plus ArrayBuilder.akzw.
 */
namespace ZenbeMex
{
    internal sealed class TextSymbolFormat : NamedFormat
    {
        internal TextSymbolFormat() : base(ZenbeMex.StringTable.cgza(1247102994), true, ZenbeMex.Value2.TextSymbol014, ArrayBuilder.alaj(new ZenbeMex.IFlagChecker[] { ArrayBuilder.alaj(ZenbeMex.Value2.TextSymbol014), ArrayBuilder.akzw }))
        {
        }
    }
}
