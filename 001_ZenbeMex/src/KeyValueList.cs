/// <summary>
/// Reads and writes a list of comma-separated key=number entries, the form a node keeps in its
/// name. ParseEntries turns text such as "a=1,b=2" into two entries, and AppendEntry adds one more
/// to the node's current name.
/// </summary>
internal static class KeyValueList
{
	internal static ResourceKey3[] ParseEntries(string text)
	{
		string[] array = text.Split(new char[1] { ',' });
		ResourceKey3[] entries = new ResourceKey3[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			string[] parts = array[i].Split(new char[1] { '=' });
			string key = parts[0];
			// A part without '=' or with a non-numeric value makes this line throw; an empty text
			// still yields one part.
			ListEntryKind kind = (ListEntryKind)int.Parse(parts[1]);
			entries[i] = new ResourceKey3(key, kind);
		}
		return entries;
	}

	internal static void AppendEntry(INode node, string key, ListEntryKind kind)
	{
		string text = node.GetName();
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(text.Length + key.Length + 4);
		stringBuilder.Append(text);
		// An empty name gets no leading comma, so the first entry reads "a=1" rather than ",a=1".
		if (text != string.Empty)
		{
			stringBuilder.Append(',');
		}
		stringBuilder.Append(key);
		stringBuilder.Append('=');
		stringBuilder.Append((int)kind);
		node.dcap(stringBuilder.ToString());
	}
}
