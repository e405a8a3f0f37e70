/// <summary>
/// Holds three lock states, for transparent pixels, image pixels and position, as bits in
/// LockFlags. They can be built from a four-byte block or from three booleans, and ReadFields
/// writes the signature followed by a four-byte block back to the container. The constructors
/// change the flags only through the setters.
/// </summary>
[Configuration(FormatKind.Serialized)]
[Label]
internal sealed class PixelLockSettings : ImageHeaderBase
{
    private LockOptions lockFlags;
    public PixelLockSettings(byte[] data)
    {
        // Any length other than four bytes throws.
        if (data.Length != 4)
        {
            throw new PsdFormatException2(StringTable.GetString(1522734735));
        }

        // When the fourth byte is zero, the first three bytes are read as one boolean each, any
        // nonzero byte meaning locked.
        if (data[3] == 0)
        {
            SetTransparentLocked(global::System.Convert.ToBoolean(data[0]));
            SetImageLocked(global::System.Convert.ToBoolean(data[1]));
            SetPositionLocked(global::System.Convert.ToBoolean(data[2]));
            
            return ;
        }

        // Otherwise the fourth byte alone decides, by its bits 1, 2 and 4: for example 5 locks
        // transparent pixels and position but not image pixels, whatever the first three bytes
        // hold.
        byte flags = (byte)data[3];
        SetTransparentLocked(global::System.Convert.ToBoolean((flags & 1) != 0));
        SetImageLocked(global::System.Convert.ToBoolean((flags & 2) != 0));
        SetPositionLocked(global::System.Convert.ToBoolean((flags & 4) != 0));
        return ;
    }

    public PixelLockSettings(bool transparentLocked, bool imageLocked, bool positionLocked)
    {
        SetTransparentLocked(transparentLocked);
        SetImageLocked(imageLocked);
        SetPositionLocked(positionLocked);
        return ;
    }

    [DefaultConstructor]
    public PixelLockSettings() : this(false, false, false)
    {
    }

    public bool IsTransparentLocked()
    {
        return (LockFlags & LockOptions.LockTransparentPixels) != 0;
    }

    public void SetTransparentLocked(bool value)
    {
        // Each setter ORs its flag in or masks it out, so the other two states are left as they
        // were.
        if (value)
        {
            LockFlags |= LockOptions.LockTransparentPixels;
            return ;
        }

        LockFlags &= ~LockOptions.LockTransparentPixels;
        return ;
    }

    public bool IsImageLocked()
    {
        return (LockFlags & LockOptions.LockImagePixels) != 0;
    }

    public void SetImageLocked(bool value)
    {
        if (value)
        {
            LockFlags |= LockOptions.LockImagePixels;
            return ;
        }

        LockFlags &= ~LockOptions.LockImagePixels;
        return ;
    }

    public bool IsPositionLocked()
    {
        return (LockFlags & LockOptions.LockPosition) != 0;
    }

    public void SetPositionLocked(bool value)
    {
        if (value)
        {
            LockFlags |= LockOptions.LockPosition;
            return ;
        }

        LockFlags &= ~LockOptions.LockPosition;
        return ;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetSignature()
    {
        return 943868237;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 1819504742;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 4;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved()
    {
        return 6;
    }

    [Serialized]
    public LockOptions LockFlags
    {
        get
        {
            return lockFlags;
        }
        set
        {
            lockFlags = value;
            return ;
        }
    }
    public override void ReadFields(global::SelneNo.StreamContainer container, int length)
    {
        WriteSignature(container);
        // The block holds the three states as 0 or 1 followed by LockFlags cast to a byte, the
        // layout the byte-array constructor reads.
        byte[] data = new byte[] { System.Convert.ToByte(IsTransparentLocked()), System.Convert.ToByte(IsImageLocked()), System.Convert.ToByte(IsPositionLocked()), (byte)LockFlags };
        container.Write(data);
        return ;
    }
}
