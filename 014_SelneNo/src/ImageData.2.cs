/*
 * Holds a key array that the constructor requires to be non-null and exactly 12 bytes long; GetKey
 * returns that same array, not a copy.
 */
using System;
using System.Text;

internal sealed class ImageData
{
    private readonly byte[] data;

    public ImageData(byte[] data)
    {
        ArgumentGuard.RequireNotNull(data, StringTable.GetString(1522930929));
        if (data.Length != 12)
        {
            throw new ArgumentException(StringTable.GetString(1523550407), StringTable.GetString(1523550368));
        }

        this.data = data;
    }

    public byte[] GetKey()
    {
        return this.data;
    }
}
