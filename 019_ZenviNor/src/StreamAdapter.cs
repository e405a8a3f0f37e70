/*
 * Adapts a SceneCollector, created over the given store in the constructor, to ExportStreamBase.
 * Shape and item queries pass straight to that document. Load ignores a null stream; otherwise
 * Load and GetStream each wrap the store in a new ContextAdapter and call one of the document's
 * Save overloads. ReadFromStream returns the negation of IsLoaded, and Load discards that result.
 */
using System.IO;

internal sealed class StreamAdapter : ExportStreamBase
{
	private IEntityDocument document;

	private IStreamStore store;

	[System.Runtime.CompilerServices.SpecialName]
	public override IShapeList GetShapes()
	{
		return document.GetShapes();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IItemList GetItems()
	{
		return document.GetItems();
	}

	internal IEntityDocument GetInnerStream()
	{
		return document;
	}

	public override void Load(Stream stream)
	{
		if (stream == null)
		{
			return;
		}
		ReadFromStream(new ContextAdapter(store), stream);
	}

	public override Stream GetStream()
	{
		return OpenEntryStream(new ContextAdapter(store));
	}

	protected override Stream OpenEntryStream(IElementContainer container)
	{
		document.Save(container);
		return container.GetStream();
	}

	protected override bool ReadFromStream(IVisitor3 visitor, Stream stream)
	{
		document.Save(visitor, stream);
		return !document.IsLoaded();
	}

	internal StreamAdapter(IStreamStore streamStore)
	{
		store = streamStore;
		document = new SceneCollector(streamStore);
	}
}
