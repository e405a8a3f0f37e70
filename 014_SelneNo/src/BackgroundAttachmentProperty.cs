/// <summary>
/// Describes the CSS <c>background-attachment</c> property and its accepted values.
/// </summary>
internal sealed class BackgroundAttachmentProperty : NamedValueReader
{
    /// <summary>
    /// This lookup is shared by every instance and is filled only once, by the static constructor.
    /// </summary>
    private static Registry<ValueBase> _values;

    static BackgroundAttachmentProperty()
    {
        _values = new Registry<ValueBase>();
        // Only these two keywords are accepted. CreateRoot returns Scroll when no value is given.
        _values.Add(StringDecoder.DecodeString(312695025), ValueCatalog.StandardProperties.Fixed);
        _values.Add(StringDecoder.DecodeString(312695036), ValueCatalog.StandardProperties.Scroll);
    }

    /// <inheritdoc/>
    public override string GetName() // For background-attachment.
        => StringDecoder.DecodeString(312701171);

    /// <inheritdoc/>
    public override CssProperty GetKind()
        => CssProperty.BackgroundAttachment;

    /// <inheritdoc/>
    public override bool IsEmptyAllowed() // For background-attachment.
        => false;

    /// <inheritdoc/>
    public override ValueBase CreateRoot()
        => ValueCatalog.StandardProperties.Scroll;

    /// <inheritdoc/>
    public override Registry<ValueBase> GetLookup()
        => _values;
}
