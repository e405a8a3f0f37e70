/*
 * Gives a style's pause-after and pause-before CSS lengths, each fetched from the base by property
 * id and returned as WeightedOwner.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed partial class PauseStyle : StyleBase {
    internal static PauseStyle Create(CssStyle style) {
        return new PauseStyle(style);
    }

    public WeightedOwner GetPauseAfter() {
        CssLength length = dpqv(CssProperty.PauseAfter);
        return length;
    }

    public WeightedOwner GetPauseBefore() {
        CssLength length = dpqv(CssProperty.PauseBefore);
        return length;
    }
}
