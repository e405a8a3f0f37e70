/// <summary>
/// Holds the state of a scaling operation.
/// </summary>
internal sealed class ScaleContext : ScaleStateBase
{
    #region Fields

    private BoundingRect _palette;
    private int _sourceWidth;
    private int _sourceHeight;
    private int _targetWidth;
    private int _targetHeight;
    private int _padding;
    private int _offsetX;
    private uint _mode;
    private uint _flags;
    private uint _quality;
    private uint _seed;
    private HeaderFlags _orientation;
    private uint _bitDepth;
    private uint _channelOrder;
    private ColorProfile2 _profile;

    #endregion

    /// <summary>
    /// All fields start at their defaults, zero or null, until the setters assign them.
    /// </summary>
    internal ScaleContext(ReadContext context)
        : base(context)
    {
    }

    #region Methods

    internal BoundingRect GetPalette() { return _palette; }

    internal void SetPalette(BoundingRect value) { _palette = value; }

    internal int GetSourceWidth() { return _sourceWidth; }

    internal void SetSourceWidth(int value) { _sourceWidth = value; }

    internal int GetSourceHeight() { return _sourceHeight; }

    internal void SetSourceHeight(int value) { _sourceHeight = value; }

    internal int GetTargetWidth() { return _targetWidth; }

    internal void SetTargetWidth(int value) { _targetWidth = value; }

    internal int GetTargetHeight() { return _targetHeight; }

    internal void SetTargetHeight(int value) { _targetHeight = value; }

    internal int GetPadding() { return _padding; }

    internal void SetPadding(int value) { _padding = value; }

    internal int GetOffsetX() { return _offsetX; }

    internal void SetOffsetX(int value) { _offsetX = value; }

    internal uint GetMode() { return _mode; }

    internal void SetMode(uint value) { _mode = value; }

    internal uint GetFlags() { return _flags; }

    internal void SetFlags(uint value) { _flags = value; }

    internal uint GetQuality() { return _quality; }

    internal void SetQuality(uint value) { _quality = value; }

    internal uint GetSeed() { return _seed; }

    internal void SetSeed(uint value) { _seed = value; }

    internal HeaderFlags GetOrientation() { return _orientation; }

    internal void SetOrientation(HeaderFlags value) { _orientation = value; }

    internal uint GetBitDepth() { return _bitDepth; }

    internal void SetBitDepth(uint value) { _bitDepth = value; }

    internal uint GetChannelOrder() { return _channelOrder; }

    internal void SetChannelOrder(uint value) { _channelOrder = value; }

    internal ColorProfile2 GetProfile() { return _profile; }

    internal void SetProfile(ColorProfile2 value) { _profile = value; }

    /// <summary>
    /// Every field takes part, after the base comparison; the two reference fields use
    /// object.Equals, so two nulls count as equal. A new field must be added here and in
    /// GetHashCode alike.
    /// </summary>
    protected bool IsEqualTo(ScaleContext other)
    {
        return base.IsEqualTo(other)
            && object.Equals(_palette, other._palette)
            && _sourceWidth == other._sourceWidth
            && _sourceHeight == other._sourceHeight
            && _targetWidth == other._targetWidth
            && _targetHeight == other._targetHeight
            && _padding == other._padding
            && _offsetX == other._offsetX
            && _mode == other._mode
            && _flags == other._flags
            && _quality == other._quality
            && _seed == other._seed
            && _orientation == other._orientation
            && _bitDepth == other._bitDepth
            && _channelOrder == other._channelOrder
            && object.Equals(_profile, other._profile);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The exact runtime type must match, so the cast below cannot fail.
        if (obj.GetType() != this.GetType()) return false;
        return IsEqualTo((ScaleContext)obj);
    }

    /// <summary>
    /// Folds the base hash and then each field, multiplying by 397 and applying XOR at each step;
    /// in an unchecked context overflow wraps instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode();
        // A null reference field contributes 0, which agrees with object.Equals treating two nulls
        // as equal.
        hashCode = (hashCode * 397) ^ (_palette != null ? _palette.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ _sourceWidth;
        hashCode = (hashCode * 397) ^ _sourceHeight;
        hashCode = (hashCode * 397) ^ _targetWidth;
        hashCode = (hashCode * 397) ^ _targetHeight;
        hashCode = (hashCode * 397) ^ _padding;
        hashCode = (hashCode * 397) ^ _offsetX;
        // The uint fields are cast to int; values above int.MaxValue turn negative, and the bits
        // are still mixed in.
        hashCode = (hashCode * 397) ^ (int)_mode;
        hashCode = (hashCode * 397) ^ (int)_flags;
        hashCode = (hashCode * 397) ^ (int)_quality;
        hashCode = (hashCode * 397) ^ (int)_seed;
        hashCode = (hashCode * 397) ^ (int)_orientation;
        hashCode = (hashCode * 397) ^ (int)_bitDepth;
        hashCode = (hashCode * 397) ^ (int)_channelOrder;
        hashCode = (hashCode * 397) ^ (_profile != null ? _profile.GetHashCode() : 0);
        return hashCode;
    }

    #endregion
}
