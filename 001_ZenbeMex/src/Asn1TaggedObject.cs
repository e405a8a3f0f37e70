/// <summary>
/// Holds a tagged value with an optional identifier, length and content, and converts it to and
/// from a flat element list. The list constructor reads the three optional elements in a fixed
/// order and then requires a ValueSource2 as the last element. That source's bqrp() number, 0 to 2,
/// becomes tagNumber and chooses how the tagged value is read. BuildPrimitive writes the fields
/// back in the same order with the value wrapped in an ExplicitTag, and the encoding overrides
/// serialize that list. The static helpers and the nested TypeFactory turn objects, byte arrays or
/// tagged sources into instances.
/// </summary>
internal class Asn1TaggedObject : Asn1Object
{
    /// <summary>
    /// Null when the element list had no leading ItemKey2. Length and content are optional in the
    /// same way, which is why hashing and equality treat all three as possibly null.
    /// </summary>
    internal readonly ItemKey2 identifier;

    internal readonly IntegerValue length;

    internal readonly mfd content;

    /// <summary>
    /// Every constructor passes this through CheckTagNumber, so it is always 0, 1 or 2;
    /// BuildPrimitive also uses 0 to mark the tag explicit.
    /// </summary>
    internal readonly int tagNumber;

    internal readonly Asn1Object taggedValue;

    public Asn1TaggedObject(ItemList items) : this((ValueList2)new FlatNodes(items))
    {
    }

    public Asn1TaggedObject(ValueList2 elements)
    {
        // index tracks the position of current and advances only when an optional element is
        // found, so a missing one leaves the next check on the same element. Example: [ItemKey2,
        // ValueSource2] ends with index 1 and the source as current.
        int index = 0;
        Asn1Object current = GetElement(elements, index);
        if ((object)current is ItemKey2)
        {
            identifier = (ItemKey2)(object)current;
            current = GetElement(elements, (index = index + 1));
        }
        if ((object)current is IntegerValue)
        {
            length = (IntegerValue)(object)current;
            current = GetElement(elements, (index = index + 1));
        }
        // Any element here that is not a ValueSource2 is taken as the content, so the tagged
        // source itself is never consumed as content.
        if (!((object)current is ValueSource2))
        {
            content = (mfd)(object)current;
            current = GetElement(elements, (index = index + 1));
        }
        // The tagged source must be the final element. With index 1 the list must hold exactly 2
        // elements, so trailing elements are rejected.
        if (elements.Count != index + 1)
        {
            throw new System.ArgumentException(StringTable.cgza(1245989005), StringTable.cgza(1245988974));
        }
        if (!((object)current is ValueSource2))
        {
            throw new System.ArgumentException(StringTable.cgza(1245988955), StringTable.cgza(1245988867));
        }
        ValueSource2 tagged = (ValueSource2)(object)current;
        // The tag is checked before ReadTaggedValue, which switches on the same number.
        tagNumber = CheckTagNumber(tagged.bqrp());
        taggedValue = ReadTaggedValue(tagged);
    }

    [System.Obsolete("Pass 'externalData' at type Asn1TaggedObject")]
    public Asn1TaggedObject(ItemKey2 id, IntegerValue len, mfd data, ExplicitTag tag) : this(id, len, data, (ValueSource2)tag)
    {
    }

    public Asn1TaggedObject(ItemKey2 id, IntegerValue len, mfd data, ValueSource2 tagged)
    {
        identifier = id;
        length = len;
        content = data;
        tagNumber = CheckTagNumber(tagged.bqrp());
        taggedValue = ReadTaggedValue(tagged);
    }

    /// <summary>
    /// Builds from an already decoded value: the tag is given as a number, and ConvertTagged
    /// converts the value instead of reading it from a source.
    /// </summary>
    public Asn1TaggedObject(ItemKey2 id, IntegerValue len, mfd data, int tag, Asn1Object value)
    {
        identifier = id;
        length = len;
        content = data;
        tagNumber = CheckTagNumber(tag);
        taggedValue = ConvertTagged(tag, value);
    }

    /// <summary>
    /// Null gives null, and an existing instance is returned unchanged. An IDataProvider that is
    /// not an Asn1Object is accepted only if its data handle is an Asn1TaggedObject; a byte array
    /// is parsed by the factory, with IOException rethrown as ArgumentException. Anything else,
    /// including an Asn1Object of another kind, throws ArgumentException naming the type.
    /// </summary>
    public static Asn1TaggedObject GetInstance(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        Asn1TaggedObject tagged = obj as Asn1TaggedObject;
        if (tagged != null)
        {
            return tagged;
        }
        IDataProvider provider = obj as IDataProvider;
        if (provider != null)
        {
            if (!(obj is Asn1Object))
            {
                Asn1TaggedObject converted = (object)provider.GetDataHandle() as Asn1TaggedObject;
                if (converted != null)
                {
                    return converted;
                }
            }
        }
        else
        {
            byte[] bytes = obj as byte[];
            if (bytes != null)
            {
                try
                {
                    return (Asn1TaggedObject)(object)Asn1TaggedObject.TypeFactory.Factory.FromBytes(bytes);
                }
                catch (System.IO.IOException ex)
                {
                    throw new System.ArgumentException(StringTable.cgza(1245990904) + ex.Message);
                }
            }
        }
        throw new System.ArgumentException(StringTable.cgza(1246005819) + StringUtil.GetTypeName(obj), StringTable.cgza(1245990863));
    }

    public static Asn1TaggedObject GetExplicit(ValueSource2 source, bool declaredExplicit)
    {
        return (Asn1TaggedObject)(object)Asn1TaggedObject.TypeFactory.Factory.ConvertWith(source, declaredExplicit);
    }

    /// <summary>
    /// Unlike GetInstance, null input throws here, while a handle of any other type yields null
    /// instead of an exception.
    /// </summary>
    public static Asn1TaggedObject FromEncodable(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1245990852));
        }
        Asn1TaggedObject tagged = (object)handle as Asn1TaggedObject;
        if (tagged != null)
        {
            return tagged;
        }
        return null;
    }

    public static Asn1TaggedObject GetImplicit(ValueSource2 source, bool declaredExplicit)
    {
        return (Asn1TaggedObject)(object)Asn1TaggedObject.TypeFactory.Factory.Evaluate(source, declaredExplicit);
    }

    internal virtual ValueList2 BuildPrimitive()
    {
        // Follows the parsing order of the list constructor: identifier, length and content, then
        // the tag wrapper last, whose first argument is true only for tag 0.
        ItemList items = new ItemList(4);
        items.acet(new DocumentHandleBase[]{ identifier, length, content });
        items.acer((DocumentHandleBase)new ExplicitTag(tagNumber == 0, tagNumber, (DocumentHandleBase)taggedValue));
        return new ItemList2(items);
    }

    internal sealed override IWeighted GetEncodedSlice(int encoding)
    {
        // Defaults to tag class 0 and tag 8, the same number the TypeFactory passes to its base.
        return GetEncodedRange(encoding, 0, 8);
    }

    internal override IWeighted GetEncodedRange(int encoding, int tagClass, int tag)
    {
        return BuildPrimitive().ywo(3, tagClass, tag);
    }

    internal sealed override ByteSequence GetEncodedStream()
    {
        return GetEncodedBuffer(0, 8);
    }

    internal sealed override ByteSequence GetEncodedBuffer(int tagClass, int tag)
    {
        return BuildPrimitive().ywo(tagClass, tag);
    }

    protected override int ComputeHashCode()
    {
        // Null optional fields contribute 0 through GetHashOrZero, while taggedValue is hashed
        // directly.
        return ThreadSafeInit.GetHashOrZero((object)identifier) ^ ThreadSafeInit.GetHashOrZero((object)length) ^ ThreadSafeInit.GetHashOrZero((object)content) ^ tagNumber ^ taggedValue.GetHashCode();
    }

    protected override bool EqualsCore(Asn1Object other)
    {
        Asn1TaggedObject that = (object)other as Asn1TaggedObject;
        // object.Equals lets two null optional fields match; tagged values are compared through
        // bqoy.
        return that != null && object.Equals((object)identifier, (object)that.identifier) && object.Equals((object)length, (object)that.length) && object.Equals((object)content, (object)that.content) && tagNumber == that.tagNumber && taggedValue.bqoy(that.taggedValue);
    }

    public mfd GetContent()
    {
        return content;
    }

    public ItemKey2 GetIdentifier()
    {
        return identifier;
    }

    public int GetTagNumber()
    {
        return tagNumber;
    }

    public Asn1Object GetTaggedValue()
    {
        return taggedValue;
    }

    public IntegerValue GetLength()
    {
        return length;
    }

    /// <summary>
    /// An mfd is returned as is and an ers is wrapped in a new mfd; any other value throws
    /// ArgumentException.
    /// </summary>
    private static mfd ToContentValue(Asn1Object value)
    {
        if ((object)value is mfd)
        {
            return (mfd)(object)value;
        }
        if ((object)value is ers)
        {
            return new mfd((ers)(object)value);
        }
        throw new System.ArgumentException(StringTable.cgza(1245990833), StringTable.cgza(1245990791));
    }

    private static int CheckTagNumber(int tag)
    {
        // Accepts only 0 to 2; for example, 3 or -1 throws InvalidOperationException with the
        // number appended.
        if (tag < 0 || tag > 2)
        {
            throw new System.InvalidOperationException(StringTable.cgza(1245990780) + tag.ToString());
        }
        return tag;
    }

    private static Asn1Object ConvertTagged(int tag, Asn1Object value)
    {
        // Tags 1 and 2 are cast through their own converters, and 0 keeps the value unchanged. The
        // constructor checks the tag first, so default only sees 0.
        switch (tag)
        {
            case 1:
                return Asn1Factory.tnw.egch.Cast(value);
            case 2:
                return CategoryFilter.fjb.bixw.Cast(value);
            default:
                return value;
        }
    }

    private static Asn1Object ReadTaggedValue(ValueSource2 source)
    {
        ExpressionFactory2.eopk(source);
        // Tag 0 takes the source's data handle directly, while 1 and 2 are read through
        // Asn1Factory.egcd and CategoryFilter.bixl with false as the flag.
        switch (source.bqrp())
        {
            case 0:
                return source.bqrs().GetDataHandle();
            case 1:
                return Asn1Factory.egcd(source, false);
            case 2:
                return CategoryFilter.bixl(source, false);
            default:
                throw new System.ArgumentException(StringTable.cgza(1245990749) + ExpressionFactory2.eopo(source), StringTable.cgza(1245990721));
        }
    }

    private static Asn1Object GetElement(ValueList2 elements, int index)
    {
        // An index at or past the end means a required element is missing, at least the final
        // ValueSource2, so an empty list fails here at index 0.
        if (elements.Count <= index)
        {
            throw new System.ArgumentException(StringTable.cgza(1245990718), StringTable.cgza(1245990678));
        }
        return elements[index].GetDataHandle();
    }
    internal sealed class TypeFactory : TypedValueBase
    {
        /// <summary>
        /// With a private constructor, Factory is the only instance; GetInstance, GetExplicit and
        /// GetImplicit all go through it.
        /// </summary>
        private TypeFactory() : base(typeof(Asn1TaggedObject), 8)
        {
        }

        internal static readonly TypedValueBase Factory = new Asn1TaggedObject.TypeFactory();
    }
}
