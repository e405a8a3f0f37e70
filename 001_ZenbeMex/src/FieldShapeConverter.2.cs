internal static partial class FieldShapeConverter
{
	/// <summary>
	/// Rewrites a field whose result holds a shape, so that the shape ends up outside the field and
	/// the field itself is removed. The method picks a handler by field type. Link and embed fields
	/// turn the caller's shape into an OLE object or control. Include-picture, import, quote,
	/// hyperlink and shape fields pull shapes out of the field result through ExtractShape or
	/// UnwrapField. Equation fields go to FieldEquationTracker. Most handlers end by removing
	/// everything from field start to field end inclusive. Field types not listed fall through the
	/// switch and are left untouched.
	/// </summary>
	internal static void ConvertField(FieldRange field, ZenbeMex.Drawing.Shape shape, ZenbeMex.Loading.LoadOptions loadOptions)
	{
		switch (field.StartChar.FieldType)
		{
		case ZenbeMex.Fields.FieldType.FieldLink:
			ConvertLink(field, shape);
			break;
		case ZenbeMex.Fields.FieldType.FieldEmbed:
		case ZenbeMex.Fields.FieldType.FieldOcx:
		case ZenbeMex.Fields.FieldType.FieldHtmlActiveX:
			ConvertEmbed(field, shape);
			break;
		// These field types are left in place and not converted.
		case ZenbeMex.Fields.FieldType.FieldAutoTextList:
		case ZenbeMex.Fields.FieldType.FieldListNum:
		case ZenbeMex.Fields.FieldType.FieldSymbol:
			break;
		case ZenbeMex.Fields.FieldType.FieldIncludePicture:
		case ZenbeMex.Fields.FieldType.FieldImport:
			// With PreserveIncludePictureField set, the field stays in the document unchanged.
			if (!loadOptions.PreserveIncludePictureField)
			{
				ConvertIncludePicture(field);
			}
			break;
		case ZenbeMex.Fields.FieldType.FieldQuote:
			ConvertQuote(field);
			break;
		case ZenbeMex.Fields.FieldType.FieldEquation:
			FieldEquationTracker.Convert(field);
			break;
		case ZenbeMex.Fields.FieldType.FieldHyperlink:
			ConvertHyperlink(field);
			break;
		case ZenbeMex.Fields.FieldType.FieldShape:
			ConvertShapeField(field, loadOptions.WarningCallback);
			break;
		}
	}

	/// <summary>
	/// Converts only when the result is a single shape sitting directly between the separator and
	/// the field end. The address becomes the shape's HRef, and screen tip and target are copied
	/// only when valid. A field without a separator is left as is.
	/// </summary>
	private static void ConvertHyperlink(FieldRange field)
	{
		if (field.GetSeparator() == null)
		{
			return;
		}
		ZenbeMex.Drawing.ShapeBase shapeBase = field.GetSeparator().NextSibling as ZenbeMex.Drawing.ShapeBase;
		if (shapeBase != null && shapeBase.NextSibling == field.GetEnd())
		{
			FieldCode2 fieldCode = FieldCode2.Parse(field);
			shapeBase.HRef = fieldCode.GetAddress().ToUriString(false);
			if (StringHelper.IsValid(fieldCode.GetScreenTip()))
			{
				shapeBase.ScreenTip = fieldCode.GetScreenTip();
			}
			if (StringHelper.IsValid(fieldCode.GetTarget()))
			{
				shapeBase.Target = fieldCode.GetTarget();
			}
			UnwrapField(field);
		}
	}

	private static void ConvertQuote(FieldRange field)
	{
		ZenbeMex.Drawing.ShapeBase shapeBase = field.GetSeparator().NextSibling as ZenbeMex.Drawing.ShapeBase;
		// Only a shape carrying attribute 780 is converted. All result nodes are moved before the
		// field start, and then the field is deleted from start to end inclusive.
		if (shapeBase != null && shapeBase.GetShapeAttributes().Contains(780))
		{
			ExtractShape(field, false, null);
			NodeFilterBase.RemoveRange(field.StartChar, true, field.GetEnd(), true, FilterOptions.None);
		}
	}

	private static void ConvertShapeField(FieldRange field, ZenbeMex.IWarningCallback warningCallback)
	{
		// With stopAtFirst set, nodes are moved out only up to and including the first shape. Any
		// later result nodes are deleted with the field.
		ZenbeMex.Drawing.ShapeBase shapeBase = ExtractShape(field, true, warningCallback);
		if (shapeBase != null)
		{
			ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)shapeBase.GetChildOfType(ZenbeMex.NodeType.Shape);
			if (shape != null)
			{
				shapeBase.SetOffsets(CombineOffsets(shape.GetOffsets(), shapeBase.GetOffsets()));
				// Sizes that differ by more than 0.3 count as different. For example, outer width
				// 100 against inner width 100.2 differs by 0.2, so the attributes are not copied.
				if (System.Math.Abs(shapeBase.Width - shape.Width) > 0.3 || System.Math.Abs(shapeBase.Height - shape.Height) > 0.3)
				{
					shapeBase.GetShapeAttributes().Set(4160, shape.GetShapeAttributes()[4131]);
					shapeBase.GetShapeAttributes().Set(4161, shape.GetShapeAttributes()[4132]);
				}
				shapeBase.WrapType = ZenbeMex.Drawing.WrapType.Inline;
			}
			// The field is removed only when a shape was extracted; otherwise the field stays in
			// place.
			NodeFilterBase.RemoveRange(field.StartChar, true, field.GetEnd(), true, FilterOptions.None);
		}
	}

	private static void ConvertIncludePicture(FieldRange field)
	{
		// The source path is read from the field before ExtractShape moves any nodes out of it.
		ImageSource imageSource = ImageSource.FromField(field);
		ZenbeMex.Drawing.ShapeBase shapeBase = ExtractShape(field, false, null);
		if (shapeBase == null)
		{
			// No shape was found in the result, so an inline image placeholder is created before
			// the field start. It starts at 1 by 1, and that size is kept when the field end is
			// locked or no image bytes load.
			ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(field.StartChar.Document, ZenbeMex.Drawing.ShapeType.Image);
			field.StartChar.MoveBefore(shape);
			shape.SetWidthCore(1.0);
			shape.SetHeightCore(1.0);
			shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
			shape.ImageData.SourceFullName = imageSource.GetSourcePath();
			if (!field.GetEnd().IsLocked())
			{
				byte[] array = shape.ImageData.GetImageBytes();
				if (array != null)
				{
					ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(array);
					double scale = GetImageScale(imageInfo, field.StartChar.Document);
					// Example: with a scale of 0.5, an image of 400 by 300 points becomes 200 by
					// 150.
					shape.SetWidthCore(scale * (double)imageInfo.GetWidthPoints());
					shape.SetHeightCore(scale * (double)imageInfo.GetHeightPoints());
				}
			}
		}
		else if (shapeBase is ZenbeMex.Drawing.Shape shape2)
		{
			// Shapes behind text keep their wrap type; all others become inline.
			if (!shape2.BehindText)
			{
				shape2.WrapType = ZenbeMex.Drawing.WrapType.Inline;
			}
			// The source path is set only on an embedded image, and only when the field's path is
			// not a file-scheme path.
			if (!shape2.ImageData.IsLink && !UriPathHelper.IsFileScheme(imageSource.GetSourcePath()))
			{
				shape2.ImageData.SourceFullName = imageSource.GetSourcePath();
			}
		}
		NodeFilterBase.RemoveRange(field.StartChar, true, field.GetEnd(), true, FilterOptions.None);
	}

	/// <summary>
	/// Scaling applies only with UICompat97To2003 on, and the smaller of the width and height
	/// ratios is returned so the aspect ratio holds. Example: 19380 by 10000 twips gives a width
	/// ratio of 9690/19380 = 0.5 and a height ratio of 1.0, so the result is 0.5.
	/// </summary>
	private static double GetImageScale(ImageInfo2 imageInfo, ZenbeMex.DocumentBase document)
	{
		if (!document.GetSettingsInternal().CompatibilityOptions.UICompat97To2003)
		{
			return 1.0;
		}
		double widthScale = ((!(imageInfo.GetWidthTwips() > 9690.0)) ? 1.0 : (9690.0 / imageInfo.GetWidthTwips()));
		double heightScale = ((!(imageInfo.GetHeightTwips() > 13560.0)) ? 1.0 : (13560.0 / imageInfo.GetHeightTwips()));
		if (!(widthScale < heightScale))
		{
			return heightScale;
		}
		return widthScale;
	}

	private static void ConvertEmbed(FieldRange field, ZenbeMex.Drawing.Shape shape)
	{
		if (shape != null)
		{
			// OCX fields become OLE controls, while embed and HtmlActiveX fields become OLE
			// objects. Without OLE data on the separator, the shape becomes an image instead.
			ZenbeMex.Drawing.ShapeType shapeType = (field.StartChar.FieldType == ZenbeMex.Fields.FieldType.FieldOcx) ? ZenbeMex.Drawing.ShapeType.OleControl : ZenbeMex.Drawing.ShapeType.OleObject;
			if (field.GetSeparator().GetOleData() != null)
			{
				shape.ChangeShapeType(shapeType);
				shape.OleFormat.SetOleData(field.GetSeparator().GetOleData());
				FieldText fieldText = FieldText.FromField(field);
				shape.OleFormat.ProgId = fieldText.GetText();
			}
			else
			{
				shape.ChangeShapeType(ZenbeMex.Drawing.ShapeType.Image);
			}
			UnwrapField(field);
		}
	}

	private static void ConvertLink(FieldRange field, ZenbeMex.Drawing.Shape shape)
	{
		if (shape != null)
		{
			OleLinkInfo linkInfo = OleLinkInfo.FromField(field);
			// A link type of None leaves both the shape and the field unchanged. OLE data is
			// copied only when present, and the source item only when valid.
			if (linkInfo.GetLinkType() != OleLinkType.None)
			{
				shape.ChangeShapeType(ZenbeMex.Drawing.ShapeType.OleObject);
				if (field.GetSeparator().GetOleData() != null)
				{
					shape.OleFormat.SetOleData(field.GetSeparator().GetOleData());
				}
				ZenbeMex.Drawing.OleFormat oleFormat = shape.OleFormat;
				oleFormat.ProgId = linkInfo.GetProgId();
				oleFormat.SourceFullName = linkInfo.GetSourceFullName();
				oleFormat.AutoUpdate = linkInfo.GetAutoUpdate();
				oleFormat.SetLocked(linkInfo.GetLocked());
				oleFormat.SetLinkType(linkInfo.GetLinkType());
				if (StringHelper.IsValid(linkInfo.GetSourceItem()))
				{
					oleFormat.SourceItem = linkInfo.GetSourceItem();
				}
				UnwrapField(field);
			}
		}
	}

	/// <summary>
	/// Moves the result nodes one by one before the field start and returns the last shape or group
	/// shape moved, or the first one when stopAtFirst is set. When the field start and end have
	/// different parents, it only reports a warning and returns null.
	/// </summary>
	private static ZenbeMex.Drawing.ShapeBase ExtractShape(FieldRange field, bool stopAtFirst, ZenbeMex.IWarningCallback warningCallback)
	{
		ZenbeMex.Node nextSibling = field.GetSeparator().NextSibling;
		ZenbeMex.Drawing.ShapeBase shapeBase = null;
		if (field.StartChar.ParentNode != field.GetEnd().ParentNode)
		{
			WarningReporter2.WarnUnexpectedContent(warningCallback, ZenbeMex.WarningSource.Validator, StringTable2.Lookup(-2076677013), System.Array.Empty<object>());
		}
		else
		{
			while (nextSibling != field.GetEnd())
			{
				// The next node is read before the move, because moving the current node changes
				// its NextSibling.
				ZenbeMex.Node nextSibling2 = nextSibling.NextSibling;
				field.StartChar.MoveBefore(nextSibling);
				if (nextSibling.NodeType == ZenbeMex.NodeType.Shape || nextSibling.NodeType == ZenbeMex.NodeType.GroupShape)
				{
					shapeBase = (ZenbeMex.Drawing.ShapeBase)nextSibling;
					if (stopAtFirst)
					{
						break;
					}
				}
				nextSibling = nextSibling2;
			}
		}
		return shapeBase;
	}

	/// <summary>
	/// Moves leading shapes, group shapes and boundary-type nodes out of the result, stopping at
	/// the first other node. It then deletes the field together with whatever result remains.
	/// </summary>
	private static void UnwrapField(FieldRange field)
	{
		while (true)
		{
			ZenbeMex.Node nextSibling = field.GetSeparator().NextSibling;
			if (nextSibling == null || (!NodeUtils.HasBoundaryType(nextSibling) && nextSibling.NodeType != ZenbeMex.NodeType.Shape && nextSibling.NodeType != ZenbeMex.NodeType.GroupShape))
			{
				break;
			}
			field.StartChar.MoveBefore(nextSibling);
		}
		NodeFilterBase.RemoveRange(field.StartChar, true, field.GetEnd(), true, FilterOptions.None);
	}
}
