/*
 * PLT command handler for '<', which is byte 60. TryMatch returns a fresh handler for that code,
 * and TryParse calls aual(false) on the current line properties.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed class LessThanTokenHandler : CommandParserBase
{
    internal override int GetCommandCode()
    {
        return Convert.ToByte('<');
    }

    internal override bool TryParse(IEnumerator<ByteFlagValue> values, NumberDecoder decoder, ref int x, ref int y, PltParser.PltPlotProperties properties)
    {
        if (properties == null)
        {
            // With null properties nothing changes and the result is true, while a handled command
            // returns false.
            return true;
        }

        properties.GetLineProperties().aual(false);
        return false;
    }

    protected override bool TryMatch(int code, out CommandParserBase parser)
    {
        parser = null;
        if (GetCommandCode() != code)
        {
            return false;
        }

        parser = new LessThanTokenHandler();
        return true;
    }
}
