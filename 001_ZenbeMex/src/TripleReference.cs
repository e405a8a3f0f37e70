/*
 * A node with three parts, where the second and third are required and the first may be null.
 * Instances come from the constructor, from any object through FromObject, or from a source stream
 * through ArgumentList. Serialize writes the three parts in order, adding the first through an
 * overload that also takes false and 0.
 */
using System;

internal sealed partial class TripleReference : NodeBase2
{
    private readonly LeftTerm first;
    private readonly CertificateChain second;
    private readonly ContextRef2 third;

    public TripleReference(LeftTerm first, CertificateChain second, ContextRef2 third)
    {
        this.first = first;
        // A null second or third part throws ArgumentNullException with a message from the string
        // table; the first part has no such check.
        this.second = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928256));
        this.third = third ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928195));
    }

    /// <summary>
    /// Creates instance from <paramref name="obj"/> object.
    /// </summary>
    /// <returns>Created instance.</returns>
    public static TripleReference FromObject(object obj)
    {
        // A null object returns null instead of throwing.
        if (obj == null)
        {
            return null;
        }

        if (obj is TripleReference reference)
        {
            // An existing instance is returned as it is, without being copied.
            return reference;
        }

        // Any other object is converted through ArgumentList.GetInstance and then wrapped.
        return new TripleReference(ArgumentList.GetInstance(obj));
    }

    /// <summary>
    /// Creates instance from <paramref name="source"/> object.
    /// </summary>
    /// <returns>
    /// Created instance.
    /// </returns>
    public static TripleReference FromSource(SourceStream source, bool declaredExplicit)
    {
        return new TripleReference(ArgumentList.GetInstance(source, declaredExplicit));
    }

    /// <summary>
    /// Create instance from <paramref name="source"/> object.
    /// </summary>
    /// <returns>Created instance.</returns>
    public static TripleReference FromAlternateSource(SourceStream source, bool declaredExplicit)
    {
        // This differs from FromSource only in using ArgumentList.GetTaggedInstance.
        return new TripleReference(ArgumentList.GetTaggedInstance(source, declaredExplicit));
    }

    public LeftTerm GetFirst()
    {
        return first;
    }

    public CertificateChain GetSecond()
    {
        return second;
    }

    public ContextRef2 GetThird()
    {
        return third;
    }

    public override AsnObject Serialize()
    {
        // The capacity of 3 matches the three parts added below.
        var builder = new ItemList5(3);
        builder.Add(false, 0, first);
        builder.Add(second);
        builder.Add(third);
        return new ValueCollection2(builder);
    }
}
