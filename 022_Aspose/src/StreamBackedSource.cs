/*
 * Exposes a byte array as a ChangeHandler source. OpenStream wraps the array in a new MemoryStream
 * on every call, and a null array counts as having no data, with length 0.
 */
using System.IO;

internal sealed class StreamBackedSource : ChangeHandler
{
    private readonly byte[] data;

    private bool isInverted;

    public StreamBackedSource(byte[] data)
    {
        this.data = data;
    }

    public StreamBackedSource(byte[] data, bool isInverted)
    {
        this.data = data;
        // Only this constructor sets the inverted flag; the other constructor leaves it false.
        this.SetInverted(isInverted);
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public override Stream OpenStream()
    {
        return new MemoryStream(this.GetData());
    }

    public override int GetLength()
    {
        if (!this.HasData())
        {
            return 0;
        }
        return this.GetData().Length;
    }

    public override bool HasData()
    {
        return !(this.GetData() == null);
    }

    internal bool IsInverted()
    {
        return this.isInverted;
    }

    private void SetInverted(bool value)
    {
        this.isInverted = value;
    }
}
