using System;

/// <summary>
/// A name together with a flag.
/// </summary>
internal sealed class NamedOption
{
    private string _name;

    private bool _enabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="NamedOption"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="enabled">The flag value.</param>
    /// <exception cref="ArgumentNullException">
    ///     <paramref name="name"/> is null.</exception>
    internal NamedOption(string name, bool enabled)
    {
        // A null name is rejected; an empty name is accepted.
        if (name == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109236183));
        }

        // The setters are private, so name and flag are fixed after construction.
        this.SetName(name);
        this.SetEnabled(enabled);
    }

    internal string GetName()
    {
        return this._name;
    }

    private void SetName(string value)
    {
        this._name = value;
    }

    internal bool GetEnabled()
    {
        return this._enabled;
    }

    private void SetEnabled(bool value)
    {
        this._enabled = value;
    }
}
