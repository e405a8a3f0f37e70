using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Serialization;

/// <summary>
/// Represents a whole style attribute. Its name is always "style" and its value is the serialized
/// declaration block.
/// </summary>
internal sealed class InlineStyle : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>
{
    /// <summary>
    /// Holds the CSS declaration.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssDeclarationBlock declarations;

    /// <summary>
    /// Initializes a new instance of the <see cref="InlineStyle"/> class.
    /// </summary>
    public InlineStyle()
    {
        this.declarations = new CssDeclarationBlock();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InlineStyle"/> class.
    /// </summary>
    /// <param name="declaration"> The CSS declaration. </param>
    public InlineStyle(IValueItem declaration)
    {
        if (declaration == null)
        {
            throw new ArgumentNullException("declaration");
        }

        this.declarations = new CssDeclarationBlock(declaration);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InlineStyle"/> class.
    /// </summary>
    /// <param name="declarations"> The CSS declarations. </param>
    public InlineStyle(CssDeclarationBlock declarations)
    {
        if (declarations == null)
        {
            throw new ArgumentNullException("declarations");
        }

        // The block is stored as given, not copied, so later changes to it by the caller show up
        // in GetValue and Equals.
        this.declarations = declarations;
    }

    /// <summary>
    /// Gets the name of the element.
    /// </summary>
    /// <value> The name of the element. </value>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetValueText()
    {
        return "style";
    }

    /// <summary>
    /// Gets the CSS declarations of the element.
    /// </summary>
    /// <value> The declarations of the element. </value>
    public CssDeclarationBlock Declarations()
    {
        return this.declarations;
    }

    /// <summary>
    /// Gets the value of the element.
    /// </summary>
    /// <value>
    /// The value of the element.
    /// </value>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetValue()
    {
        // With no declarations the value is empty, and ToCssString yields style = followed by two
        // quote characters.
        if (this.declarations.IsEmpty())
        {
            return string.Empty;
        }

        // Declarations are serialized with these fixed settings, not with the formatter passed to
        // ToCssString or WriteCss.
        var settings = new HtmlSerializerSettings();
        settings.bdrr(QuoteType.SingleQuote);
        settings.bdru(false);

        var stringBuilder = StringBuilderPool.xwu();
        foreach (IValueItem current in this.declarations)
        {
            stringBuilder.Append(((ICssValue)current).ToCssString(settings));
        }

        // The text comes from handing the pooled builder back to StringBuilderPool.xwu. TrimEnd
        // drops any trailing whitespace.
        string result = StringBuilderPool.xwu(stringBuilder).TrimEnd();
        return result;
    }

    /// <summary>
    /// Gets a string representation of the element.
    /// </summary>
    /// <param name="formatter"> The CSS formatter to be used. </param>
    /// <returns> A string representation of the element. </returns>
    public string ToCssString(IStringAttributes formatter)
    {
        // With a double-quote formatter the output is style = "color: red". The same character
        // opens and closes the value, with spaces around the equals sign.
        return string.Format("{0} = {1}{2}{1}", GetValueText(), (char)formatter.GetOpeningQuote(), GetValue());
    }

    /// <summary>
    /// Serializes the element.
    /// </summary>
    /// <param name="formatter"> The CSS formatter to be used. </param>
    /// <param name="writer"> The text writer. </param>
    public void WriteCss(IStringAttributes formatter, TextWriter writer)
    {
        // Must keep the same format as ToCssString so both paths write identical text.
        writer.Write("{0} = {1}{2}{1}", GetValueText(), (char)formatter.GetOpeningQuote(), GetValue());
    }

    /// <summary>
    /// Determines whether the specified <see cref="IEquatableCssValue"/> is equal to this instance.
    /// </summary>
    /// <param name="other"> The <see cref="IEquatableCssValue"/> to compare with this instance. </param>
    /// <returns> <see langword="true"/> if the specified <see cref="IEquatableCssValue"/> is equal to this instance; otherwise, <see langword="false"/>. </returns>
    public bool Equals(IEquatableCssValue other)
    {
        if ((object)this == other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        var style = other as InlineStyle;

        if (style == null)
        {
            return false;
        }

        // Only another InlineStyle can be equal, and the comparison is delegated to the
        // declaration block's Equals.
        return this.declarations.Equals(style.declarations);
    }
}
