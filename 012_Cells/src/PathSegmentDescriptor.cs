/// <summary>
/// Holds one parsed entry of at most five ASN.1 elements: an optional leading qualifier, a required
/// operand sequence, and optional selectors, name or byte literal. Create builds it from an
/// ElementSet, checking the order and type of each element and throwing ArgumentException on
/// anything else. The public constructor builds it from typed values instead. GetIdentity encodes
/// the fields back into a DerSequence in the same order, and the getters turn the stored sets back
/// into typed arrays. A fixed set of ObjectIdentifier keys is built once from one shared prefix.
/// </summary>
internal sealed class PathSegmentDescriptor : SerializableBase {
  public static readonly ObjectIdentifier KeyBase;

	public static readonly ObjectIdentifier KeyPrimary;

	public static readonly ObjectIdentifier KeySecondary;

	public static readonly ObjectIdentifier KeyTertiary;

	public static readonly ObjectIdentifier KeyQuaternary;

	public static readonly ObjectIdentifier KeyQuinary;

	public static readonly ObjectIdentifier KeySenary;

	public static readonly ObjectIdentifier KeySeptenary;

	public static readonly ObjectIdentifier KeyOctonary;

	public static readonly ObjectIdentifier KeyNonary;

	public static readonly ObjectIdentifier KeyDenary;

	public static readonly ObjectIdentifier KeyUndenary;

	public static readonly ObjectIdentifier KeyDuodenary;

	public static readonly ObjectIdentifier KeyTridenary;

	public static readonly ObjectIdentifier KeyQuattuordenary;

	public static readonly ObjectIdentifier KeyQuindenary;

	public static readonly ObjectIdentifier KeySexdenary;

	public static readonly ObjectIdentifier KeySeptendenary;

	public static readonly ObjectIdentifier KeyOctodenary;

	private readonly ob qualifier;

	private readonly ElementSet operands;

	private readonly ElementSet selectors;

	private readonly string name;

	private readonly BlobValue literal;

	private PathSegmentDescriptor(ElementSet sequence)
	{
		// More than five elements is rejected before anything is read. Example: [Source with
		// GetCount() 0, ElementSet, ElementSet, PointerTypeRef, AsnOctetString] has five elements
		// and fills qualifier, operands, selectors, name and literal in that order.
		if (sequence.Count() > 5)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188232360) + sequence.Count());
		}
		System.Collections.IEnumerator enumerator = sequence.GetEnumerator();
		enumerator.MoveNext();
		SerializableBase element = (SerializableBase)enumerator.Current;
		// A qualifier is taken only when it is the first element and its GetCount() is 0; any
		// other count throws. Without one, the first element itself must convert to the operand
		// set.
		if (element is Source)
		{
			Source source = (Source)element;
			if (source.GetCount() != 0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188347671) + source.GetCount());
			}
			qualifier = ob.njq(source, true);
			enumerator.MoveNext();
			element = (SerializableBase)enumerator.Current;
		}
		operands = ElementSet.FromObject(element);
		// The element after the operands may be selectors, a name or a byte literal; any other
		// type throws.
		if (enumerator.MoveNext())
		{
			element = (SerializableBase)enumerator.Current;
			if (element is ElementSet)
			{
				selectors = ElementSet.FromObject(element);
			}
			else if (element is PointerTypeRef)
			{
				name = PointerTypeRef.oxp(element).oxq();
			}
			else
			{
				if (!(element is BlobValue))
				{
					throw new System.ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(element));
				}
				literal = BlobValue.FromObject(element);
			}
		}
		// The next slot accepts only a name or an octet-string literal, and the one after it only
		// an octet string; running out of elements at any point just ends parsing.
		if (enumerator.MoveNext())
		{
			element = (SerializableBase)enumerator.Current;
			if (element is PointerTypeRef)
			{
				name = PointerTypeRef.oxp(element).oxq();
			}
			else
			{
				if (!(element is AsnOctetString))
				{
					throw new System.ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(element));
				}
				literal = (AsnOctetString)element;
			}
		}
		if (!enumerator.MoveNext())
		{
			return;
		}
		element = (SerializableBase)enumerator.Current;
		if (element is AsnOctetString)
		{
			literal = (AsnOctetString)element;
			return;
		}
		throw new System.ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(element));
	}

	public PathSegmentDescriptor(ob qualifier, WorkbookReference[] operands, ObjectIdentifier[] selectors, string name, BlobValue literal)
	{
		this.qualifier = qualifier;
		// Assigning the WorkbookReference array to a SerializableBase[] relies on array
		// covariance. Selectors stay null when not given, and GetSelectors turns that into an
		// empty array.
		SerializableBase[] elements = operands;
		this.operands = new DerSequence(elements);
		if (selectors != null)
		{
			elements = selectors;
			this.selectors = new DerSequence(elements);
		}
		this.name = name;
		this.literal = literal;
	}

	static PathSegmentDescriptor()
	{
		// Each key is an ObjectIdentifier made of the ob.njm prefix followed by a pooled suffix;
		// they are assigned once, when the type is first used.
		KeyBase = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188341521));
		KeyPrimary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188341514));
		KeySecondary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188341549));
		KeyTertiary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188341542));
		KeyQuaternary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188341587));
		KeyQuinary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347424));
		KeySenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347413));
		KeySeptenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347406));
		KeyOctonary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347451));
		KeyNonary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347444));
		KeyDenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347434));
		KeyUndenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347432));
		KeyDuodenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347486));
		KeyTridenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347468));
		KeyQuattuordenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347458));
		KeyQuindenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347067));
		KeySexdenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347057));
		KeySeptendenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347055));
		KeyOctodenary = new ObjectIdentifier(ob.njm?.ToString() + StringPool.Lookup(-188347045));
	}

	public static PathSegmentDescriptor Create(object value)
	{
		// A null input returns null, and an existing instance is returned as is rather than
		// copied.
		if (value == null || value is PathSegmentDescriptor)
		{
			return (PathSegmentDescriptor)value;
		}
		if (value is ElementSet)
		{
			return new PathSegmentDescriptor((ElementSet)value);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188347091));
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		elements.xgz(true, 0, qualifier);
		elements.xgz(operands);
		// Elements are added in the order the private constructor reads them: qualifier, operands,
		// selectors, name, literal. Selectors and literal go through xha, while name is checked
		// for null here before it is added.
		elements.xha(new SerializableBase[1] { selectors });
		if (name != null)
		{
			elements.xgz(new PointerTypeRef(name, true));
		}
		elements.xha(new SerializableBase[1] { literal });
		return new DerSequence(elements);
	}

	public BlobValue GetLiteral()
	{
		return literal;
	}

	public ob GetQualifier()
	{
		return qualifier;
	}

	public WorkbookReference[] GetOperands()
	{
		WorkbookReference[] array = new WorkbookReference[operands.Count()];
		for (int i = 0; i < operands.Count(); i++)
		{
			// Each call builds a fresh array by converting every stored operand with
			// WorkbookReference.bvao.
			array[i] = WorkbookReference.bvao(operands[i]);
		}
		return array;
	}

	public ObjectIdentifier[] GetSelectors()
	{
		if (selectors == null)
		{
			return new ObjectIdentifier[0];
		}
		ObjectIdentifier[] array = new ObjectIdentifier[selectors.Count()];
		for (int i = 0; i < selectors.Count(); i++)
		{
			array[i] = ObjectIdentifier.FromObject(selectors[i]);
		}
		return array;
	}

	public string GetName()
	{
		return name;
	}
}
