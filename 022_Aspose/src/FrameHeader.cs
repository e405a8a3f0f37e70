/// <summary>
/// Заголовок с версией, смещением и длиной.
/// </summary>
internal sealed class FrameHeader
{
    /// <summary>
    /// Номер версии.
    /// </summary>
    private short version;

    /// <summary>
    /// Смещение.
    /// </summary>
    private long offset;

    /// <summary>
    /// Длина.
    /// </summary>
    private int length;

    /// <summary>
    /// Возвращает номер версии.
    /// </summary>
    public short GetVersion()
    {
        // The version is stored and returned as is; this class does not check it.
        return version;
    }

    /// <summary>
    /// Устанавливает номер версии.
    /// </summary>
    /// <param name="value">Номер версии.</param>
    public void SetVersion(short value)
    {
        version = value;
    }

    /// <summary>
    /// Возвращает смещение.
    /// </summary>
    /// <returns>Смещение.</returns>
    public long GetOffset()
    {
        // The offset is 64-bit, but the length is 32-bit.
        return offset;
    }

    /// <summary>
    /// Устанавливает смещение.
    /// </summary>
    /// <param name="value">Смещение.</param>
    public void SetOffset(long value)
    {
        // No check ties the offset to the length; callers must keep them consistent.
        offset = value;
    }

    /// <summary>
    /// Возвращает длину.
    /// </summary>
    /// <returns>Длина.</returns>
    public int GetLength()
    {
        return length;
    }

    /// <summary>
    /// Устанавливает длину.
    /// </summary>
    /// <param name="value">Длина.</param>
    public void SetLength(int value)
    {
        // The length is not validated; a negative value is stored unchanged.
        length = value;
    }
}
