/// <summary>
/// Creates one iterator per item in akbl. Each item must report channel index 2 and be a
/// GlyphListTable, which is then wrapped in a ColorNameMatcher. Any other index throws
/// ChannelDataException, and a wrong type throws DecodeException, so one bad item stops the whole
/// setup.
/// </summary>
internal sealed class LayerCollectionBuilder : LayerCandidateFilter
{
	internal LayerCollectionBuilder(EmptyPixelSource options, ItemOwner stream) : base(options, stream)
	{
	}

	protected override void InitializeRules()
	{
		children = new IIterator[akbl.GetItems().Count];
		for (int ldx = 0; ldx < akbl.GetItems().Count; ldx++)
		{
			if (akbl.GetItems()[ldx].GetChannelIndex() == 2)
			{
				GlyphListTable ptt = akbl.GetItems()[ldx] as GlyphListTable;
			    if (ptt == null)
			    {
			        throw new DecodeException(string.Format(StringTable.DecodeString(2109590347), akbl.GetKind()));
			    }
			    children[ldx] = new ColorNameMatcher(ptt, akbl);
			}
			else
			{
				throw new ChannelDataException(string.Format(StringTable.DecodeString(2109590167), akbl.GetKind(), akbl.GetItems()[ldx].GetChannelIndex()));
			}
		}
	}
}
