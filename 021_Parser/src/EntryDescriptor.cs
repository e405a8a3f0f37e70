/// <summary>
/// Holds a user, a name, a value and a kind.
/// </summary>
internal sealed class EntryDescriptor
{
    // Private Fields
    private UserInfo page;
    private string name;
    private string value;
    private AuthMode kind;

    /// <summary>
    /// Instantiates new instance of <see cref="EntryDescriptor"/> class.
    /// </summary>
    public EntryDescriptor()
    {
        // Starts with the default AuthMode. The three-argument constructor leaves the kind at this
        // default.
        SetKind(default(AuthMode));
    }

    /// <summary>
    /// Instantiates new instance of <see cref="EntryDescriptor"/> class
    /// setting the user, the name and the value.
    /// </summary>
    public EntryDescriptor(UserInfo page, string name, string value)
        : this()
    {
        // The setters only assign, so null values are stored as given.
        SetPage(page);
        SetName(name);
        SetValue(value);
    }

    public UserInfo GetPage()
    {
        return this.page;
    }

    /// <summary>
    /// No validation; any value, including null, replaces the current one.
    /// </summary>
    public void SetPage(UserInfo value)
    {
        this.page = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }

    public AuthMode GetKind()
    {
        return this.kind;
    }

    /// <summary>
    /// Any AuthMode value is accepted without range checking.
    /// </summary>
    public void SetKind(AuthMode value)
    {
        this.kind = value;
    }
}
