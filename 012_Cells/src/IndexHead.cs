/*
 * Holds either an area reference or a cell pair, followed by extension data, and converts to and
 * from an ASN.1 sequence. Each constructor sets only one of the two alternatives. FromObject
 * passes an existing instance through or parses an ElementSet. GetIdentity writes whichever
 * alternative is set, placing the area reference under context tag 0.
 */
using System;

internal sealed class IndexHead : SerializableBase
{
	private readonly AreaReference areaReference;

	private readonly CellPair cellPair;

	private readonly ExtensionData extensionData;

	private IndexHead(ElementSet sequence)
	{
		SerializableBase first = sequence[0];
		// A tagged first element is accepted only when its count is 0, and its inner object
		// becomes the area reference; any other element is read as a cell pair.
		if (!(first is Source source))
		{
			cellPair = CellPair.FromObject(first);
		}
		else
		{
			if (source.GetCount() != 0)
			{
				string message = StringPool.Lookup(-188234916);
				int count = source.GetCount();
				throw new ArgumentException(message + count.ToString(), StringPool.Lookup(-188234957));
			}
			areaReference = AreaReference.aajr(source.GetInner());
		}
		extensionData = ExtensionData.alqo(sequence[1]);
	}

	public IndexHead(AreaReference reference, ExtensionData extension)
	{
		areaReference = reference;
		extensionData = extension;
	}

	public IndexHead(CellPair pair, ExtensionData extension)
	{
		cellPair = pair;
		extensionData = extension;
	}

	public static IndexHead FromObject(object value)
	{
		if (value is IndexHead)
		{
			return (IndexHead)value;
		}
		if (value is ElementSet)
		{
			return new IndexHead((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188235004));
	}

	public AreaReference GetConstantNode()
	{
		return areaReference;
	}

	public CellPair GetReference()
	{
		return cellPair;
	}

	public ExtensionData GetScope()
	{
		return extensionData;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		// areaReference takes precedence; when it is null, the cell pair is written untagged.
		if (areaReference != null)
		{
			elements.xgz(new AsnContextTag(false, 0, areaReference));
		}
		else
		{
			elements.xgz(cellPair);
		}
		elements.xgz(extensionData);
		return new DerSequence(elements);
	}
}
