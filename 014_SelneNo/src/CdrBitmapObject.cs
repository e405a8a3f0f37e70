/*
 * Stores a bitmap's width, height and raw data bytes as plain get/set pairs. The setters do no
 * validation, so the data length is never checked against width and height.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrBitmapObject : CdrObjectContainer
{
    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public CdrBitmapObject()
    {
    }

    private int width;

    private byte[] data;

    private int height;
}
