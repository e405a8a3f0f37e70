using System;

/// <summary>
/// Record that holds a text value
/// </summary>
internal sealed class TextIdentifier : UnsupportedRecordBase
{
    /// <summary>
    /// The name is set only in the constructors; SetName always throws, so the text cannot change
    /// after the object is made.
    /// </summary>
    private string name;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextIdentifier" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public TextIdentifier(string name)
        : this(name, 21)
    {
        // The chained constructor has already stored the name, so this second store changes
        // nothing.
        this.name = name;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextIdentifier" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="typeCode">The type code</param>
    public TextIdentifier(string name, short typeCode)
        : base(typeCode)
    {
        this.name = name;
    }

    /// <summary>
    /// Creates  new instance of <see cref="TextIdentifier"/> class.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <returns>Instance of <see cref="TextIdentifier"/> class</returns>
    public static TextIdentifier FromText(string value)
    {
        // A record made from text alone gets type code 21.
        return new TextIdentifier(value);
    }

    /// <summary>
    /// Creates new instance of <see cref="TextIdentifier"/> class with type code 23.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <returns>Instance of <see cref="TextIdentifier"/> class</returns>
    public static TextIdentifier FromTextWithCode(string value)
    {
        // Records made here get type code 23, so they never compare equal to a code 21 record with
        // the same text.
        return new TextIdentifier(value, 23);
    }

    /// <summary>
    /// getter for name
    /// </summary>
    /// <returns>template name</returns>
    public override string GetStringValue()
    {
        return name;
    }

    /// Getter for object name
    /// <returns>template name</returns>
    public override string BuildName()
    {
        return name;
    }

    /// Setter for object name
    /// <param name="value">template name</param>
    public override void SetName(string value)
    {
        // Renaming always throws, which keeps the stored text fixed.
        throw new CodedException(15);
    }

    /// <summary>
    /// compares this object with obj
    /// </summary>
    /// <param name="obj">object to compare with</param>
    /// <returns>are objects equal</returns>
    protected override bool __n491795be1a5d34babf136db3(CodedValue obj)
    {
        var otherBase = obj as TextIdentifier;

        // Anything that is not a TextIdentifier is never equal, including null.
        if (otherBase == null) return false;

        if (ReferenceEquals(this, otherBase)) return true;

        // Two records are equal only when both the type code and the text match; a null name on
        // this side throws here.
        return GetCode().Equals(otherBase.GetCode()) && name.Equals(otherBase.name);
    }
}
