internal sealed partial class ImageFieldBuilder {
	/// <summary>
	/// The field being evaluated; Create passes the same object as source, seen through
	/// INamedValue.
	/// </summary>
	readonly ZenbeMex.Fields.Field field;
	readonly INamedValue source;

	private ImageFieldBuilder(ZenbeMex.Fields.Field field, INamedValue source) {
		this.field = field;
		this.source = source;
	}

	/// <summary>
	/// The field must also implement INamedValue, or the cast throws.
	/// </summary>
	internal static FieldCommandBase Create(ZenbeMex.Fields.Field field) {
		ImageFieldBuilder builder = new ImageFieldBuilder(field, (INamedValue)(object)field);
		return builder.Build();
	}

	/// <summary>
	/// An invalid source name, or an embedded image with no fetched bytes, gives an error command.
	/// A link-only image with no bytes keeps the default size. When bytes exist, the shape is first
	/// sized to fit its containers.
	/// </summary>
	FieldCommandBase Build() {
		string sourceName = source.Value;
		if (!StringHelper.IsValid(sourceName)) {
			return new FieldErrorCommand(field, StringTable2.Lookup(-2076806574));
		}
		ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(field.GetDocument(), ZenbeMex.Drawing.ShapeType.Image);
		SetDefaultSize(shape);
		shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
		shape.ImageData.SourceFullName = sourceName;
		byte[] imageBytes = shape.ImageData.FetchSourceBytes();
		if (imageBytes != null) {
			ImageSize2 size = GetFittedSize(imageBytes);
			shape.SetWidthCore(size.Width());
			shape.SetHeightCore(size.Height());
			// If storing the bytes throws ProcessingException7, the field keeps its old result
			// when it should be preserved. Otherwise the shape goes back to the default size and
			// keeps only its source link.
			if (!source.IsLinkOnly) {
				try {
					shape.ImageData.ImageBytes = imageBytes;
				} catch (ProcessingException7) {
					if (field.ShouldPreserveResult()) {
						return new FieldKeepCommand(field);
					}
					SetDefaultSize(shape);
				}
			}
		} else if (!source.IsLinkOnly) {
			return new FieldErrorCommand(field, StringTable2.Lookup(-2076806574));
		}
		// Wraps the new shape as a one-node range for the format operation.
		return new FieldFormatOperation(field, (IReaderPair) new DocumentSourceAdapter(new NodeRange(shape, shape)));
	}

	/// <summary>
	/// Fallback of 216 per side, used before fitting and after a failed embed.
	/// </summary>
	static void SetDefaultSize(ZenbeMex.Drawing.Shape shape) {
		shape.SetWidthCore(216d);
		shape.SetHeightCore(216d);
	}

	ImageSize2 GetFittedSize(byte[] imageBytes) {
		ImageInfo2 info = ImageCodecHelper.LoadFromBytes(imageBytes);
		ImageSize2 size = new ImageSize2(info.GetWidth(), info.GetHeight());
		return FitToContainers(size);
	}

	/// <summary>
	/// Each stage can only shrink the size, and they run from the nearest container outward: parent
	/// shape, frame, table cell, page.
	/// </summary>
	ImageSize2 FitToContainers(ImageSize2 size) {
		size = FitToParentShape(size);
		size = FitToFrame(size);
		size = FitToCell(size);
		size = FitToPage(size);
		return size;
	}

	ImageSize2 FitToParentShape(ImageSize2 size) {
		ZenbeMex.Drawing.Shape parent = field.Start.ParentParagraph.ParentNode as ZenbeMex.Drawing.Shape;
		if (parent == null) {
			return size;
		}
		return LimitSize(size, parent.Width, parent.Height);
	}

	/// <summary>
	/// Frames limit the image only with frame layout. Without a wrap distance only an exact height
	/// limits it. With one, an exact height limits both sides and the other rules limit width only.
	/// </summary>
	ImageSize2 FitToFrame(ImageSize2 size) {
		ZenbeMex.Paragraph paragraph = field.Start.ParentParagraph;
		ParagraphFormatData2 formatData = paragraph.GetFormatData();
		if (!formatData.HasFrameLayout()) {
			return size;
		}
		if (!formatData.HasWrapDistance()) {
			return FitToFrameHeightOnly(paragraph.ParagraphFormat, size);
		}
		return FitToFrameBox(paragraph.ParagraphFormat, size);
	}

	static ImageSize2 FitToFrameBox(ZenbeMex.ParagraphFormat format, ImageSize2 size) {
		switch (format.GetFrameHeightRule()) {
		case ZenbeMex.HeightRule.Exactly:
			return FitToFrameSize(format, size);
		case ZenbeMex.HeightRule.AtLeast:
		case ZenbeMex.HeightRule.Auto:
			return FitToFrameWidth(format, size);
		default:
			// Height rules other than Exactly, AtLeast and Auto throw.
			throw new System.ArgumentOutOfRangeException();
		}
	}

	static ImageSize2 FitToFrameHeightOnly(ZenbeMex.ParagraphFormat format, ImageSize2 size) {
		switch (format.GetFrameHeightRule()) {
		case ZenbeMex.HeightRule.Exactly:
			return FitToFrameHeight(format, size);
		case ZenbeMex.HeightRule.AtLeast:
		case ZenbeMex.HeightRule.Auto:
			return size;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
	}

	static ImageSize2 FitToFrameSize(ZenbeMex.ParagraphFormat format, ImageSize2 size) {
		return LimitSize(size, format.GetFrameWidth(), format.GetFrameHeight());
	}

	static ImageSize2 FitToFrameWidth(ZenbeMex.ParagraphFormat format, ImageSize2 size) {
		double width = format.GetFrameWidth();
		return LimitWidth(size, width);
	}

	static ImageSize2 FitToFrameHeight(ZenbeMex.ParagraphFormat format, ImageSize2 size) {
		double height = format.GetFrameHeight();
		return LimitHeight(size, height);
	}

	ImageSize2 FitToCell(ImageSize2 size) {
		ZenbeMex.Tables.Cell cell = field.Start.ParentParagraph.GetParentCell();
		if (cell == null) {
			return size;
		}
		// Auto-fitting tables impose no limit; otherwise the usable width is the cell width minus
		// both paddings, e.g. 200 − 5 − 5 = 190.
		if (cell.ParentRow.ParentTable.AllowAutoFit) {
			return size;
		}
		ZenbeMex.Tables.CellFormat cellFormat = cell.CellFormat;
		double availableWidth = cellFormat.Width - cellFormat.LeftPadding - cellFormat.RightPadding;
		return LimitWidth(size, availableWidth);
	}

	ImageSize2 FitToPage(ImageSize2 size) {
		ZenbeMex.Section section = (ZenbeMex.Section)field.Start.GetAncestor(ZenbeMex.NodeType.Section);
		return LimitSize(size, section.PageSetup.GetContentWidth(), section.PageSetup.GetContentHeight());
	}

	/// <summary>
	/// The strict &lt; means a size exactly at the limit still goes through Scale, with factor 1.
	/// </summary>
	static ImageSize2 LimitHeight(ImageSize2 size, double maxHeight) {
		if (size.Height() < maxHeight) {
			return size;
		}
		double factor = maxHeight / size.Height();
		return size.Scale(factor);
	}

	static ImageSize2 LimitWidth(ImageSize2 size, double maxWidth) {
		if (size.Width() < maxWidth) {
			return size;
		}
		double factor = maxWidth / size.Width();
		return size.Scale(factor);
	}

	/// <summary>
	/// The smaller ratio keeps the aspect ratio and fits both sides: 400×300 into 200×200 gives
	/// factors 0.5 and 0.667, so 0.5 and 200×150.
	/// </summary>
	static ImageSize2 LimitSize(ImageSize2 size, double maxWidth, double maxHeight) {
		if (size.Width() < maxWidth && size.Height() < maxHeight) {
			return size;
		}
		double factor = System.Math.Min(maxWidth / size.Width(), maxHeight / size.Height());
		return size.Scale(factor);
	}

	sealed partial class ImageSize2 {
		/// <summary>
		/// Both dimensions are set once, in the constructor.
		/// </summary>
		readonly double width;
		readonly double height;

		public ImageSize2(double width, double height) {
			this.width = width;
			this.height = height;
		}
	}
}
