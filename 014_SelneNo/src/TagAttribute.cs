/// <summary>
/// Attribute carrying an optional name.
/// </summary>
internal sealed class TagAttribute : System.Attribute
{
    /// <summary>
    /// The name
    /// </summary>
    private readonly string name;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagAttribute"/> class.
    /// </summary>
    public TagAttribute()
    {
        // Without a name, GetName returns null and ToString falls back to the base result.
        name = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagAttribute"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public TagAttribute(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // A null or empty name both fall back to Attribute's default ToString, which gives the
        // type name.
        return string.IsNullOrEmpty(name) ? base.ToString() : name;
    }
}
