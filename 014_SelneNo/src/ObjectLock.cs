using System;

/// <summary>
/// Layer lock settings resource.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ObjectLock : ResourceBase
{
    private PixelLockFlags lockType;
	/// <summary>
	/// Initializes a new instance of the <see cref="ObjectLock"/> class.
	/// </summary>
	public ObjectLock(byte[] rawData)
    {
        // The payload must be exactly four bytes; any other length throws before any flag is set.
        if (rawData.Length != 4)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312886314));
        }

        // A zero fourth byte means the first three bytes each carry one flag, and any non-zero
        // byte counts as set. Otherwise the fourth byte is a bit mask and the first three bytes
        // are ignored.
        if (rawData[3] == 0)
        {
            // parse old format
            SetTransparentLocked(Convert.ToBoolean(rawData[0]));
            SetImageLocked(Convert.ToBoolean(rawData[1]));
            SetPositionLocked(Convert.ToBoolean(rawData[2]));
        }
        else
        {
            byte value = rawData[3];
            // Bit 0 is transparency, bit 1 is image and bit 2 is position. For example, 0x05 locks
            // transparency and position but leaves image unlocked.
            SetTransparentLocked(Convert.ToBoolean((value & 0x01) != 0));
            SetImageLocked(Convert.ToBoolean((value & 0x02) != 0));
            SetPositionLocked(Convert.ToBoolean((value & 0x04) != 0));
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectLock"/> class.
    /// </summary>
    /// <param name="lockTransparency">if set to <c>true</c> [lock transparency].</param>
    /// <param name="lockImageModifications">if set to <c>true</c> [lock image modifications].</param>
    /// <param name="lockSizeAndPosition">if set to <c>true</c> [lock size and position].</param>
    public ObjectLock(bool lockTransparency, bool lockImageModifications, bool lockSizeAndPosition)
    {
        // Each setter changes only its own flag and LockType starts at zero, so the call order
        // does not matter.
        SetTransparentLocked(lockTransparency);
        SetImageLocked(lockImageModifications);
        SetPositionLocked(lockSizeAndPosition);
    }

    /// <summary>
    /// Gets a value indicating whether [lock transparency].
    /// </summary>
    /// <returns><c>true</c> if [lock transparency]; otherwise, <c>false</c>.</returns>
    public bool IsTransparentLocked()
    {
        return (LockType & PixelLockFlags.LockTransparentPixels) != 0;
    }

    /// <summary>
    /// Sets a value indicating whether [lock transparency].
    /// </summary>
    /// <param name="value">if set to <c>true</c> [lock transparency].</param>
    public void SetTransparentLocked(bool value)
    {
        if (value)
            LockType |= PixelLockFlags.LockTransparentPixels;
        else
            LockType &= ~(PixelLockFlags.LockTransparentPixels);
    }

    /// <summary>
    /// Gets a value indicating whether [lock image modifications].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [lock image modifications]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsImageLocked()
    {
        return (LockType & PixelLockFlags.LockImagePixels) != 0;
    }

    /// <summary>
    /// Sets a value indicating whether [lock image modifications].
    /// </summary>
    /// <param name="value">if set to <c>true</c> [lock image modifications].</param>
    public void SetImageLocked(bool value)
    {
        if (value)
            LockType |= PixelLockFlags.LockImagePixels;
        else
            LockType &= ~(PixelLockFlags.LockImagePixels);
    }

    /// <summary>
    /// Gets a value indicating whether [lock size and position].
    /// </summary>
    /// <returns><c>true</c> if [lock size and position]; otherwise, <c>false</c>.</returns>
    public bool IsPositionLocked()
    {
        return (LockType & PixelLockFlags.LockPosition) != 0;
    }

    /// <summary>
    /// Sets a value indicating whether [lock size and position].
    /// </summary>
    /// <param name="value">if set to <c>true</c> [lock size and position].</param>
    public void SetPositionLocked(bool value)
    {
        if (value)
            LockType |= PixelLockFlags.LockPosition;
        else
            LockType &= ~(PixelLockFlags.LockPosition);
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1819504742;
    }

    public override int GetThirdCode()
    {
        return 4;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public PixelLockFlags LockType
    {
        get => lockType;
        set => lockType = value;
    }

    public override void WriteBody(SelneNo.StreamContainer s, int svgType)
        {
            // Both layouts are written: three boolean bytes and the mask byte. When no flag is set
            // the last byte is zero, so reading this back takes the boolean-byte path and still
            // yields all flags clear.
            WriteDefaultHeader(s);
            var list = new byte[4];
            list[0] = Convert.ToByte(IsTransparentLocked());
            list[1] = Convert.ToByte(IsImageLocked());
            list[2] = Convert.ToByte(IsPositionLocked());
            // Convert.ToByte throws OverflowException if the flags value exceeds 255.
            list[3] = Convert.ToByte(LockType); // valid type flags
            s.Write(list);
        }
}
