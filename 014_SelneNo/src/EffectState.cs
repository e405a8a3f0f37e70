[Configuration(FormatKind.Binary)]
internal sealed partial class EffectState : System.ICloneable
{
    private readonly int version = 3;
    private readonly int levelBits = 8;
    /// <summary>
    /// These two locks guard only palette and metadata; enabled, level and profile are read and
    /// written without locking.
    /// </summary>
    private readonly object paletteLock = new object();
    private readonly object metadataLock = new object();
    [Serialized]
    private CompositeKey palette = new CompositeKey();
    [Serialized]
    private ToggleFlag enabled;
    [Serialized]
    private byte level;
    [Serialized]
    private ImageHeaderRecord metadata = new ImageHeaderRecord();
    [Serialized]
    private ColorProfile profile;

    [DefaultConstructor]
    public EffectState()
    {
    }

    public CompositeKey GetPalette()
    {
        lock (this.paletteLock)
        {
            return this.palette;
        }
    }

    public void SetPalette(CompositeKey value)
    {
        lock (this.paletteLock)
        {
            this.palette = value;
        }
    }

    /// <summary>
    /// Any stored ToggleFlag other than On reads as disabled.
    /// </summary>
    public bool IsEnabled()
    {
        return this.enabled == ToggleFlag.On;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value ? ToggleFlag.On : ToggleFlag.Off;
    }

    public byte GetLevel()
    {
        return this.level;
    }

    public void SetLevel(byte value)
    {
        this.level = value;
    }

    public ImageHeaderRecord GetMetadata()
    {
        lock (this.metadataLock)
        {
            return this.metadata;
        }
    }

    public void SetMetadata(ImageHeaderRecord value)
    {
        lock (this.metadataLock)
        {
            this.metadata = value;
        }
    }

    public ColorProfile GetProfile()
    {
        return this.profile;
    }

    public void SetProfile(ColorProfile value)
    {
        this.profile = value;
    }

    /// <summary>
    /// Null on both sides is equal and null on one side is not; otherwise IsEqualTo decides.
    /// </summary>
    public static bool operator ==(EffectState left, EffectState right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        return (object)right != null && left.IsEqualTo(right);
    }

    public static bool operator !=(EffectState left, EffectState right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is EffectState && this.IsEqualTo((EffectState)obj);
    }

    /// <summary>
    /// Compares fields with ==, so palette and metadata equality follows whatever == their own
    /// types define. other must be non-null, and no lock is taken here.
    /// </summary>
    public bool IsEqualTo(EffectState other)
    {
        return
          this.level == other.level &&
          this.enabled == other.enabled &&
          this.profile == other.profile &&
          this.palette == other.palette &&
          this.metadata == other.metadata;
    }

    /// <summary>
    /// Folds each field into the hash as hash · 23 + next, starting from 17. A null palette or
    /// metadata is skipped, and each is read under its own lock.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + this.level.GetHashCode();
        hash = hash * 23 + this.enabled.GetHashCode();
        hash = hash * 23 + this.profile.GetHashCode();
        lock (this.paletteLock)
        {
            if (this.palette != null)
            {
                hash = hash * 23 + this.palette.GetHashCode();
            }
        }

        lock (this.metadataLock)
        {
            if (this.metadata != null)
            {
                hash = hash * 23 + this.metadata.GetHashCode();
            }
        }

        return hash;
    }

    /// <summary>
    /// Builds the copy from the SerializeState bytes, so the field order packed there is what the
    /// byte[] constructor receives.
    /// </summary>
    public EffectState CloneState()
    {
        return new EffectState(this.SerializeState());
    }

    public byte[] SerializeState()
    {
        byte[] paletteBytes;
        lock (this.paletteLock)
        {
            // A null palette is written as 5 zero bytes and a null metadata as 10 zero bytes, so
            // the packed data always has an entry for each.
            if (this.palette == null)
            {
                paletteBytes = new byte[5];
            }
            else
            {
                paletteBytes = this.palette.ToBytes();
            }
        }

        byte[] metadataBytes;
        lock (this.metadataLock)
        {
            if (this.metadata == null)
            {
                metadataBytes = new byte[10];
            }
            else
            {
                metadataBytes = this.metadata.ToBytes();
            }
        }

        // The order level, enabled, profile, palette, metadata is the layout any reader of these
        // bytes must follow.
        return BinaryPacker.PackBytes(new object[] { this.level, (byte)this.enabled, (byte)this.profile, paletteBytes, metadataBytes });
    }

    /// <summary>
    /// The explicit ICloneable member returns the same typed copy as CloneState.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return this.CloneState();
    }
}
