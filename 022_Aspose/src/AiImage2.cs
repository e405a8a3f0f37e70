/*
 * Reads a document from its stream container into an object index and a layer tree, then serves
 * layer writers, layer bounds, XMP metadata and a header built from annotation entries, both
 * through overridden members and through string-keyed named values. ParseDocument fills
 * objectIndex and layerTree, and the getters read those fields directly, so it has to run before
 * any of them.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.Xmp;

internal sealed class AiImage2 : RasterImageBase
{
	private XmpPacketWrapper xmpData;

	private LayerTreeReader layerTree;

	private StreamContainer streamContainer;

	private ResourceRegistry objectIndex;

	/// <summary>
	/// Only stores the container; nothing is read until ParseDocument runs.
	/// </summary>
	public AiImage2(StreamContainer streamContainer)
	{
		this.streamContainer = streamContainer;
	}

	public PsdLayerLoader[] GetEntries()
	{
		return this.layerTree.GetResourceItems();
	}

	public XmpPacketWrapper GetXmpPacket()
	{
		return this.xmpData;
	}

	internal ResourceRegistry GetObjectIndex()
	{
		return this.objectIndex;
	}

	private void SetObjectIndex(ResourceRegistry registry)
	{
		this.objectIndex = registry;
	}

	public void ParseDocument()
	{
		DocumentReader reader = new DocumentReader();
		this.SetObjectIndex(reader.ReadLayers(this.streamContainer));
		this.layerTree = DocumentFactory.zjd(this.GetObjectIndex());
		// When the tree yields an entry, its parsed object is taken as a GlyphTable and its ascq()
		// data is read into the XMP packet; with no entry xmpData keeps whatever it held before.
		PendingEntry entry = this.layerTree.ResolveParentLayer();
		if (entry != null)
		{
			GlyphTable table = entry.GetParsedObject() as GlyphTable;
			XmpPacketReader xmpReader = new XmpPacketReader(table.ascq());
			this.xmpData = xmpReader.tew();
		}
	}

	public override IAiDocumentWriter[] GetLayerWriters(int index)
	{
		return this.GetEntries()[index].ncx(index, afbd());
	}

	public override Rectangle GetLayerBounds(int index)
	{
		if (this.GetEntries() != null)
		{
			return this.GetEntries()[index].ncx();
		}
		return Rectangle.Empty;
	}

	/// <summary>
	/// Keys are compared case-sensitively: "Image" returns the layer entries, "XmpData" the packet,
	/// "IllustratorData" a newly built AiHeader; any other key, or null, returns null.
	/// </summary>
	public override object GetNamedValue(string name)
	{
		string text;
		if ((text = name) != null)
		{
			if (!(text == "Image"))
			{
				if (text == "XmpData")
				{
					return this.GetXmpPacket();
				}
				if (text == "IllustratorData")
				{
					return this.GetAiHeader();
				}
			}
			else
			{
				return this.GetEntries();
			}
		}
		return null;
	}

	/// <summary>
	/// Only "XmpData" is accepted, and a value that is not an XmpPacketWrapper sets the packet to
	/// null because of the as cast; any other name, null included, throws ArgumentException.
	/// </summary>
	public override void SetNamedValue(string name, object value)
	{
		string text;
		if ((text = name) != null && text == "XmpData")
		{
			this.xmpData = value as XmpPacketWrapper;
			return;
		}
		throw new ArgumentException("At the moment you can only set " + name + " metadata");
	}

	public override object InvokeNamed(string name, params object[] args)
	{
		return null;
	}

	/// <summary>
	/// Builds a fresh header on each call from the last item in the object index, whose owner's
	/// context must hold an "Annotations" reference; Creator, Title and Produced are copied only
	/// when present, so absent entries leave their properties at defaults.
	/// </summary>
	private AiHeader GetAiHeader()
	{
		AiHeader aiHeader = new AiHeader();
		ItemContainerBase container = this.GetObjectIndex().GetItem(this.GetObjectIndex().GetItemCount() - 1);
		ContextValidator validator = container.GetOwner();
		if (validator != null)
		{
			IndexPairKey key = validator.Context.GetChild("Annotations") as IndexPairKey;
			if (key != null)
			{
				PendingEntry entry = this.GetObjectIndex().Resolve(key.ToKey());
				NamedChildren children = entry.GetParsedObject() as NamedChildren;
				DateTimeValue creator;
				if (children.TryGetChild<DateTimeValue>("Creator", out creator))
				{
					aiHeader.Creator = creator.ndz();
				}
				DateTimeValue title;
				if (children.TryGetChild<DateTimeValue>("Title", out title))
				{
					aiHeader.Title = title.ndz();
				}
				DateTimeValue produced;
				if (children.TryGetChild<DateTimeValue>("Produced", out produced))
				{
					aiHeader.CreationDate = produced.ndz();
				}
			}
		}
		return aiHeader;
	}
}
