/// <summary>
/// A command node that holds two names.
/// </summary>
internal abstract class DualNameEntry : CommandNodeBase
{

    /// <summary>
    /// The first name.
    /// </summary>
    private string firstName;
    /// <summary>
    /// The second name.
    /// </summary>
    private string secondName;

#pragma warning disable SA1201 // Elements should appear in the correct order
    /// <summary>
    /// Initializes a new instance of the <see cref="DualNameEntry" /> class.
    /// </summary>
    /// <param name="firstName">The first name.</param>
    /// <param name="secondName">The second name.</param>
    protected DualNameEntry(string firstName, string secondName)
#pragma warning restore SA1201 // Elements should appear in the correct order
    {
        // Both names are stored as given, without null checks.
        this.firstName = firstName;
        this.secondName = secondName;
    }

    /// <summary>
    /// Gets the first name.
    /// </summary>
    /// <returns>System.String.</returns>
    public string FirstName()
    {
        return this.firstName;
    }

    /// <summary>
    /// Gets the second name.
    /// </summary>
    /// <returns>System.String.</returns>
    public string SecondName()
    {
        return this.secondName;
    }
}
