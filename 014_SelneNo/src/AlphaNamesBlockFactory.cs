/*
 * Builds an alpha-name resource from a raw data block, reporting type code 1045. Empty data gives
 * an empty name string and is not decoded.
 */
using System;

[Tag]
internal sealed class AlphaNamesBlockFactory : ChannelInfoBase
{
    public int TypeCode() { return 1045; }

    public PsdResource CreateBlock(byte[] data)
    {
        var options = new AlphaNameOptions();

        if (data.Length == 0)
        {
            options.AlphaNames = string.Empty;
        }
        else
        {
            options.AlphaNames = PsdIoHelpers.ReadSwappedUnicode(data);
        }

        return options;
    }
}
