/*
 * Saves a text shape as named values and objects, and rebuilds one from a config reader.
 * WriteElement always writes the scalar fields and the font, origin, text and size, and writes
 * each optional part only when it is set. CreateElement needs the font, origin, text, size and a
 * float before it builds anything. It then builds the shape from two colors, or else from a brush
 * and pen, and returns null if neither pair can be formed. Optional parts are applied only when
 * the reader finds them.
 */
using System.IO;

internal sealed class TextElementHandler : ElementWriter2
{
	protected override string GetElementName(){ return StringDecoder.DecodeString(312808818); }
	/// <summary>
	/// The is test also accepts subclasses of TextShape2.
	/// </summary>
	public override bool IsApplicable(SceneNode node)
	{
		return node is TextShape2;
	}
	protected override void WriteElement(SceneNode node, LazyPackageReader writer)
	{
		TextShape2 shape = node as TextShape2;

		// The rendering mode is written as its integer value so that CreateElement can read it
		// back with TryGetInt.
		writer.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808711),shape.OutlineWidth);
		writer.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808722),shape.CharSpace);
		writer.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808738), (int)shape.TextRenderingMode);
		if (shape.RenderTransform != null)
			writer.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808309), shape.RenderTransform);

		writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312897975),shape.Font);
		writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312898894),shape.Origin);
		writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312486774),shape.Text);
		writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312942791),shape.Size);
		// Optional parts are written only when non-null, so a reader must treat each of them as
		// possibly absent.
		if(shape.Brush != null)
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513196),shape.Brush);
		if(shape.Outline != null)
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312808650),shape.Outline);
		if(shape.Clip != null)
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513267),shape.Clip);
		if(shape.Hyperlink != null)
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513158),shape.Hyperlink);
		// Indices are serialized to a memory stream by their own WriteTo and stored as a byte
		// array; CreateElement rebuilds them with ReadFrom.
		if(shape.Indices != null)
		{
			var ms = new MemoryStream();
			shape.Indices.WriteTo(ms);
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312808668),ms.ToArray());
		}
		// Only string tags are stored; a tag of any other type is dropped on write.
		if(shape.Tag != null && shape.Tag is string)
			writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312808686),(string)shape.Tag);
		// The right-to-left flag is stored as one of two decoded strings, not as a boolean.
		writer.GetLazyReader().WriteObject(StringDecoder.DecodeString(312808676), shape.IsRightToLeftText ? StringDecoder.DecodeString(312676930) : StringDecoder.DecodeString(312945825));
	}
	protected override SceneNode CreateElement(ConfigReader config)
	{
	    FontSpec Font;
	    System.Drawing.PointF Origin;
	    string Text;
	    System.Drawing.SizeF Size;
	    float outlineWidth;

		// The && chain stops at the first failed lookup, and no shape is created unless all five
		// values are found.
		if(config.TryGetFont(StringDecoder.DecodeString(312897975),out Font) && config.TryGetPoint(StringDecoder.DecodeString(312898894),out Origin) && config.TryGetNodeText(StringDecoder.DecodeString(312486774),out Text) && config.TryGetSize(StringDecoder.DecodeString(312942791),out Size) && config.TryGetFloat(StringDecoder.DecodeString(312808722),out outlineWidth)){
			TextShape2 shape;

			ArgbColor fillColor, outlineColor;
			// The color constructor is used only when both colors are found; otherwise the brush
			// and pen are tried, and at least one of them is needed.
			if (config.TryGetColor(StringDecoder.DecodeString(312890004), out fillColor) && config.TryGetColor(StringDecoder.DecodeString(312808588), out outlineColor))
			{
			shape = new TextShape2(Font, fillColor, outlineColor, Origin, Text, Size, outlineWidth);
			}
			else
			{
                BrushDescriptor brush;
                StrokeStyle pen;
				config.TryGetStringFormat(StringDecoder.DecodeString(312513196), out brush);
				config.TryGetPenSettings(StringDecoder.DecodeString(312808650), out pen);

				if (brush != null || pen != null)
					shape = new TextShape2(Font, brush, pen, Origin, Text, Size, outlineWidth);
			    else
					return null;

			}

		    int rtMode;
			if(config.TryGetInt(StringDecoder.DecodeString(312808738), out rtMode))
				shape.TextRenderingMode = (ShapeKind3)(byte)rtMode;
		    TransformMatrix origTransform;
			if(config.TryGetMatrix(StringDecoder.DecodeString(312808309), out origTransform))
				shape.RenderTransform = origTransform;

		    CompositeShape clip;
			if(config.TryGetImage(StringDecoder.DecodeString(312513267),out clip))
				shape.Clip = clip;
		    Hyperlink2 hyperlink;
			if(config.TryGetBrush(StringDecoder.DecodeString(312513158),out hyperlink))
				shape.Hyperlink = hyperlink;
		    byte[] indices;
			if(config.TryGetBytes(StringDecoder.DecodeString(312808668),out indices)){
				var indexList = new IndexList2();
				indexList.ReadFrom(new MemoryStream(indices));
				// An empty decoded list leaves Indices at the shape's default.
				if (!indexList.IsEmpty())
					shape.Indices = indexList;
			}
		    string tag;
			if(config.TryGetNodeText(StringDecoder.DecodeString(312808686),out tag))
				shape.Tag = tag;
			string rightToLeft;
			if (config.TryGetNodeText(StringDecoder.DecodeString(312808676), out rightToLeft))
				shape.IsRightToLeftText = StringDecoder.DecodeString(312676930).Equals(rightToLeft.ToLower());

			return shape;
		}else return null;
	}
}
