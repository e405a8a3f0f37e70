/*
 * Abstract base for matchers that test either a string or a ChangeScope, with an enabled flag that
 * defaults to false.
 */
using System.Diagnostics;

internal abstract class SelectorBase
{
    private bool enabled;

    internal abstract bool Matches(string value);

    internal abstract bool Matches(ChangeScope scope);

    internal virtual bool Enabled()
    {
        return this.enabled;
    }

    internal virtual void Enabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless the SelectorTrace symbol is defined.
    /// </summary>
    [Conditional("SelectorTrace")]
    protected static void WriteTrace(string format, object[] args)
    {
    }
}
