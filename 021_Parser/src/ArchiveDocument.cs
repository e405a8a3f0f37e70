/*
 * Exposes the items of a ZIP-based container through the document interface. A reader over the
 * source stream is built on first use, supplies the items, and their bounding areas serve as image
 * areas. Disposal releases the reader.
 */
using GalnoRas.Parser.Data;
using System.Collections.Generic;

internal sealed class ArchiveDocument : DocumentBase
{
	private ContainerReader containerReader;

	public override bool IsValid(string feature)
	{
		// Only two feature names are accepted. Any other name, including null, returns false.
		if (!(feature == ResourceStrings.Get(844098235)))
		{
			if (feature == ResourceStrings.Get(844098219))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	public override IEnumerable<ContainerItem> GetEncoding()
	{
		return GetContainerReader().GetItems();
	}

	public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
	{
		return DocumentUtilities.GetBoundingRectangle(GetEncoding());
	}

	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && containerReader != null)
		{
			containerReader.Dispose();
			containerReader = null;
		}
		base.ReleaseResources(disposing);
	}

	private ContainerReader GetContainerReader()
	{
		if (containerReader == null)
		{
			containerReader = new ZipContainer(GetSource().GetStream(), GetLoadOptions(), GetRoot());
		}
		return containerReader;
	}
}
