/// <summary>
/// Passes output and mode to the base and builds a HashProvider from the glyph manager, stored in a
/// readonly field. The nested filter builds its base from TypedPair.CreateUniform(c, withAlpha).
/// </summary>
internal sealed class WrappedFilter : FieldBase
{
    #region Constructor

    internal WrappedFilter(TypedPair output, StreamPair glyphManager, string mode) : base(output, mode)
    {
        hashProvider = new HashProvider(glyphManager);
    }
    #endregion

    private sealed class EncryptedObjectFilter : FieldProcessor2
    {
        #region Constructors

        internal EncryptedObjectFilter(object c, bool withAlpha) : base(TypedPair.CreateUniform(c, withAlpha))
        {
        }
        #endregion
    }

    #region Fields

    private readonly HashProvider hashProvider;

    /// <summary>
    /// Starts as false.
    /// </summary>
    private bool busy;

    #endregion
}
