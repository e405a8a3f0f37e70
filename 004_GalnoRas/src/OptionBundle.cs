/// <summary>
/// ASN.1 structure with a version, up to three optional parts and a required last entry. The public
/// constructor fixes the version at 1. FromObject returns an existing instance unchanged, parses
/// any other non-null object as a sequence, and maps null to null. GetContent writes the fields
/// back in the same order and leaves out optional parts that are null.
/// </summary>
internal sealed class OptionBundle : AsnEncodable
{
	private OctetStringWrapper version;

	private Utf8Text firstOption;

	private OptionsTupleNode secondOption;

	private DerOctets2 thirdOption;

	private BundleEntry lastOption;

	public OptionBundle(Utf8Text first, OptionsTupleNode second, DerOctets2 third, BundleEntry last)
	{
		version = new OctetStringWrapper(1);
		firstOption = first;
		secondOption = second;
		thirdOption = third;
		lastOption = last;
	}

	private OptionBundle(EncodableSequence sequence)
	{
		version = OctetStringWrapper.FromObject((object)sequence[0]);
		// Optional parts are recognised by runtime type in fixed order, and index moves only past
		// those found; for example [version, text, entry] sets firstOption and leaves the next two
		// null.
		int index = 1;
		if ((object)sequence[index] is Utf8Text)
		{
			firstOption = Utf8Text.FromObject((object)sequence[index++]);
		}
		if ((object)sequence[index] is OptionsTupleNode || (object)sequence[index] is EncodableSequence)
		{
			secondOption = OptionsTupleNode.FromObject(sequence[index++]);
		}
		if ((object)sequence[index] is DerOctets2)
		{
			thirdOption = DerOctets2.GetInstance((object)sequence[index++]);
		}
		lastOption = BundleEntry.FromObject(sequence[index]);
	}

	public static OptionBundle FromObject(object obj)
	{
		if (obj is OptionBundle)
		{
			return (OptionBundle)obj;
		}
		if (obj != null)
		{
			return new OptionBundle(EncodableSequence.FromObject(obj));
		}
		return null;
	}

	public Utf8Text FirstOption()
	{
		return firstOption;
	}

	public OptionsTupleNode SecondOption()
	{
		return secondOption;
	}

	public DerOctets2 ThirdOption()
	{
		return thirdOption;
	}

	public BundleEntry LastOption()
	{
		return lastOption;
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[1] { version });
		items.AddRangeNonNull(new AsnEncodable[3] { firstOption, secondOption, thirdOption });
		items.AddRange(new AsnEncodable[1] { lastOption });
		return new BerSequence(items);
	}
}
