/// <summary>
/// Holds a Binding and an Asn1Factory encoded as a two-element list, and rebuilds them from such a
/// list.
/// </summary>
internal sealed class EncodedPair : DocumentHandleBase
{
    private readonly Binding first;

    private readonly Asn1Factory second;

    /// <summary>
    /// Element 0 always becomes the Binding and element 1 the Asn1Factory, the same order
    /// GetDataHandle writes; any other count throws with the count in the message.
    /// </summary>
    private EncodedPair(ValueList2 values)
    {
        int count = values.Count;
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1245999773));
        }
        first = Binding.eelf(values[0]);
        second = Asn1Factory.egcd(values[1]);
    }

    public EncodedPair(Binding first, Asn1Factory second)
    {
        this.first = first ?? throw new System.ArgumentNullException(StringTable.cgza(1245999754));
        this.second = second ?? throw new System.ArgumentNullException(StringTable.cgza(1245999751));
    }

    /// <summary>
    /// Null gives null and an existing EncodedPair comes back as the same instance; anything else
    /// goes through ValueList2.brye and must hold exactly two elements.
    /// </summary>
    public static EncodedPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is EncodedPair)
        {
            return (EncodedPair)value;
        }
        return new EncodedPair(ValueList2.brye(value));
    }

    public static EncodedPair FromEncoded(ValueSource2 source, bool isExplicit)
    {
        return new EncodedPair(ValueList2.brye(source, isExplicit));
    }

    /// <summary>
    /// Differs from FromEncoded only in reading the source with ValueList2.bryf instead of brye.
    /// </summary>
    public static EncodedPair FromRaw(ValueSource2 source, bool isExplicit)
    {
        return new EncodedPair(ValueList2.bryf(source, isExplicit));
    }

    public Binding GetFirst()
    {
        return first;
    }

    public Asn1Factory GetSecond()
    {
        return second;
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(first, second);
    }
}
