/// <summary>
/// Builds one GlyphLoader for each entry of coj.jnx(), throwing when an entry's d() is not 2 or the
/// entry is not an IndexedElement.
/// </summary>
internal sealed class CollectionBuilder : ItemLoaderBase
{
	internal CollectionBuilder(ElementGroup2 trueTypeFontTable, ItemContext tt20OpenTypeReader)
		: base(trueTypeFontTable, tt20OpenTypeReader)
	{
	}

	protected override void Build()
	{
		c = new IRecordReader[coj.jnx().Count];
		for (int i = 0; i < coj.jnx().Count; i++)
		{
			if (coj.jnx()[i].d() != 2)
			{
				throw new ItemTypeException(string.Format(StringTable.d(2013331613), coj.jnv(), coj.jnx()[i].d()));
			}
			if (!(coj.jnx()[i] is IndexedElement element))
			{
				throw new InvalidEntryException(string.Format(StringTable.d(2013331657), coj.jnv()));
			}
			c[i] = new GlyphLoader(element, coj);
		}
	}
}
