/// <summary>
/// Wraps an Asn1Sequence as an encodable object whose GetHandle returns that sequence. FromObject
/// returns null for null, returns an existing wrapper unchanged, and otherwise converts the value
/// through Asn1Sequence.GetInstance. FromSource and FromSourceLenient build a wrapper from a source
/// and an explicit flag, using GetInstance or GetInstanceLenient.
/// </summary>
internal sealed class NativeHandleWrapper : Asn1Encodable
{
    private readonly Asn1Sequence sequence;

    private NativeHandleWrapper(Asn1Sequence value)
    {
        sequence = value;
    }

    public static NativeHandleWrapper FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        var wrapper = value as NativeHandleWrapper;
        return wrapper != null ? wrapper : new NativeHandleWrapper(Asn1Sequence.GetInstance(value));
    }

    public static NativeHandleWrapper FromSource(Source2 source, bool isExplicit)
    {
        return new NativeHandleWrapper(Asn1Sequence.GetInstance(source, isExplicit));
    }

    public static NativeHandleWrapper FromSourceLenient(Source2 source, bool isExplicit)
    {
        return new NativeHandleWrapper(Asn1Sequence.GetInstanceLenient(source, isExplicit));
    }

    public override Asn1Object GetHandle()
    {
        return sequence;
    }
}
