/// <summary>
/// Holds six per-record values behind get/set pairs: an enabled flag, a float scale, a 16-bit code,
/// a 32-bit stamp, an integer count and a byte payload. None of the setters validate their input.
/// Count and payload are internal, while the rest are public. SetPayload stores the caller's array
/// reference itself, so later changes to that array show through.
/// </summary>
internal sealed class PixelRecord : ImageBase
{
    private bool enabled;
    private float scale;
    private ushort code;
    private uint stamp;
    private int count;
    private byte[] payload;

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public ushort GetCode()
    {
        return code;
    }

    public void SetCode(ushort value)
    {
        code = value;
    }

    public uint GetStamp()
    {
        return stamp;
    }

    public void SetStamp(uint value)
    {
        stamp = value;
    }

    internal int GetCount()
    {
        return count;
    }

    internal void SetCount(int value)
    {
        count = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] value)
    {
        payload = value;
    }
}
