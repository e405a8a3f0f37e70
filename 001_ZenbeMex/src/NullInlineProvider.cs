/// <summary>
/// Inline source that supplies no inline and the default format.
/// </summary>
internal sealed class NullInlineProvider : IInlineSource {
    #region construction

    private NullInlineProvider() {
    }
    #endregion

    #region public methods

    /// <summary>
    /// The default singleton instance.
    /// </summary>
    internal static readonly NullInlineProvider Instance = new NullInlineProvider();
    #endregion

    #region IInlineSource

    public ZenbeMex.Inline GetInline()
    {
        return null;
    }
    
    public IContentSink GetFormat()
    {
        return DefaultContentSink.Instance;
    }
    #endregion
}

/// <summary>
/// Block that applies its first value as a number.
/// </summary>
internal abstract class ParameterizedAction : BlockBase {
    #region internal methods

    internal abstract void ApplyValue(float value);
    #endregion

    #region construction and destruction

    protected ParameterizedAction(LayoutKind kind, BlockSource source) : base(kind, source, 1)
    {
    }
    #endregion

    #region overrides

    internal override void Execute()
    {
        Prepare();
        var values = GetValues();
        // The block is built with one value, and only the first is read.
        float value = ToSingle(values[0]);
        ApplyValue(value);
    }
    #endregion
}
