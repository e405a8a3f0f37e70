/*
 * Builds a Shape from the reader's current element. It resets two attributes and takes link and
 * target text from the context's style names. It then reads the element's attributes into a
 * separate set, looks up a DrawingImage in the styles and reads the child elements. Finally it
 * merges the attributes read, copies the image's border when allowed, adjusts bounds and crop, and
 * picks wrap settings. The context carries shared state between these steps: the pending text used
 * as the style lookup key, and a flag that blocks nested text boxes.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal static class ShapeImporter
{
	internal static void ConvertShape(DocumentContext3 context, CompositeNode parent, PropertyBag4 properties)
	{
		Shape shape = new Shape(context.GetDocument());
		ShapeAttributes attributes = shape.GetAttributes();
		// Attribute 508 starts false and 459 is removed. ApplyImageBorder sets 508 to true and 459
		// again when an image border is copied.
		attributes.SetAttribute(508, false);
		attributes.RemoveAttribute(459);
		if (StringHelper.HasText(context.GetListStyleName()))
		{
			shape.HRef = context.GetListStyleName();
		}
		if (StringHelper.HasText(context.GetParentStyleName()))
		{
			shape.Target = context.GetParentStyleName();
		}
		// Pending text is cleared before the attributes are read and used as the lookup key only
		// afterwards. Whatever the attribute reading leaves there therefore selects the image.
		context.SetPendingText(null);
		ShapeAttributes readAttributes = ReadShapeAttributes(context);
		DrawingImage image = (DrawingImage)context.GetStyles()[context.GetPendingText(), StringTable.Get(1247600415), context.GetSourceUri(), true];
		// ApplyBorderStyle repeats the same style lookup itself, so it sees the same pending text
		// as the line above.
		ApplyBorderStyle(context, attributes);
		if (properties != null)
		{
			properties.CopyTo((BorderStyleTarget)shape.GetFormatTarget());
		}
		ReadShapeContent(context, parent, shape, readAttributes);
		// The attributes read from the element are copied onto the shape only after the child
		// content has been read.
		readAttributes.CopyTo((BorderStyleTarget)attributes);
		// The image border is copied only when the shape is not stroked, can inherit it, the
		// image's borders agree, and attribute 462 is not already set.
		if (image != null && !shape.Stroked && shape.CanInheritImageBorder() && image.GetBorders().AreConsistent() && !attributes.HasAttribute(462))
		{
			ApplyImageBorder(image.GetBorders(), attributes);
		}
		AdjustShapeBounds(shape, image);
		// An effective value of exactly 0.0 for attribute 4131 turns text-box wrapping off.
		if ((double)attributes.GetEffectiveAttribute(4131) == 0.0)
		{
			shape.TextBox.TextBoxWrapMode = TextBoxWrapMode.None;
		}
		// Floating images that are not inside a group and have no direct 4097 attribute get square
		// wrapping.
		if (shape.IsImage && !(shape.ParentNode is GroupShape) && !shape.IsInline && shape.GetAttributes().GetDirectAttribute(4097) == null)
		{
			shape.WrapType = WrapType.Square;
		}
	}

	private static void ApplyImageBorder(ImageSlots borders, ShapeAttributes attributes)
	{
		// Only the first border is used, which the caller allows after checking that all borders
		// agree. Its width is converted from points to storage units.
		BorderSpec border = borders.First();
		attributes.SetAttribute(508, true);
		attributes.SetAttribute(448, border.GetColor());
		attributes.SetAttribute(461, ToShapeLineStyle(border.GetStyle()));
		attributes.SetAttribute(459, UnitConverter4.ToStorageUnits(UnitConverter4.FromPoints(border.GetWidth())));
	}

	private static ShapeLineStyle ToShapeLineStyle(LineStyle lineStyle)
	{
		// Wave and medium-gap variants fold onto the nearest double or triple style. Any style not
		// listed falls back to Single.
		switch (lineStyle)
		{
		case LineStyle.Single:
			return ShapeLineStyle.Single;
		case LineStyle.Double:
		case LineStyle.DoubleWave:
			return ShapeLineStyle.Double;
		case LineStyle.Triple:
		case LineStyle.ThinThickThinMediumGap:
			return ShapeLineStyle.Triple;
		case LineStyle.ThickThinMediumGap:
			return ShapeLineStyle.ThickThin;
		case LineStyle.ThinThickMediumGap:
			return ShapeLineStyle.ThinThick;
		default:
			return ShapeLineStyle.Single;
		}
	}

	internal static void ApplyBorderStyle(DocumentContext3 context, ShapeAttributes attributes)
	{
		DrawingImage image = (DrawingImage)context.GetStyles()[context.GetPendingText(), StringTable.Get(1247600415), context.GetSourceUri(), true];
		if (image != null && image.GetBorderAttributes() != null)
		{
			image.GetBorderAttributes().CopyTo((BorderStyleTarget)attributes);
		}
	}

	internal static void AdjustShapeBounds(Shape shape, DrawingImage image)
	{
		// A direct attribute 4 keeps the bounds as read and skips every adjustment below,
		// including crop.
		if (shape.GetAttributes().GetDirectAttribute(4) != null)
		{
			return;
		}
		if (shape.RelativeVerticalPosition == RelativeVerticalPosition.Line)
		{
			// For line-relative vertical positioning, Top is stored negated.
			shape.Top = 0.0 - shape.Top;
		}
		if (shape.Stroked)
		{
			// The box moves inward by one stroke weight on the left and top and shrinks by two
			// weights in each dimension, clamped at 0. With weight 3, width 10 becomes 4 and width
			// 5 becomes 0.
			double strokeWeight = shape.StrokeWeight;
			shape.Left += strokeWeight;
			shape.Top += strokeWeight;
			double width = ((shape.Width < strokeWeight * 2.0) ? 0.0 : (shape.Width - strokeWeight * 2.0));
			double height = ((shape.Height < strokeWeight * 2.0) ? 0.0 : (shape.Height - strokeWeight * 2.0));
			shape.SetWidthCore(width);
			shape.SetHeightCore(height);
		}
		// The 190 flag is set only for a shape with a zero width or height that has no direct 190
		// value of its own.
		if (NeedsAutoSizeFlag(shape))
		{
			shape.GetAttributes().SetAttribute(190, true);
		}
		ApplyCrop(shape, image);
	}

	private static bool NeedsAutoSizeFlag(Shape shape)
	{
		if (MathUtil.IsZero(shape.Height) || MathUtil.IsZero(shape.Width))
		{
			return shape.GetAttributes().GetDirectAttribute(190) == null;
		}
		return false;
	}

	private static void ApplyCrop(Shape shape, DrawingImage image)
	{
		ImageSize imageSize = shape.ImageData.ImageSize;
		if (ShouldSkipCrop(shape, image))
		{
			return;
		}
		// Each crop edge is divided by the image's size in points along its axis before
		// fixed-point conversion. For example, a right crop of 12 on a 120-point-wide image gives
		// 0.1.
		shape.GetAttributes().SetAttribute(259, UnitConverter4.ToFixedPoint(image.GetCropRight() / imageSize.WidthPoints));
		shape.GetAttributes().SetAttribute(256, UnitConverter4.ToFixedPoint(image.GetCropTop() / imageSize.HeightPoints));
		shape.GetAttributes().SetAttribute(258, UnitConverter4.ToFixedPoint(image.GetCropLeft() / imageSize.WidthPoints));
		shape.GetAttributes().SetAttribute(257, UnitConverter4.ToFixedPoint(image.GetCropBottom() / imageSize.HeightPoints));
	}

	private static bool ShouldSkipCrop(Shape shape, DrawingImage image)
	{
		// Crop is skipped when there is no image or no crop at all, when either dimension is zero,
		// or when the shape does not support cropping.
		return HasNoCrop(image) || HasZeroDimension(shape) || !shape.IsCropSupported() || !HasAnySize(shape);
	}

	private static bool HasAnySize(Shape shape)
	{
		if (MathUtil.IsZero(shape.Height))
		{
			return !MathUtil.IsZero(shape.Width);
		}
		return true;
	}

	private static bool HasNoCrop(DrawingImage image)
	{
		if (image == null)
		{
			return true;
		}
		// The image counts as uncropped only when all four edges are zero.
		if (MathUtil.IsZero(image.GetCropRight()) && MathUtil.IsZero(image.GetCropTop()) && MathUtil.IsZero(image.GetCropBottom()))
		{
			return MathUtil.IsZero(image.GetCropLeft());
		}
		return false;
	}

	private static bool HasZeroDimension(Shape shape)
	{
		if (!MathUtil.IsZero(shape.Height))
		{
			return MathUtil.IsZero(shape.Width);
		}
		return true;
	}

	private static ShapeAttributes ReadShapeAttributes(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		ShapeAttributes attributes = new ShapeAttributes();
		// Attributes shared by many elements are tried first. The six listed names only raise a
		// major formatting-loss warning, and any other name is reported as unsupported.
		context.ReadInitialAttributes(reader, attributes, StringTable.Get(1247262717));
		while (reader.ReadNextAttribute())
		{
			if (context.ReadCommonAttribute(context, attributes, StringTable.Get(1247262717)))
			{
				continue;
			}
			string text = reader.GetLocalName();
			if (text == StringTable.Get(1247742050) || text == StringTable.Get(1247103215) || text == StringTable.Get(1246925642) || text == StringTable.Get(1247742044) || text == StringTable.Get(1247742021) || text == StringTable.Get(1247742004))
			{
				context.AddWarning(WarningType.MajorFormattingLoss, false, StringTable.Get(1247262717));
			}
			else
			{
				context.WarnUnsupportedAttribute(StringTable.Get(1247262717), reader.GetLocalName());
			}
		}
		return attributes;
	}

	private static void ReadShapeContent(DocumentContext3 context, CompositeNode parent, Shape shape, ShapeAttributes attributes)
	{
		// Inside another shape or a cell, no child elements are read, and the caller's attributes
		// stay as they were.
		if (parent is Shape || parent is Cell)
		{
			return;
		}
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.ReadChildElement(StringTable.Get(1247262717)))
		{
			if (context.ReadCommonElement(attributes))
			{
				continue;
			}
			string name = reader.GetLocalName();
			if (name == StringTable.Get(1247741988))
			{
				ImportTextBox(context, parent, shape);
			}
			else if (name == StringTable.Get(1247211506))
			{
				// Image content is ignored when the parent's container is an OfficeMath. An
				// OleObject keeps its type rather than becoming an Image.
				if (parent == null || !(parent.GetContainer() is OfficeMath))
				{
					if (shape.ShapeType != ShapeType.OleObject)
					{
						shape.SetShapeType(ShapeType.Image);
					}
					ShapeImageImporter.ImportShape(context, parent, shape);
				}
			}
			else if (name == StringTable.Get(1247751062))
			{
				shape.SetShapeType(ShapeType.OleObject);
				ShapeImageImporter.ImportShape(context, parent, shape);
			}
			else if (name == StringTable.Get(1247103741))
			{
				EmbeddedObjectReader objectReader = new EmbeddedObjectReader(context);
				objectReader.Read(context, parent, shape);
			}
			else if (IsDataLossElement(name))
			{
				// The nine data-loss elements raise a warning and are not skipped explicitly. Any
				// other unknown child is skipped.
				context.AddWarning(WarningType.DataLoss, true, StringTable.Get(1247262717));
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private static bool IsDataLossElement(string name)
	{
		return name == StringTable.Get(1247037764) || name == StringTable.Get(1247748252) || name == StringTable.Get(1247739509) || name == StringTable.Get(1247741973) || name == StringTable.Get(1247743989) || name == StringTable.Get(1247748302) || name == StringTable.Get(1247741952) || name == StringTable.Get(1247743967) || name == StringTable.Get(1247743938);
	}

	private static void ImportTextBox(DocumentContext3 context, CompositeNode parent, Shape shape)
	{
		TokenReader4 reader = context.GetCurrentToken();
		// The flag stops a text box inside a text box from being imported; the inner element is
		// skipped instead.
		if (context.IsTextBoxImportDisabled())
		{
			reader.Skip();
			return;
		}
		context.SetTextBoxImportDisabled(true);
		shape.SetShapeType(ShapeType.TextBox);
		TextBoxContentReader.Read(context, parent, shape);
		// This point is reached only when the flag was false, so resetting it to false restores
		// the prior state.
		context.SetTextBoxImportDisabled(false);
	}
}
