/// <summary>
/// Decides whether a tag name applies at the current state of a MarkedStack. The name is compared
/// against string-table entries, and a match returns a check of the stack for ObjectArrayList,
/// either at the top or at index 1 or 2.
/// </summary>
internal sealed class TagSelector : StringMatcherBase
{
	public TagSelector()
	{
	}

	public override bool Matches(string name, MarkedStack stack)
	{
		// Length and first character only narrow the candidates; the full string comparison
		// decides. A null name counts as length 0 and returns false, as does any name that matches
		// no entry.
		switch (name == null ? 0 : name.Length)
		{
			case 6:
				switch (name[0])
				{
					case 'f': if (name == StringTable.GetString(1522799207))
					{
						return stack.IsOfTypeAt<ObjectArrayList>(1);
					}
						break;
					case 'l': if (name == StringTable.GetString(1522895048))
					{
						return stack.IsTopOfType<ObjectArrayList>();
					}
						break;
				}
				break;

			case 3:
				switch (name[0])
				{
					case 'g': if (name == StringTable.GetString(1523040359))
					{
						return stack.IsOfTypeAt<ObjectArrayList>(1);
					}
						break;
					case 'p': if (name == StringTable.GetString(1523040381))
					{
						return stack.IsOfTypeAt<ObjectArrayList>(2);
					}
						break;
				}
				break;

			case 11:
				switch (name[0])
				{
					case 'g': if (name == StringTable.GetString(1522692678))
					{
						return stack.IsOfTypeAt<ObjectArrayList>(2);
					}
						break;
					case 'p': if (name == StringTable.GetString(1522692656))
					{
						return stack.IsTopOfType<ObjectArrayList>();
					}
						break;
				}
				break;

			case 4: if (name == StringTable.GetString(1522692642))
			{
				return stack.IsTopOfType<ObjectArrayList>();
			}
				break;
		}

		return false;
	}
}
