/// <summary>
/// Parses the command whose code is the byte value of '&gt;' (62). TryMatch returns a new instance
/// only for that code. TryParse reads at most one value from the point enumerator and updates only
/// the Y coordinate.
/// </summary>
internal sealed class PltPlotCommand4 : CommandParserBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetCommandCode()
    {
        return System.Convert.ToByte('>');
    }

    internal override bool TryParse(
        System.Collections.Generic.IEnumerator<ByteFlagValue> epts,
        NumberDecoder fn,
        ref int prevX,
        ref int prevY,
        ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties)
    {
        // A missing or exhausted enumerator counts as success. A null or enabled current entry, or
        // a missing decoder, counts as failure before any decoding is done.
        if (epts == null)
        {
            return true;
        }

        if (!epts.MoveNext())
        {
            return true;
        }

        if (epts.Current == null)
        {
            return false;
        }

        if (epts.Current.IsEnabled())
        {
            return false;
        }

        if (fn == null)
        {
            return false;
        }

        var callbackPointY = double.NaN;
        var isPenDown = fn.TryDecodeValue(epts, prevY, out callbackPointY);
        // prevY changes only when the decoder produced a number. The cast truncates toward zero,
        // so 3.7 becomes 3 and -3.7 becomes -3. The method returns the decoder's own result.
        if (!double.IsNaN(callbackPointY))
        {
            prevY = (int) callbackPointY;
        }

        return isPenDown;
    }

    protected override bool TryMatch(int code, out CommandParserBase obj)
    {
        obj = null;
        var lContext = this;
        if (lContext.GetCommandCode() != code)
        {
            return false;
        }

        obj = new PltPlotCommand4();
        return true;
    }
}
