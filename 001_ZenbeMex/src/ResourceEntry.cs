internal sealed partial class ResourceEntry : DocumentHandleBase
{
	/// <summary>
	/// These are the four values GetDataHandle writes, in field order.
	/// </summary>
	private readonly RowContent MaterialZ;
	private readonly FallbackResult MaterialSurface;
	private readonly ValueList2 PresetZ;
	private readonly ValueList2 PresetSurface;
	/// <summary>
	/// Returns null for null, the same instance when obj already is a ResourceEntry, and otherwise
	/// a new entry built over ValueList2.brye(obj).
	/// </summary>
	public static ResourceEntry FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}

		ResourceEntry cylinderandtopology = obj as ResourceEntry;
		if (cylinderandtopology != null)
		{
			return cylinderandtopology;
		}

		return new ResourceEntry(ValueList2.brye(obj));
	}

	public static ResourceEntry FromHandle(ValueSource2 taggedobject, bool explicity)
	{
		return new ResourceEntry(ValueList2.brye(taggedobject, explicity));
	}

	/// <summary>
	/// Same as FromHandle, but builds the list through ValueList2.bryf instead of brye.
	/// </summary>
	public static ResourceEntry FromHandleShared(ValueSource2 taggedobject, bool explicity)
	{
		return new ResourceEntry(ValueList2.bryf(taggedobject, explicity));
	}

	public RowContent GetBaseValue()
	{
		return MaterialZ;
	}

	public FallbackResult GetFirstValue()
	{
		return MaterialSurface;
	}

	/// <summary>
	/// Writes MaterialZ untagged first, then MaterialSurface, PresetZ and PresetSurface with tag
	/// numbers 0, 1 and 2, each passed with true, into a four-slot list wrapped as an ItemList2.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		ItemList asn1encodablevector = new ItemList(4);
		asn1encodablevector.acer(this.MaterialZ);

		asn1encodablevector.acer(true, 0, this.MaterialSurface);
		asn1encodablevector.acer(true, 1, this.PresetZ);
		asn1encodablevector.acer(true, 2, this.PresetSurface);
		return new ItemList2(asn1encodablevector);
	}
}
