/// <summary>
/// Writes a dictionary holding two fixed string entries, a name entry taken from the name field and
/// the content's own output. It also checks FontMatch names against a fixed table of thirteen
/// string-table pairs. IsKnownKey reads only the table's keys, so a match counts as known exactly
/// when its name is one of them. WriteProperties opens and closes the dictionary around
/// GetContent's output.
/// </summary>
internal sealed class PropertyNameMap : DrawEntry
{
	private readonly string name;

	private static readonly System.Collections.Generic.Dictionary<string, string> KnownNames = new System.Collections.Generic.Dictionary<string, string>
	{
		{
			StringTable2.Lookup(-2076910145),
			StringTable2.Lookup(-2076964956)
		},
		{
			StringTable2.Lookup(-2076963529),
			StringTable2.Lookup(-2076964908)
		},
		{
			StringTable2.Lookup(-2076964146),
			StringTable2.Lookup(-2076964868)
		},
		{
			StringTable2.Lookup(-2076964122),
			StringTable2.Lookup(-2076964889)
		},
		{
			StringTable2.Lookup(-2076889016),
			StringTable2.Lookup(-2076912810)
		},
		{
			StringTable2.Lookup(-2076965373),
			StringTable2.Lookup(-2076965334)
		},
		{
			StringTable2.Lookup(-2076965284),
			StringTable2.Lookup(-2076965307)
		},
		{
			StringTable2.Lookup(-2076965270),
			StringTable2.Lookup(-2076965228)
		},
		{
			StringTable2.Lookup(-2076888577),
			StringTable2.Lookup(-2076965198)
		},
		{
			StringTable2.Lookup(-2076966703),
			StringTable2.Lookup(-2076965216)
		},
		{
			StringTable2.Lookup(-2076966844),
			StringTable2.Lookup(-2076965163)
		},
		{
			StringTable2.Lookup(-2076966774),
			StringTable2.Lookup(-2076965180)
		},
		{
			StringTable2.Lookup(-2076913400),
			StringTable2.Lookup(-2076913400)
		}
	};

	protected override void WriteProperties(IBinaryWriter writer)
	{
		writer.BeginDictionary();
		writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076965686));
		writer.WriteStringEntry(StringTable2.Lookup(-2076965690), StringTable2.Lookup(-2076965139));
		writer.WriteNameEntry(StringTable2.Lookup(-2076965641), name);
		GetContent().WriteTo(writer);
		writer.EndDictionary();
	}

	internal static bool IsKnownKey(FontMatch match)
	{
		return KnownNames.ContainsKey(match.GetName());
	}
}
