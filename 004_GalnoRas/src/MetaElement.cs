internal sealed partial class MetaElement : HtmlElementBase, System.IEquatable<MetaElement>, IFilterMatcher {
    public const string TagName = "meta";
    /// <summary>
    /// The name, http-equiv and content fields mirror the attributes of the same names:
    /// CreateFromAttributes fills them in, and UpdateAttributes writes them out.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string name;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string httpEquiv;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string content;
    /// <summary>
    /// Null means no charset; a non-null encoding is written out as its WebName.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Text.Encoding charset;
    public MetaElement(System.Text.Encoding charset) {
        this.charset = charset;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string LocalName() {
        return "meta";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories GetContentCategories() {
        // An itemprop attribute adds Flow and Phrasing to Metadata. Without attributes, or without
        // itemprop, the element is Metadata only.
        return !SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(Attributes) && Attributes.Contains("itemprop") ? ContentCategories.Metadata | ContentCategories.Flow | ContentCategories.Phrasing : ContentCategories.Metadata;
    }
    protected internal override void UpdateAttributes(IStringAttributes attributes) {
        // Charset is written only when it is set, so a null charset leaves any existing charset
        // attribute unchanged.
        if (charset != null) {
            this.Attributes.Set("charset", charset.WebName);
        }
        // Each string attribute is written when its field is non-empty or when the attribute
        // already exists. An existing attribute is therefore overwritten with the field's current
        // value, even when that value is null or empty.
        if (!TextDirectionAlt.IsNullOrEmpty(name) || Attributes.Contains("name")) {
            Attributes.Set("name", name);
        }
        if (!TextDirectionAlt.IsNullOrEmpty(httpEquiv) || Attributes.Contains("http-equiv")) {
            Attributes.Set("http-equiv", httpEquiv);
        }
        if (!TextDirectionAlt.IsNullOrEmpty(content) || Attributes.Contains("content")) {
            Attributes.Set("content", content);
        }
    }
    public override DocumentNode CloneNode() {
        MetaElement clone = new MetaElement();
        clone.content = content;
        clone.name = name;
        clone.httpEquiv = httpEquiv;
        clone.charset = charset;
        // The same four names are passed to CopyAttributes here and in CreateFromAttributes, and
        // to AttributesEqual in Equals. This keeps the typed fields and the generic attribute
        // handling working on one set of names.
        NamedItemCollection2.CopyAttributes(this.GetContext(), clone.GetContext(), new string[]{"name", "http-equiv", "content", "charset"});
        return clone;
    }
    public string Name() {
        return this.name;
    }
    public void Name(string value) {
        name = value;
    }
    public string HttpEquiv() {
        return this.httpEquiv;
    }
    public void HttpEquiv(string value) {
        httpEquiv = value;
    }
    public string Content() {
        return this.content;
    }
    public void Content(string value) {
        content = value;
    }
    public System.Text.Encoding Charset() {
        return this.charset;
    }
    public void Charset(System.Text.Encoding value) {
        charset = value;
    }
    public bool Equals(MetaElement other) {
        if (other == null) {
            return false;
        }
        if ((object)other == (object)this) {
            return true;
        }
        // string.Equals on two strings compares ordinally and case-sensitively, so 'Description'
        // and 'description' differ. Charset is compared through the encoding's own Equals.
        if (!string.Equals(this.name, other.name) || !string.Equals(this.httpEquiv, other.httpEquiv) || !string.Equals(this.content, other.content) || !object.Equals(charset, other.charset)) {
            return false;
        }
        return NamedItemCollection2.AttributesEqual(this.Attributes, other.Attributes, new string[]{"name", "http-equiv", "content", "charset"});
    }
    public bool Matches(DocumentNode2 node) {
        // A node that is not a MetaElement becomes null here, and Equals answers null with false.
        MetaElement element = node as MetaElement;
        return this.Equals(element);
    }
    internal static MetaElement CreateFromAttributes(NamedItemCollection2 attributes) {
        MetaElement element = new MetaElement();
        // With no attributes, the element comes back with every field unset and no attributes
        // copied.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes)) {
            return element;
        }
        string nameValue = attributes.GetValue("name");
        // Each absent attribute leaves its field null.
        if (nameValue != null) {
            element.Name(nameValue);
        }
        string httpEquivValue = attributes.GetValue("http-equiv");
        if (httpEquivValue != null) {
            element.HttpEquiv(httpEquivValue);
        }
        string contentValue = attributes.GetValue("content");
        if (contentValue != null) {
            element.Content(contentValue);
        }
        string charsetValue = attributes.GetValue("charset");
        if (charsetValue != null) {
            try {
                // The name is lower-cased first, so 'UTF-8' resolves to the UTF-8 encoding. An
                // unknown name such as 'bogus' makes GetEncoding throw ArgumentException, and the
                // element falls back to UTF-8.
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(charsetValue.ToLowerInvariant());
                element.Charset(encoding);
            } catch (System.ArgumentException) {
                element.Charset(System.Text.Encoding.UTF8);
            }
        }
        NamedItemCollection2.CopyAttributes(attributes, element.GetContext(), new string[]{"name", "http-equiv", "content", "charset"});
        return element;
    }
}
