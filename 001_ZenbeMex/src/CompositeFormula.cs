internal sealed partial class CompositeFormula : DocumentHandleBase
{
	private readonly IntegerValue resultKind;
	private readonly PairSequence primaryNodes;
	private readonly AlgorithmParameters secondaryNodes;
	private readonly OptionalPairElement filter;
	private readonly AlgorithmParameters tertiaryNodes;
	public CompositeFormula(PairSequence primary, AlgorithmParameters secondary, OptionalPairElement filter, AlgorithmParameters tertiary)
	{
		// The kind is computed once from the primary, secondary and tertiary sets and then stored;
		// the filter plays no part in it.
		resultKind = ComputeResultKind(primary, secondary, tertiary);
		primaryNodes = primary;
		secondaryNodes = secondary ?? throw new System.ArgumentNullException(StringTable.cgza(1246000396));
		this.filter = filter ?? throw new System.ArgumentNullException(StringTable.cgza(1246000377));
		tertiaryNodes = tertiary;
	}

	/// <summary>
	/// Wraps the single source with awfu and hands off to the main constructor, so both paths share
	/// the same null checks and kind computation.
	/// </summary>
	public CompositeFormula(PairSequence primary, AlgorithmParameters secondary, OptionalPairElement filter, BoundSource source)
		: this(primary, secondary, filter, AlgorithmParameters.awfu(source))
	{
	}

	public static CompositeFormula FromObject(object obj)
	{
		// Null gives null, and an existing instance is returned as is; any other object is first
		// converted through ValueList2.brye.
		if (obj != null)
		{
			if (!(obj is CompositeFormula result))
			{
				return new CompositeFormula(ValueList2.brye(obj));
			}
			return result;
		}
		return null;
	}

	public static CompositeFormula FromNode(ValueSource2 source, bool explicitly)
	{
		return new CompositeFormula(ValueList2.brye(source, explicitly));
	}

	/// <summary>
	/// Same as FromNode, but the conversion goes through bryf instead of brye.
	/// </summary>
	public static CompositeFormula FromNodeStrict(ValueSource2 source, bool explicitly)
	{
		return new CompositeFormula(ValueList2.bryf(source, explicitly));
	}

	public IntegerValue GetResultKind()
	{
		return resultKind;
	}

	public PairSequence GetPrimaryNodes()
	{
		return primaryNodes;
	}

	public AlgorithmParameters GetSecondaryNodes()
	{
		return secondaryNodes;
	}

	public OptionalPairElement GetFilter()
	{
		return filter;
	}

	public AlgorithmParameters GetTertiaryNodes()
	{
		return tertiaryNodes;
	}

	public override Asn1Object GetDataHandle()
	{
		// The order of appends fixes the field order of the result: kind, primary tagged 0,
		// secondary with filter, then tertiary tagged 1.
		ItemList items = new ItemList(5);
		items.acer(resultKind);
		items.acer(false, 0, primaryNodes);
		items.acer(secondaryNodes, filter);
		items.acer(false, 1, tertiaryNodes);
		return new FlatNodes(items);
	}

	public static int ComputeResultCode(PairSequence primary, AlgorithmParameters secondary, AlgorithmParameters tertiary)
	{
		return ComputeResultKind(primary, secondary, tertiary).dbxm();
	}

	private static IntegerValue ComputeResultKind(PairSequence primary, AlgorithmParameters secondary, AlgorithmParameters tertiary)
	{
		// The first matching rule wins: a second-set entry with bqro(1), or a first-set entry with
		// bqro(3), gives dbxe. Entries for which bqrl returns null are skipped.
		if (primary != null)
		{
			AlgorithmParameters second = primary.GetSecond();
			if (second != null)
			{
				foreach (DocumentHandleBase item in second)
				{
					ValueSource2 source = ValueSource2.bqrl(item);
					if (source != null && source.bqro(1))
					{
						return IntegerValue.dbxe;
					}
				}
			}
			AlgorithmParameters first = primary.GetFirst();
			if (first != null)
			{
				bool found = false;
				foreach (DocumentHandleBase item2 in first)
				{
					ValueSource2 source2 = ValueSource2.bqrl(item2);
					if (source2 != null)
					{
						if (source2.bqro(3))
						{
							return IntegerValue.dbxe;
						}
						// A bqro(2) hit is only remembered, so a later entry with bqro(3) still
						// returns dbxe; dbxd comes only after the whole first set is scanned.
						found = found || source2.bqro(2);
					}
				}
				if (found)
				{
					return IntegerValue.dbxd;
				}
			}
		}
		// An empty secondary set leaves allPlain true, and any entry with dpvq returns dbxd at
		// once.
		bool allPlain = true;
		foreach (DocumentHandleBase item3 in secondary)
		{
			qkb value = qkb.dpvm(item3);
			if (value.dpvq())
			{
				return IntegerValue.dbxd;
			}
			allPlain = allPlain && value.dpvp();
		}
		// dbxa requires a null primary, a null tertiary and every secondary entry passing dpvp;
		// every other case gives dbxc.
		if (primary == null && tertiary == null && allPlain)
		{
			return IntegerValue.dbxa;
		}
		return IntegerValue.dbxc;
	}
}
