internal sealed partial class StateTriple : NodeBase2
{
	private readonly NameHandle nameHandle;

	private readonly HeaderBlock header;

	private readonly Marker marker;

	/// <summary>
	/// Returns null for null input and the same object when the input already is a StateTriple.
	/// Otherwise it builds a new one from ArgumentList.amml(value).
	/// </summary>
	public static StateTriple FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		StateTriple existing = value as StateTriple;
		if (existing != null)
		{
			return existing;
		}
		return new StateTriple(ArgumentList.amml(value));
	}

	public static StateTriple FromSource(SourceStream source, bool strict)
	{
		return new StateTriple(ArgumentList.amml(source, strict));
	}

	/// <summary>
	/// Same as FromSource, but the input is parsed through ammm instead of amml.
	/// </summary>
	public static StateTriple FromSourceChecked(SourceStream source, bool strict)
	{
		return new StateTriple(ArgumentList.ammm(source, strict));
	}

	public NameHandle GetPrimary()
	{
		return nameHandle;
	}

	public HeaderBlock GetSecondary()
	{
		return header;
	}

	public Marker GetTertiary()
	{
		return marker;
	}

	public override AsnObject Zip()
	{
		// The three fields go in as positions 0, 1 and 2, each with true, in a fixed order.
		ItemList5 items = new ItemList5(3);
		items.eivr(true, 0, nameHandle);
		items.eivr(true, 1, header);
		items.eivr(true, 2, marker);
		return new ValueCollection2(items);
	}
}
