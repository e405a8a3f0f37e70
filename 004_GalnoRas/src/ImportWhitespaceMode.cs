using System;
using System.Diagnostics;
using System.IO;

/// <summary>
///     Direction to import text from external application.
/// </summary>
internal struct ImportWhitespaceMode : IImportValue, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ImportWhitespaceMode>
{
    /// <summary>
    ///     The name of the rule (used for serialization)
    /// </summary>
    public const string Name = "-aw-import";

    /// <summary>
    /// Only 0x00 (ignore) and 0x01 (spaces) are meaningful. A default-initialized struct is
    /// therefore the "ignore" mode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte attributes;

    private ImportWhitespaceMode(byte attributes)
    {
        this.attributes = attributes;
    }

    /// <summary>
    ///     The "ignore" mode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ImportWhitespaceMode Ignore = new ImportWhitespaceMode(0x00);

    /// <summary>
    ///     The "spaces" mode.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ImportWhitespaceMode Spaces = new ImportWhitespaceMode(0x01);

    /// <inheritdoc/>
    public string Version() => Name;

    /// <inheritdoc/>
    public string Revision()
    {
        // Maps the stored byte to its CSS keyword, which is used both as the revision and as the
        // serialized value. Any other byte throws.
        switch (attributes)
        {
            case 0x00:
                return "ignore";

            case 0x01:
                return "spaces";
        }

        throw new InvalidOperationException("Internal error - Unexpected value of the CSS property");
    }

    /// <inheritdoc/>
    public bool HashKey() => this.attributes == 0x00;

    /// <inheritdoc/>
    public string TextSerializeAll(FormatOptions serializationOption) =>
        CssWriter.TextSerializeAll(
            ImportWhitespaceMode.Name,
            this.Revision(),
            serializationOption);

    /// <inheritdoc/>
    public void TextSerializeAll(FormatOptions serializationOption, TextWriter textWriter) =>
        CssWriter.TextSerializeAll(
            ImportWhitespaceMode.Name,
            this.Revision(),
            serializationOption,
            textWriter);

    /// <inheritdoc/>
    public bool Equals(ImportWhitespaceMode other) =>
        this.attributes == other.attributes;

    /// <inheritdoc/>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals((object)other);

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        // Only another ImportWhitespaceMode can be equal, and the comparison uses the mode byte
        // alone.
        if (obj is ImportWhitespaceMode other)
            return this.Equals(other);

        return false;
    }

    /// <inheritdoc/>
    public override int GetHashCode() => this.attributes.GetHashCode();

    /// <inheritdoc/>
    public static bool operator ==(ImportWhitespaceMode a, ImportWhitespaceMode b) => a.Equals(b);

    /// <inheritdoc/>
    public static bool operator !=(ImportWhitespaceMode a, ImportWhitespaceMode b) => !a.Equals(b);

    /// <summary>
    ///     Tries to parse a string value into the struct.
    /// </summary>
    /// <param name="value">String value</param>
    /// <returns>Parsed instance of the struct or <see langword="null"/> if the string value is incompatible</returns>
    internal static ImportWhitespaceMode? FromString(string value)
    {
        // Matching ignores case. A null or unknown string falls through to a null result instead
        // of throwing.
        if ("ignore".Equals(value, StringComparison.OrdinalIgnoreCase))
            return ImportWhitespaceMode.Ignore;

        if ("spaces".Equals(value, StringComparison.OrdinalIgnoreCase))
            return ImportWhitespaceMode.Spaces;

        return null;
    }
}
