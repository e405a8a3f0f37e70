/*
 * Builds a label from the formatted BoxType value followed by the literal text " }}".
 * AppendLiteral does no brace escaping, so both braces stay.
 */
using System.Runtime.CompilerServices;

internal sealed class UnitLabel : FlaggedRecord
{
    public string GetLabel()
    {
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(8, 1);
        defaultInterpolatedStringHandler.AppendFormatted(BoxType);
        defaultInterpolatedStringHandler.AppendLiteral(" }}");
        return defaultInterpolatedStringHandler.ToStringAndClear();
    }
}
