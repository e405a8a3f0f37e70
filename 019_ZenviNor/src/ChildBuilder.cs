/// <summary>
/// Fills children with one ChildWrapper per entry of cejo.fils(), each paired with cejo and kept in
/// the same order; an entry that is not a CadBlockEntityList stops the build with a
/// DwfFormatException whose message includes cejo.filp(), and the array is left filled only up to
/// that point.
/// </summary>
internal sealed class ChildBuilder : SelectionFilter
{
	protected override void EnsureChildren()
	{
		CadBlockEntityList blockList = null;
		children = new IMatcher[cejo.fils().Count];
		for (int i = 0; i < cejo.fils().Count; i++)
		{
			CadBlockEntityList item = cejo.fils()[i] as CadBlockEntityList;
			blockList = item;
			if (blockList != null)
			{
				children[i] = new ChildWrapper(blockList, cejo);
				continue;
			}
			throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), cejo.filp()));
		}
	}
}
