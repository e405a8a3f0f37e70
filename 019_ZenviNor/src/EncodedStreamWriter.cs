/*
 * Adapts a PackageWriter2 built over the given store to the ExportStreamBase contract, and takes
 * its shape and item lists from that writer. Load and GetStream each wrap the store in a new
 * ContextAdapter. A null stream makes Load return without writing anything.
 */
using System.IO;

internal class EncodedStreamWriter : ExportStreamBase
{
	private BlockEntity2 writer;
	private IStreamStore store;

	internal EncodedStreamWriter(IStreamStore store)
	{
		this.store = store;
		writer = new PackageWriter2(store);
	}

	public override IShapeList GetShapes()
	{
		return writer.GetShapes();
	}

	public override IItemList GetItems()
	{
		return writer.GetItems();
	}

	public override void Load(Stream s)
	{
		if (s == null)
		{
			return;
		}

		WriteTo(new ContextAdapter(store), s);
	}

	public override Stream GetStream()
	{
		return OpenEntryStream(new ContextAdapter(store));
	}

	protected override bool WriteTo(IVisitor3 collector, Stream s)
	{
		writer.Save(collector, s);
		return true;
	}

	protected override Stream OpenEntryStream(IElementContainer container)
	{
		writer.Save(container);
		return container.GetStream();
	}
}
