using System.Text;

// ReSharper disable CheckNamespace

/// <summary>
/// A string element stored as a Unicode string in UTF-8 encoding.
/// </summary>
internal sealed class Utf8TextFormat : StringElement {
    /// <summary>
    /// Reports the element type as UnicodeString, and GetEncoding makes the text stored as UTF-8.
    /// </summary>
    public override ElementDataType GetFormat() {
        return ElementDataType.UnicodeString;
    }

    protected override Encoding GetEncoding() {
        return Encoding.UTF8;
    }
}
