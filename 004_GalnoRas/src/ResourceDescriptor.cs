using System;

/// <summary>
/// Resource descriptor.
/// </summary>
internal sealed class ResourceDescriptor
{
    /// <summary>
    /// Holds a key, options and identifier exactly as passed. No argument is checked, so a null key
    /// or null options are stored as null.
    /// </summary>
    private string key;
    private ProcessingOptions2 options;
    private Guid identifier;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceDescriptor"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="options">The options.</param>
    /// <param name="identifier">The identifier.</param>
    public ResourceDescriptor(string key, ProcessingOptions2 options, Guid identifier)
    {
        // The overload chosen by the argument's type decides which field is set.
        this.PropertyPremission(key);
        this.PropertyPremission(options);
        this.PropertyPremission(identifier);
    }

    /// <summary>
    /// Gets the key.
    /// </summary>
    /// <returns>The key.</returns>
    public string GetKey()
    {
        return this.key;
    }

    private void PropertyPremission(string obj)
    {
        this.key = obj;
    }

    /// <summary>
    /// Gets the options.
    /// </summary>
    /// <returns>The options.</returns>
    public ProcessingOptions2 GetOptions()
    {
        return this.options;
    }

    private void PropertyPremission(ProcessingOptions2 obj)
    {
        this.options = obj;
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>The identifier.</returns>
    public Guid GetIdentifier()
    {
        return this.identifier;
    }

    private void PropertyPremission(Guid obj)
    {
        this.identifier = obj;
    }
}
