/*
 * Abstract base for tagged ASN.1 objects: a tag class, a tag number, a wrapped base object and an
 * explicitness mode. The bool constructors set mode 1 for explicit and 2 for implicit, and the
 * list and byte factories create modes 3 and 4; a base that is itself Asn1Tagged always forces
 * mode 1. IsConstructed holds for modes 1 and 3 and IsStructured for 3 and 4, and unwrapping,
 * retagging and conversion branch on these. The static helpers turn arbitrary objects or bytes
 * into instances and pass tag checks to StructureFactory. Subclasses supply ToStructure and
 * CreateTagged.
 */
using System;

internal abstract class SourceStream : AsnObject, IColumnLayout, IArchiveHolder
{
	internal SourceStream(int explicitness, int tagClass, int tagNumber, NodeBase2 baseObject)
	{
		if (baseObject == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077905069));
		}
		// The tag class must be nonzero and use only the 0xC0 bits, so 64, 128 and 192 pass; 0
		// fails, and so does 32, since 32 & 192 is 0.
		if (tagClass == 0 || (tagClass & 192) != tagClass)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077905080) + tagClass, StringTable2.Lookup(-2077905034));
		}
		this.explicitness = ((baseObject is Asn1Tagged) ? 1 : explicitness);
		this.tagClass = tagClass;
		this.tagNumber = tagNumber;
		this.baseObject = baseObject;
	}

	/// <summary>
	/// Defaults the tag class to 128, the context-specific class.
	/// </summary>
	protected SourceStream(bool isExplicit, int tagNumber, NodeBase2 baseObject)
		: this(isExplicit, 128, tagNumber, baseObject)
	{
	}

	protected SourceStream(bool isExplicit, int tagClass, int tagNumber, NodeBase2 baseObject)
		: this((!isExplicit) ? 2 : 1, tagClass, tagNumber, baseObject)
	{
	}

	/// <summary>
	/// Resolution order: null gives null, an instance is returned as is, an IArchiveHolder that is
	/// not an AsnObject is accepted if its archive is an instance, and a byte array is parsed.
	/// Anything else throws ArgumentException, including an AsnObject of another kind. Bytes that
	/// parse to a non-tagged object throw InvalidOperationException from RequireTagged, which is
	/// not caught here.
	/// </summary>
	public static SourceStream FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		SourceStream result;
		if ((result = (obj as SourceStream)) != null)
		{
			return result;
		}
		IArchiveHolder holder = obj as IArchiveHolder;
		if (holder != null)
		{
			if (!(obj is AsnObject))
			{
				SourceStream archived;
				if ((archived = (holder.Archive() as SourceStream)) != null)
				{
					return archived;
				}
			}
		}
		else
		{
			byte[] array = obj as byte[];
			if (array != null)
			{
				try
				{
					return SourceStream.RequireTagged(AsnObject.FromByteArray(array));
				}
				catch (System.IO.IOException ex)
				{
					throw new ArgumentException(StringTable2.Lookup(-2077905053), StringTable2.Lookup(-2077904969), ex);
				}
			}
		}
		throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(obj), StringTable2.Lookup(-2077904980));
	}

	public static SourceStream FromObjectWithTag(object obj, int tagClass)
	{
		return StructureFactory.CheckTagClass(SourceStream.FromRequiredObject(obj), tagClass);
	}

	public static SourceStream FromObjectWithTagAndClass(object obj, int tagClass, int tagNumber)
	{
		return StructureFactory.CheckTag(SourceStream.FromRequiredObject(obj), tagClass, tagNumber);
	}

	/// <summary>
	/// Each of these three helpers rejects declaredExplicit false before checking for null, so a
	/// null input with false throws ArgumentException, not ArgumentNullException.
	/// </summary>
	public static SourceStream ApplyExplicit(SourceStream tagged, bool declaredExplicit)
	{
		return StructureFactory.GetExplicitContextBase(SourceStream.CheckDeclaredExplicit(tagged, declaredExplicit));
	}

	public static SourceStream ApplyExplicitTagged(SourceStream tagged, int tagClass, bool declaredExplicit)
	{
		return StructureFactory.GetExplicitBase(SourceStream.CheckDeclaredExplicit(tagged, declaredExplicit), tagClass);
	}

	public static SourceStream ApplyExplicitTagOf(SourceStream tagged, int tagClass, int tagNumber, bool declaredExplicit)
	{
		return StructureFactory.GetExplicitBaseTagged(SourceStream.CheckDeclaredExplicit(tagged, declaredExplicit), tagClass, tagNumber);
	}

	/// <summary>
	/// Unlike FromObject, a non-tagged node gives null instead of an exception; only null input
	/// throws.
	/// </summary>
	public static SourceStream AsTagged(NodeBase2 node)
	{
		if (node == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077904935));
		}
		SourceStream result;
		if ((result = (node as SourceStream)) != null)
		{
			return result;
		}
		return null;
	}

	protected override bool ContentEquals(AsnObject obj)
	{
		SourceStream other = obj as SourceStream;
		if (other == null || this.tagNumber != other.tagNumber || this.tagClass != other.tagClass)
		{
			return false;
		}
		// Different modes still compare equal when their constructed flags agree.
		if (this.explicitness != other.explicitness && this.IsConstructed() != other.IsConstructed())
		{
			return false;
		}
		AsnObject first = this.baseObject.Archive();
		AsnObject second = other.baseObject.Archive();
		// Identical archived content short-circuits to equal.
		if (first == second)
		{
			return true;
		}
		// Primitive forms compare full encodings, and an encoding failure counts as unequal.
		if (!this.IsConstructed())
		{
			bool result;
			try
			{
				byte[] a = this.GetEncoded();
				byte[] b = other.GetEncoded();
				result = ByteArrayHelper.AreEqual(a, b);
			}
			catch (System.IO.IOException)
			{
				result = false;
			}
			return result;
		}
		return first.IsSameAs(second);
	}

	protected override int ComputeHashCode()
	{
		// Mixes the class scaled by 7919, the number, 15 or 240 for the constructed flag, and the
		// content hash.
		return this.tagClass * 7919 ^ this.tagNumber ^ (this.IsConstructed() ? 15 : 240) ^ this.baseObject.Archive().GetContentHash();
	}

	public static SourceStream ToExplicitPrimitive(SourceStream tagged, bool declaredExplicit)
	{
		return SourceStream.CheckDeclaredExplicit(tagged, declaredExplicit).GetPrimitive();
	}

	private static SourceStream FromRequiredObject(object obj)
	{
		return SourceStream.FromObject(obj ?? throw new ArgumentNullException(StringTable2.Lookup(-2077904938)));
	}

	/// <summary>
	/// Throws when declaredExplicit is false; otherwise it returns tagged, which must not be null.
	/// </summary>
	private static SourceStream CheckDeclaredExplicit(SourceStream tagged, bool declaredExplicit)
	{
		if (!declaredExplicit)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077904957));
		}
		return tagged ?? throw new ArgumentNullException(StringTable2.Lookup(-2077905406));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetColumnCount()
	{
		// Returns the tag class.
		return this.tagClass;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetRowCount()
	{
		// Returns the tag number.
		return this.tagNumber;
	}

	public bool HasDefaultFlags()
	{
		// True only for the context-specific class, 128.
		return this.tagClass == 128;
	}

	public bool ContainsColumn(int tagNumber)
	{
		return this.tagClass == 128 && this.tagNumber == tagNumber;
	}

	public bool ContainsRange(int tagClass, int tagNumber)
	{
		return this.tagClass == tagClass && this.tagNumber == tagNumber;
	}

	public bool HasFlags(int tagClass)
	{
		return this.tagClass == tagClass;
	}

	public bool IsConstructed()
	{
		int num = this.explicitness;
		return num == 1 || num == 3;
	}

	internal bool IsStructured()
	{
		int num = this.explicitness;
		return num == 3 || num == 4;
	}

	public AsnObject GetContent()
	{
		// StructureFactory checks the tag class first, so this can throw before any content is
		// read.
		StructureFactory.CheckContextTagClass(this);
		return this.baseObject.Archive();
	}

	public NodeBase2 GetRawContent()
	{
		return this.baseObject;
	}

	public NodeBase2 GetConstructedContent()
	{
		if (!this.IsConstructed())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077905345));
		}
		return this.baseObject;
	}

	/// <summary>
	/// Only constructed forms unwrap; the archived base must itself be an instance, or
	/// RequireTagged throws.
	/// </summary>
	public SourceStream GetPrimitive()
	{
		if (!this.IsConstructed())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077905345));
		}
		return SourceStream.RequireTagged(this.baseObject.Archive());
	}

	/// <summary>
	/// Mode 1 cannot be retagged. Mode 2 unwraps its base and checks the requested tag against it,
	/// and every other mode asks the subclass for a new instance.
	/// </summary>
	public SourceStream Retag(int tagClass, int tagNumber)
	{
		if (tagClass == 0 || (tagClass & 192) != tagClass)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077905324) + tagClass, StringTable2.Lookup(-2077905291));
		}
		int num = this.explicitness;
		if (num == 1)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077905310));
		}
		if (num != 2)
		{
			return this.CreateTagged(tagClass, tagNumber);
		}
		return StructureFactory.CheckTag(SourceStream.RequireTagged(this.baseObject.Archive()), tagClass, tagNumber);
	}

	public AsnObject ConvertToKind(bool isExplicit, int kind)
	{
		ValueConverter5 converter = UniversalTypeRegistry.GetConverter(kind);
		if (converter == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077905217) + kind, StringTable2.Lookup(-2077905194));
		}
		return this.ConvertWith(isExplicit, converter);
	}

	/// <summary>
	/// Explicit reading needs a constructed form and converts the archived base. Implicit reading
	/// refuses mode 1. Mode 3 goes through the subclass's ToStructure, and mode 4 uses the content
	/// directly as an ArgumentList or else casts it to ByteSequence, which throws
	/// InvalidCastException for other types. Remaining modes convert the content as is.
	/// </summary>
	internal AsnObject ConvertWith(bool isExplicit, ValueConverter5 converter)
	{
		if (isExplicit)
		{
			if (!this.IsConstructed())
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2077905345));
			}
			return converter.EnsureInstance(this.baseObject.Archive());
		}
		else
		{
			if (1 == this.explicitness)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2077905310));
			}
			AsnObject content = this.baseObject.Archive();
			int num = this.explicitness;
			if (num != 3)
			{
				if (num != 4)
				{
					return converter.EnsureInstance(content);
				}
				ArgumentList list;
				if ((list = (content as ArgumentList)) == null)
				{
					return converter.CreateValue((ByteSequence)content);
				}
				return converter.CreateValueFromKey(list);
			}
			else
			{
				return converter.CreateValueFromKey(this.ToStructure(content));
			}
		}
	}

	/// <summary>
	/// Kinds 3, 4, 16 and 17 return a parser or cursor over the converted value, cast to the type
	/// each one expects; any other kind returns the converted value itself.
	/// </summary>
	public IArchiveHolder GetCell(bool isExplicit, int kind)
	{
		AsnObject content = this.ConvertToKind(isExplicit, kind);
		switch (kind)
		{
		case 3:
			return ((ContextRef2)content).AsEncodable();
		case 4:
			return ((ByteSource2)content).GetParser();
		default:
			if (kind == 16)
			{
				return ((ArgumentList)content).CreateCursor();
			}
			if (kind != 17)
			{
				return content;
			}
			return ((Asn1Collection)content).GetParser();
		}
	}

	public IArchiveHolder GetCurrent()
	{
		return this.GetConstructedContent();
	}

	public IColumnLayout Clone()
	{
		return this.GetPrimitive();
	}

	public IColumnLayout Slice(int tagClass, int tagNumber)
	{
		return this.Retag(tagClass, tagNumber);
	}

	public override string ToString()
	{
		return StructureFactory.FormatTag(this.tagClass, this.tagNumber) + this.baseObject;
	}

	/// <summary>
	/// Exactly one item is wrapped directly in mode 3; zero or several items are first gathered
	/// into a list and wrapped in mode 4.
	/// </summary>
	internal static AsnObject CreateFromList(int tagClass, int tagNumber, ItemList5 items)
	{
		if (items.Count != 1)
		{
			return new BufferView(4, tagClass, tagNumber, (NodeBase2)ArgumentList4.FromItems(items));
		}
		return new BufferView(3, tagClass, tagNumber, items[0]);
	}

	internal static AsnObject CreateTaggedList(int tagClass, int tagNumber, ItemList5 items)
	{
		if (items.Count != 1)
		{
			return new PolyLinePath(4, tagClass, tagNumber, (NodeBase2)NodeCollection2.Create(items));
		}
		return new PolyLinePath(3, tagClass, tagNumber, items[0]);
	}

	internal static AsnObject CreateFromBytes(int tagClass, int tagNumber, byte[] contents)
	{
		return new BufferView(4, tagClass, tagNumber, (NodeBase2)ByteSequence.FromBuffer(contents));
	}

	internal abstract ArgumentList ToStructure(AsnObject obj);

	internal abstract SourceStream CreateTagged(int tagClass, int tagNumber);

	private static SourceStream RequireTagged(AsnObject obj)
	{
		SourceStream result;
		if ((result = (obj as SourceStream)) != null)
		{
			return result;
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2077905213) + TypeNameFormatter2.GetTypeName(obj));
	}

	/// <summary>
	/// 1 and 2 come from the bool constructors, and 3 and 4 from the factory methods.
	/// </summary>
	internal readonly int explicitness;

	internal readonly int tagClass;

	internal readonly int tagNumber;

	internal readonly NodeBase2 baseObject;
}
