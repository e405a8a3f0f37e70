/*
 * Holds a KeyParameter together with a byte array and exposes both through getters; the array
 * passes through ByteArrayHelper.achy before it is stored.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System.Drawing.Drawing2D;

internal sealed class EmbeddedFontData2 : ICipherParameters
{
    private readonly byte[] fontBytes;

    private readonly KeyParameter fontRecord;

    public EmbeddedFontData2(KeyParameter record, byte[] bytes)
    {
        fontRecord = record;
        fontBytes = ByteArrayHelper.achy(bytes);
    }

    public KeyParameter GetFontRecord()
    {
        return fontRecord;
    }

    public byte[] GetFontBytes()
    {
        return fontBytes;
    }
}
