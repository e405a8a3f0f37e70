/*
 * Recognises input that starts with the bytes 33 and 254 and turns what follows into ASCII text.
 * HasPrefix only tests those two bytes, while ReadPrefixed checks them strictly, reads the
 * remaining bytes through jx and wraps the decoded string in a new Zb.
 */
using System;
using System.Text;

internal sealed class AsciiPrefixReader : sx
{
    public AsciiPrefixReader()
    {
    }

    public override bool HasPrefix(ByteSource d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405875188));
        }
        bool result = false;
        byte[] array = new byte[2];
        // A short read of fewer than two bytes leaves the result false rather than throwing.
        if (d.KziFd(array) == array.Length)
        {
            result = (array[0] == 33 && array[1] == 254);
        }
        return result;
    }

    public override IPage ReadPrefixed(ByteSource d, ColorPalette3 v)
    {
        byte[] array = PaletteUtilities.ReadBytesExact(d, 2);
        if (array[0] != 33)
        {
            throw new ko(ResourceStrings.GetString(-1405875181));
        }
        // Each byte has its own error text, so the message shows which of the two bytes did not
        // match.
        if (array[1] != 254)
        {
            throw new ko(ResourceStrings.GetString(-1405875117));
        }
        byte[] array2 = jx.d(default(zx)).kEiFd(d);
        return new Zb(Encoding.ASCII.GetString(array2, 0, array2.Length));
    }
}
