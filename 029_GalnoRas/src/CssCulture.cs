/// <summary>
/// A culture selector.
/// </summary>
internal struct CssCulture : ICssNode, System.IEquatable<ICssNode>, System.IEquatable<CssCulture> {
    /// <summary>
    /// The culture.
    /// </summary>
    private readonly System.Globalization.CultureInfo culture;
    /// <summary>
    /// Initializes a new instance of the <see cref="CssCulture"/> structure.
    /// </summary>
    /// <param name="culture">The culture.</param>
    internal CssCulture(System.Globalization.CultureInfo culture) {
        // Only instances made with a culture are usable. The default struct value holds null, and
        // the members below that read the culture would throw.
        this.culture = culture;
    }
    public void WriteCss(RenderSettings settings, System.IO.TextWriter writer) {
        CssWriterHelper.WriteNode(this, settings, writer);
    }
    public string ToCss() {
        // The CSS text is a fixed string and does not depend on the culture held.
        return StringTable.Lookup(678606427);
    }
    public string GetCultureName() {
        return culture.Name;
    }
    /// <summary>
    /// Compares two cultures.
    /// </summary>
    /// <param name="other">The other culture.</param>
    /// <returns>True if both cultures are the same, otherwise false.</returns>
    public bool Equals(CssCulture other) {
        // Equality and hashing both defer to CultureInfo, so they stay consistent with each other.
        return culture.Equals(other.culture);
    }
    /// <summary>
    /// Compares the current object with another object.
    /// </summary>
    /// <param name="obj">An object to compare with this object.</param>
    /// <returns>
    /// <c>true</c> if the current object is equal to the <paramref name="obj"/> parameter; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        // A boxed CssCulture is unboxed and compared. Any other type is unequal.
        return obj is CssCulture && Equals((CssCulture)obj);
    }
    bool System.IEquatable<ICssNode>.Equals(ICssNode other) {
        return other is CssCulture && Equals((CssCulture)other);
    }
    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode() {
        return culture.GetHashCode();
    }
    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="left">The left culture.</param>
    /// <param name="right">The right culture.</param>
    /// <returns>The result of the operator.</returns>
    public static bool operator ==(CssCulture left, CssCulture right) {
        return left.Equals(right);
    }
    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="left">The left culture.</param>
    /// <param name="right">The right culture.</param>
    /// <returns>The result of the operator.</returns>
    public static bool operator !=(CssCulture left, CssCulture right) {
        return !left.Equals(right);
    }
    public override string ToString() {
        return GetCultureName();
    }
    /// <summary>
    /// Parses the string into a culture identifier.
    /// </summary>
    /// <param name="identifier">The culture identifier.</param>
    /// <param name="errors">The errors to write to.</param>
    /// <returns>The culture, or null if the identifier is blank or unknown.</returns>
    public static System.Nullable<CssCulture> ParseCulture(string identifier, RuleCollection errors) {
        System.Nullable<CssCulture> result;
        // A blank identifier means no culture and is not reported as an error.
        if (TextFlow.IsBlank(identifier)) {
            result = default(System.Nullable<CssCulture>);
            return result;
        }
        // Surrounding whitespace is removed before the lookup, but the error below quotes the
        // identifier as it was given.
        string name = identifier.Trim();
        try {
            // GetCultureInfo throws CultureNotFoundException for unknown names and otherwise
            // returns a cached read-only instance.
            result = new System.Nullable<CssCulture>(new CssCulture(System.Globalization.CultureInfo.GetCultureInfo(name)));
        } catch (System.Exception exception) {
            // There is no token to locate here, so the error has no target.
            errors.Add(new FileLocation(null, string.Format(StringTable.Lookup(678595315), identifier, exception.GetType().Name, exception.Message)));
            result = default(System.Nullable<CssCulture>);
        }
        return result;
    }
}
