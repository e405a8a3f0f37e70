/*
 * Writes a PDF form XObject entry for a rectangular region. It registers itself with the writer,
 * then writes /Type, /Subtype and the /BBox bounds. An empty /Group is added unless the layer
 * options' arza check returns true, and an optional action writes its own entries. The mapping
 * path first rebinds the action through the given maps, then writes the same way.
 */
using System.Drawing;

internal sealed class ImageObject : AdjustmentLayerBase, IMappingApplier
{
	private readonly System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

	private readonly JumpAction action;

	internal ImageObject(RenderContext3 context, System.Drawing.RectangleF bounds, JumpAction action)
		: base(context)
	{
		this.bounds = bounds;
		this.action = action;
	}

	public override void ApplyTo(ImageResourceWriter writer)
	{
		writer.AddEntry(this);
		writer.airy();
		writer.airx("/Type", "/XObject");
		writer.airx("/Subtype", "/Form");
		writer.airv("/BBox", bounds);
		if (!layer.GetOptions().arza())
		{
			writer.airx("/Group", "<<>>");
		}
		if (action != null)
		{
			action.Execute(writer);
		}
		writer.airz();
		writer.Finish();
	}

	void IMappingApplier.ApplyMappings(ImageResourceWriter writer, System.Collections.IDictionary keyMap, System.Collections.IDictionary idMap)
	{
		if (action != null)
		{
			DictionaryBackedNode node;
			// The two casts are checked independently, so an action of both kinds gets the id map
			// and then the key map.
			if ((node = (object)action as IdentifiedResourceBinder) != null)
			{
				node.ApplyOptions(idMap);
			}
			if ((node = (object)action as DictionaryKeyLoader) != null)
			{
				node.ApplyOptions(keyMap);
			}
		}
		ApplyTo(writer);
	}

	internal System.Drawing.RectangleF GetBounds()
	{
		return bounds;
	}

	internal JumpAction GetEffectData()
	{
		return action;
	}
}
