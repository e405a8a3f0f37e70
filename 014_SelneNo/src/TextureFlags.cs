/// <summary>
/// Plain public fields; the sbyte buffers start at two and eight elements, and payload starts null.
/// </summary>
internal sealed class TextureFlags
{
    public bool isVisible;

    public bool isLocked;

    public byte[] payload;

    public sbyte[] smallBuffer = new sbyte[2];

    public sbyte[] largeBuffer = new sbyte[8];

    public byte kind;

    public bool isEnabled;

    public bool isDirty;
}
