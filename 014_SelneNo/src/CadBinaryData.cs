/*
 * Keeps an item count and a byte payload and exposes them to the ChunkedWriter base through
 * overrides; the count-only constructor leaves the payload null.
 */
using System;

internal class CadBinaryData : ChunkedWriter
{
    private int itemCount;
    protected byte[] data;

    public CadBinaryData(int value, byte[] data)
    {
        if (data == null) { throw new ArgumentNullException(StringTable.GetString(1522708308)); }

        itemCount = value;
        // Copies the caller's array, so later changes to it do not alter the stored payload.
        this.data = new byte[data.Length];
        Array.Copy(data, this.data, data.Length);
    }

    public CadBinaryData(int value)
    {
        itemCount = value;
    }

    protected override int GetItemCount()
    {
        return itemCount;
    }

    protected override void SetItemCount(int value)
    {
        itemCount = value;
    }

    protected override byte[] GetPayload()
    {
        return data;
    }
}
