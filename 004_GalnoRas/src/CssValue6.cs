/*
 * Abstract base for a CSS value that holds either a concrete length (Kind 0) or one of the
 * keywords inherit, initial or unset (Kind 1 to 3). Predicates and accessors test Kind first and
 * read Value only when it is 0, throwing where a concrete value is required. Revision gives the
 * value text, which ToCss joins with the subclass's Version through CssWriter. Equality and
 * hashing combine the runtime type, Kind and Value.
 */
using System;
using System.Diagnostics;
using System.IO;

abstract class CssValue6 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
{
    /// <summary>
    /// 0 means Value is in use; 1, 2 and 3 select inherit, initial and unset in Revision.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected readonly byte Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected readonly CssLength Value;


    public abstract string Version { get; }

    protected CssValue6()
    {
        Kind = 0;
        Value = CssLength.Zero;
    }

    /// <summary>
    /// Keyword form: Value stays CssLength.Zero, so equality and hashing depend on Kind alone.
    /// </summary>
    protected CssValue6(byte state)
    {
        Kind = state;
        Value = CssLength.Zero;
    }

    protected CssValue6(CssLength value)
    {
        Kind = 0;
        Value = value;
    }

    public bool IsDeprecated => false;

    public ValueKind Origin =>
        ValueKind.ConstrainedSingle;

    /// <summary>
    /// True only for a concrete value whose length reports IsNone; keywords give false.
    /// </summary>
    public bool HashKey
    {
        get
        {
            if (Kind == 0)
            {
                return Value.IsNone();
            }

            return false;
        }
    }

    public bool IsStable => Kind >= 1 && Kind <= 3;

    public bool IsPercentDefined()
    {
        if (Kind == 0)
        {
            return Value.IsHundredPercent();
        }

        return false;
    }

    /// <summary>
    /// A concrete value is length-defined unless it is 100%, so this and IsPercentDefined never
    /// both hold, and keywords fail both.
    /// </summary>
    public bool IsLengthDefined()
    {
        if (Kind == 0)
        {
            return !Value.IsHundredPercent();
        }

        return false;
    }

    public CssLength2 GetLength()
    {
        if (IsLengthDefined())
        {
            return Value.GetLengthValue();
        }

        throw new InvalidOperationException("Current value is not a length-defined");
    }

    public CssLength GetLocalValue()
    {
        if (Kind == 0)
        {
            return Value;
        }

        throw new InvalidOperationException("Current margin-left declaration contains a global value");
    }

    public string Revision
    {
        get
        {
            switch (Kind)

            {
                case 0:
                    return Value.ToCssString();

                case 1:
                    return "inherit";
                case 2:
                    return "initial";
                case 3:
                    return "unset";
            }

            // Reached for any Kind outside 0 to 3, e.g. a subclass passing 4 to the byte
            // constructor.
            throw new InvalidOperationException(
                string.Format("Unexpected value '{0}' has occurred", Kind));
        }
    }

    public string ToCss(FormatOptions provider)
    {
        return CssWriter.Combine(Version, Revision, provider);
    }

    public void ToCss(FormatOptions provider, TextWriter writer)
    {
        CssWriter.Combine(Version, Revision, provider, writer);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the multiplication wrap rather than throw when overflow checking is
            // on.
            return (Kind.GetHashCode() * 397) ^ Value.GetHashCode();
        }
    }

    public bool Equals(IVersionedItem other)
    {
        return AreEqualObjects(this, other);
    }

    protected static bool AreEqualObjects(CssValue6 a, object b)
    {
        if (!(b is CssValue6))
        {
            return false;
        }

        return AreEqual(a, (CssValue6)b);
    }

    protected static bool AreEqual(CssValue6 a, CssValue6 b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (a is null || b is null)
        {
            return false;
        }

        // Instances of different subclasses are never equal, even with matching Kind and Value.
        if (a.GetType() != b.GetType())
        {
            return false;
        }

        if (a.Kind == b.Kind)
        {
            return a.Value.Equals(b.Value);
        }

        return false;
    }
}
