/*
 * Imports an OpenDocument enhanced-geometry element. ImportElement stores the view box from the
 * element's attributes. OnImported then reads the path text and type, substitutes equation results
 * into the path, and parses it, scaled and offset to the parent custom shape's rectangle. Because
 * OnImported divides by the stored view box, ImportElement must have run on the same geometry
 * first.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System.Xml;

internal sealed class OdEnhancedGeometryReader : OdObjectImporter
{
	protected override void ImportElement(OdContentLoader context, OdObject graphic, XmlNode node)
	{
		OdEnhancedGeometry odEnhancedGeometry;
		if ((odEnhancedGeometry = graphic as OdEnhancedGeometry) != null && node != null)
		{
			odEnhancedGeometry.ViewBox = SvgTransformParser.ReadViewBox(node.Attributes);
		}
	}

	protected override void OnImported(OdContentLoader context, OdObject graphic, XmlNode node)
	{
		OdEnhancedGeometry odEnhancedGeometry;
		if ((odEnhancedGeometry = graphic as OdEnhancedGeometry) != null && node != null)
		{
			OdCustomShape odCustomShape = odEnhancedGeometry.Parent as OdCustomShape;
			// The scales stay 1 when there is no parent custom shape or a side is not positive. A
			// 200-wide shape over a 100-wide view box gives num = 2.
			float num = 1f;
			float num2 = 1f;
			PointF pointF = PointF.Empty;
			if (odCustomShape != null)
			{
				if (odCustomShape.Rectangle.Width > 0f)
				{
					num = odCustomShape.Rectangle.Width / odEnhancedGeometry.ViewBox.Width;
				}
				if (odCustomShape.Rectangle.Height > 0f)
				{
					num2 = odCustomShape.Rectangle.Height / odEnhancedGeometry.ViewBox.Height;
				}
				pointF = odCustomShape.Rectangle.Location;
			}
			string text = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312968702));
			string text2 = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312968583));
			odEnhancedGeometry.Type = text2;
			if (!string.IsNullOrEmpty(text.Trim()))
			{
				string text3 = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312968599));
				foreach (OdEquation item in EquationParser.ParseEquations(odEnhancedGeometry.Items, text3, odEnhancedGeometry.ViewBox))
				{
					// Each reference formed by the prefix string, an equation name and the closing
					// string becomes the equation's value, formatted with FloatParser.annd, with
					// the closing string kept.
					text = text.Replace(StringDecoder.DecodeString(312997106) + item.Name + StringDecoder.DecodeString(312691584), item.Value.ToString(FloatParser.annd) + StringDecoder.DecodeString(312691584));
				}
				odEnhancedGeometry.EnhancedPath = PathDataParser.ParsePath(text, odEnhancedGeometry, num, num2, pointF, false);
			}
			// When no path was parsed, the type is non-empty and there is a parent shape,
			// BuildEllipsePath builds the path from the type and the shape's rectangle.
			if ((odEnhancedGeometry.EnhancedPath == null || odEnhancedGeometry.EnhancedPath.Length == 0) && !string.IsNullOrEmpty(text2) && odCustomShape != null)
			{
				odEnhancedGeometry.EnhancedPath = PathDataParser.BuildEllipsePath(text2, odEnhancedGeometry, odCustomShape.Rectangle);
			}
		}
	}
}
