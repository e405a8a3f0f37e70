/// <summary>
/// Describes the CSS translate property, with normal as its default value. A keyword table maps
/// normal and translate3d to shared value codes, and ParseValue turns a single token into a value.
/// </summary>
internal sealed class MoveToRule : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> s_transformer;

	/// <summary>
	/// The keyword table is built once and shared by every instance.
	/// </summary>
	static MoveToRule()
	{
		s_transformer = new NamedDictionary<ValueCodeBase>();
		s_transformer.Set("normal", CssValues.CssValueSet.Normal);
		s_transformer.Set("translate3d", CssValues.CssValueSet.Translate3D);
	}

	public MoveToRule()
	{
	}

	public override string Name()
	{
		return "translate";
	}

	public override CssProperty2 Kind()
	{
		return CssProperty2.MoveTo;
	}

	public override bool IsLimited()
	{
		return false;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.Normal;
	}

	public override NamedDictionary<ValueCodeBase> GetCommandTable()
	{
		return s_transformer;
	}

	public override ValueCodeBase ParseValue(INodeTree values, StyleResolver element)
	{
		// Only tokens of depth 35 are accepted, and any other depth throws. The label is matched
		// against the table ignoring case, so "Normal" gives the shared Normal value; an unmatched
		// label becomes a text value in its original case.
		if (values.GetDepth() == 35)
		{
			ValueCodeBase value = GetCommandTable().Get(values.GetLabel().ToLowerInvariant());
			if (value != null)
			{
				return value;
			}
			return TextValue.CreateWithCode(values.GetLabel());
		}
		throw CreateUnexpectedTokenException(values.GetDepth());
	}
}
