using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// An inline style attribute: its name is always "style", and its value is the serialized
/// declarations.
/// </summary>
internal sealed class StyleAttribute : IPrintable, IEquatable<IPrintable>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DeclarationBlock _declarations;

    /// <summary>
    /// Initializes a new style without declarations.
    /// </summary>
    public StyleAttribute() : this(new DeclarationBlock()) { }
    public StyleAttribute(IVersionedItem declaration)
    {
        if (declaration == null) throw new ArgumentNullException("declaration");
        _declarations = new DeclarationBlock(declaration);
    }
    /// <summary>
    /// The given block is stored as is, not copied.
    /// </summary>
    public StyleAttribute(DeclarationBlock declarations)
    {
        if (declarations == null) throw new ArgumentNullException("declarations");
        _declarations = declarations;
    }

    [SpecialName] public string ToText()
    {
        return "style";
    }

    public DeclarationBlock GetDeclarations()
    {
        return this._declarations;
    }

    /// <summary>
    /// Gets the value of the item when used in its inline representation.
    /// </summary>
    [SpecialName] public string GetInlineValue()
    {
        // An empty block gives an empty value without renting a builder.
        if (_declarations.IsEmpty()) return string.Empty;

        var builder = StringBuilderPool2.Rent();
        foreach (IVersionedItem declaration in _declarations)
        {
            // Declarations use single quotes inside, so they can sit within a double-quoted
            // attribute.
            var options = new FormatOptions();
            options.SetQuoteType(QuoteType2.SingleQuote);
            builder.Append(((ITextSerializer)declaration).Serialize(options));
        }
        // Return hands back the built text. Trailing whitespace left by the last declaration is
        // trimmed.
        return StringBuilderPool2.Return(builder).TrimEnd();
    }

    /// <summary>
    /// Transforms the representation of this class into a formatter independent representation.
    /// </summary>
    /// <param name="format">Format used during representation.</param>
    /// <returns>Returns the formatted text.</returns>
    public string ToText(QuoteType2 format)
    {
        // The quote character is the enum's numeric value cast to char. With a double quote, the
        // output is style = "…".
        var text = string.Format("{0} = {1}{2}{1}", ToText(), (char)format, GetInlineValue());
        return text;
    }

    /// <summary>
    /// Transforms the representation of this class into a formatter independent representation.
    /// </summary>
    /// <param name="format">Format used during representation.</param>
    /// <param name="writer"><see cref="TextWriter"/> instance handling the output stream.</param>
    public void WriteTo(QuoteType2 format, TextWriter writer) => writer.Write("{0} = {1}{2}{1}", ToText(), (char)format, GetInlineValue());
    /// <summary>
    /// Compares the instance with another property.
    /// </summary>
    /// <param name="other">The other value.</param>
    /// <returns>True, if the items are to be considered as equal.</returns>
    public bool Equals(IPrintable other)
    {
        // Reference equality short-circuits before the declarations are compared.
        if (this == other) return true;
        if (other == null) return false;

        var style = other as StyleAttribute;
        if (style == null) return false;

        // Equality depends only on the declarations, since the name is constant.
        return this._declarations.Equals(style._declarations);
    }
}
