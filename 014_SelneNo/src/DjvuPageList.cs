/*
 * Builds one childless DjvuPageNode per page of a DjVu image, labels each with two table strings
 * formatted with the 1-based page number, and exposes the array as its blocks.
 */
using System.Collections.Generic;

internal sealed class DjvuPageList : IBlockProvider
{
	private DjvuPageNode[] pages;

	private DjvuPageList()
	{
	}

	public DjvuPageList(SelneNo.FileFormats.Djvu.DjvuImage djvu)
	{
		LoadPages(djvu);
	}

	public DjvuPageNode[] GetBlocks()
	{
		return pages;
	}

	private void SetBlocks(DjvuPageNode[] value)
	{
		if (GetBlocks() != value)
		{
			pages = value;
		}
	}

	private void LoadPages(SelneNo.FileFormats.Djvu.DjvuImage djvu)
	{
		List<DjvuPageNode> list = new List<DjvuPageNode>();
		for (int i = 0; i < djvu.Pages.Length; i++)
		{
			// The page is read and discarded; DjvuPages needs at least as many entries as Pages.
			_ = djvu.DjvuPages[i];
			int num = i + 1;
			list.Add(new DjvuPageNode(djvu, null, string.Format(StringTable.GetString(1522909986), num), string.Format(StringTable.GetString(1522909971), num), new DjvuPageNode[0]));
		}
		pages = list.ToArray();
	}
}
