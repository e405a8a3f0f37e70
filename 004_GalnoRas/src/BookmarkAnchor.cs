using System.Drawing;
using System.Text.RegularExpressions;

/// <summary>
/// Named anchor placed at a position on a page.
/// </summary>
internal sealed class BookmarkAnchor : DrawingElement2
{
    #region << Variables >>

    private readonly string _name;
    private readonly string _value;
    private PointF _position = PointF.Empty;

    #endregion

    #region << Constructor >>

    /// <summary>
    /// Initializes a new instance of the <see cref="BookmarkAnchor"/> class.
    /// </summary>
    /// <param name="position">Position of the anchor.</param>
    /// <param name="value">Name of the anchor.</param>
    public BookmarkAnchor(PointF position, string value)
    {
        this._position = position;
        this._value = value;
        // The sanitized name is computed once here. Name keeps the value unchanged. A null value
        // makes Regex.Replace throw.
        this._name = SanitizeName(value);
    }

    #endregion

    #region << Properties >>

    /// <summary>
    /// Position of the anchor.
    /// </summary>
    public PointF Location
    {
        get { return _position; }
        set { _position = value; }
    }

    /// <summary>
    /// Name with white space replaced by underscores.
    /// </summary>
    public string SanitizedName
    {
        get { return _name; }
    }

    /// <summary>
    /// Name of the anchor.
    /// </summary>
    public string Name
    {
        get { return _value; }
    }

    /// <summary>
    /// Gets a value indicating whether the sanitized name starts with an underscore.
    /// </summary>
    public bool IsHidden
    {
        // This tests the sanitized name, so a name starting with white space counts as hidden: "
        // a" becomes "_a".
        get { return this._name.StartsWith("_"); }
    }

    #endregion

    #region << Methods >>

    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
    }

    // Replaces each white-space character with an underscore.
    internal static string SanitizeName(string value)
    {
        // Each white-space character is replaced on its own, so "my  mark" with two spaces becomes
        // "my__mark" with two underscores.
        return new Regex("\\s").Replace(value, "_");
    }

    #endregion
}
