/*
 * Wraps one fixed boolean as cipher parameters, with equality and hash code based only on that
 * value.
 */
using System.Diagnostics.CodeAnalysis;

internal class FlagHolder : ICipherParameters
{
    private readonly bool flag;

    public FlagHolder(bool newValue)
    {
        flag = newValue;
    }

    public bool GetFlag()
    {
        return this.flag;
    }

    public override bool Equals(object obj) => obj is FlagHolder other && HasSameFlag(other);

    /// <summary>
    /// Needs a non-null argument; Equals guarantees one through its type test.
    /// </summary>
    protected bool HasSameFlag(FlagHolder other) => this.flag == other.flag;

    public override int GetHashCode() => this.flag.GetHashCode();
}
