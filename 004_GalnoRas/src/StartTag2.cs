using System.Collections.Generic;
using GalnoRas.Editor.HtmlCss.Serialization;

/// <summary>
/// Represents an HTML start tag.
/// </summary>
internal sealed class StartTag2: NamedSetting
{
    #region Private Fields

    private NamedItemCollection2 _attributes;
    private readonly bool _isSelfClosing;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="StartTag2"/> class.
    /// </summary>
    /// <param name="source">The source text.</param>
    /// <param name="owner">The owning element.</param>
    /// <param name="tagName">The element name.</param>
    /// <param name="isClosedBeforeItsTag">Indicates whether the tag is closed before its end.</param>
    /// <param name="isSelfClosing">Indicates whether the element tag is self closing or not.</param>
    /// <param name="attributes">The actual element attributes.</param>
    internal StartTag2(SubString source, ElementBase5 owner, string tagName, bool isClosedBeforeItsTag, bool isSelfClosing, NamedItemCollection2 attributes)
        : base(source, owner, tagName, isClosedBeforeItsTag)
    {
        // Key reports success and Value holds the message. An invalid name throws after the base
        // constructor has already run.
        KeyValuePair<bool, string> checkResult = TagNameValidator.Validate(tagName);

        if (!checkResult.Key)
            throw new System.ArgumentException(checkResult.Value, nameof(tagName));

        this._isSelfClosing = isSelfClosing;
        // The reference is stored as given and may be null; GetArgumentsString prints "absent" in
        // that case.
        this._attributes = attributes;
    }

    #endregion

    #region Public Methods and Operators

    public NamedItemCollection2 GetAttributes()
    {
        return _attributes;
    }

    /// <summary>
    /// This replaces the collection reference and accepts null.
    /// </summary>
    public void SetAttributes(NamedItemCollection2 value)
    {
        _attributes = value;
    }

    public bool IsSelfClosing()
    {
        return _isSelfClosing;
    }

    #endregion

    #region Methods

    private string GetArgumentsString()
    {
        string format = "StartTag: '{0}'; Attributes: {1};{2}";

        string tagName = GetName();
        string attributesMessage;
        if (_attributes != null)
        {
            int length = _attributes.Count;
            attributesMessage = length.ToString();
        }
        else
        {
            attributesMessage = "absent";
        }

        // For example, a self-closing "p" with two attributes gives "StartTag: 'p'; Attributes: 2;
        // SC".
        return string.Format(format, tagName, attributesMessage, _isSelfClosing ? " SC" : string.Empty);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        HtmlSerializerSettings serializer = new HtmlSerializerSettings();
        // Attribute values are serialized in double quotes.
        serializer.SetOutputQuoteType(QuoteType.DoubleQuote);

        // The closing '>' is appended only when IsEnabled() returns false. A self-closing "br"
        // with no attributes gives "<br/>" in that case and "<br/" otherwise.
        return string.Format("<{0}{1}{2}{3}",
            GetName(),
            SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(_attributes) ? string.Empty : " " + _attributes.ToCssString(serializer),
            _isSelfClosing ? "/" : string.Empty,
            IsEnabled() ? string.Empty : ">");
    }

    #endregion
}
