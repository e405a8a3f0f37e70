/*
 * Describes a named value reader of kind ColumnSpan that disallows an empty value. It starts from
 * ValueCatalog.StandardProperties.bvjh and resolves names through a static Registry.
 */
#pragma warning disable

sealed class NamedChoiceColumn : NamedValueReader
	{
	private static Registry<ValueBase> lookup;

	static NamedChoiceColumn()
		{
		lookup = new Registry<ValueBase>();
		// The registry is filled once, in the static constructor, and is shared by all instances.
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
		lookup.ceqf(StringDecoder.DecodeString(312695487), ValueCatalog.StandardProperties.bvmk);
		}

	public override string GetName()
		{
		return StringDecoder.DecodeString(312675027);
		}

	public override CssProperty GetKind()
		{
		return CssProperty.ColumnSpan;
		}

	public override bool IsEmptyAllowed()
		{
		return false;
		}

	public override ValueBase CreateRoot()
		{
		return ValueCatalog.StandardProperties.bvjh;
		}

	public override Registry<ValueBase> GetLookup()
		{
		return lookup;
		}
	}
