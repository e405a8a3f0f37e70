/*
 * Pairs a required EncodedSource with an optional IExtraItem and encodes them as a DER sequence of
 * one or two elements; static helpers build instances from objects or sources through
 * Asn1Sequence.
 */
using System;

internal sealed class ObjectWrapper2 : Asn1Encodable
	{
	    private readonly EncodedSource inner;
	    private readonly IExtraItem extra;

	    public ObjectWrapper2(EncodedSource inner)
	        : this(inner, (IExtraItem)null)
	    {
	    }

	    public ObjectWrapper2(EncodedSource inner, IExtraItem extra)
	    {
	        // A null inner throws ArgumentNullException, while extra may be null.
	        this.inner = inner ?? throw new ArgumentNullException(StringTable.cgza(1245997068));
	        this.extra = extra;
	    }

	    public static ObjectWrapper2 FromObject(object value)
	    {
	        if (value == null)
	            return null;

	        // An existing ObjectWrapper2 is returned as the same instance rather than wrapped
	        // again.
	        var wrapper = value as ObjectWrapper2;
	        if (wrapper != null)
	            return wrapper;

	        return new ObjectWrapper2(Asn1Sequence.brye(value));
	    }

	    public static ObjectWrapper2 FromFormat(Source2 source, bool isExplicit)
	    {
	        return new ObjectWrapper2(Asn1Sequence.brye(source, isExplicit));
	    }

	    public static ObjectWrapper2 FromEncoded(Source2 source, bool isExplicit)
	    {
	        return new ObjectWrapper2(Asn1Sequence.bryf(source, isExplicit));
	    }

	    public EncodedSource GetInner()
	    {
	        return inner;
	    }

	    public IExtraItem GetExtra()
	    {
	        return extra;
	    }

	    public override Asn1Object CreateBuilder()
	    {
	        // The extra element is included only when present; both casts throw
	        // InvalidCastException if the object is not Asn1Encodable.
	        if (extra != null)
	            return new DerSequence((Asn1Encodable) inner, (Asn1Encodable) extra);

	        return new DerSequence((Asn1Encodable) inner);
	    }
	}
