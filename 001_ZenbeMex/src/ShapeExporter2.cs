/*
 * Writes document shapes as nested groups through the ElementWriter, field writer and run writer
 * of an ExportContext. Each shape is written in two calls: ExportShape opens it and
 * ExportShapeContent closes it, so output written between them falls inside the shape. Inline
 * shapes are sent by type to picture, OLE-object, shape-field or plain image output. Floating
 * shapes get a header and a footer of groups. ExportDocumentShapes numbers the z-order of each
 * linked chain of shapes that has inner content, using the zOrderGroup counter.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Drawing;
using System.IO;

internal sealed class ShapeExporter2
{
	private readonly ExportContext context;

	private readonly ShapePropertyWriter shapeWriter;

	/// <summary>
	/// Count of chains numbered so far. Each AssignZOrder call takes its starting z-order from
	/// IdGenerator for this count, then increments it.
	/// </summary>
	private int zOrderGroup;

	internal ShapeExporter2(ExportContext exportContext)
	{
		context = exportContext;
		shapeWriter = new ShapePropertyWriter(exportContext);
		zOrderGroup = 0;
	}

	internal void ExportDocumentShapes(ExportContext documentContext)
	{
		IndexedList<ShapeBase> shapes = new IndexedList<ShapeBase>();
		NodeList2<ShapeBase>.NodeEnumerator enumerator = documentContext.GetDocumentDesc().DescByObject.GetEnumerator();
		while (enumerator.MoveNext())
		{
			shapes.Add(enumerator.GetKey(), enumerator.GetValue());
		}
		for (int i = 0; i < shapes.Count(); i++)
		{
			ShapeBase shapeBaseDesc = shapes.GetValueAt(i);
			// Only non-group shapes with child nodes or an embedded object start a chain; shapes
			// reached through links are numbered as part of that chain.
			if (HasInnerContent(shapeBaseDesc))
			{
				AssignZOrder(shapeBaseDesc);
			}
		}
	}

	internal void ExportShape(ShapeBase shapeBaseDesc)
	{
		if (shapeBaseDesc.IsInline)
		{
			SizeF sizeF = shapeBaseDesc.GetSize();
			// Only top-level inline shapes have their size passed through GetRotatedSize with
			// their Rotation; nested ones keep GetSize as it is. Either way, the size is written
			// back before output.
			if (shapeBaseDesc.IsTopLevel)
			{
				sizeF = ShapeGeometry.GetRotatedSize(sizeF, shapeBaseDesc.Rotation);
			}
			shapeBaseDesc.SetHeightCore(sizeF.Height);
			shapeBaseDesc.SetWidthCore(sizeF.Width);
			WriteInlineShape(shapeBaseDesc);
		}
		else
		{
			WriteFloatingShapeStart(shapeBaseDesc);
		}
	}

	/// <summary>
	/// Must follow ExportShape for the same shape, and closes only what that call opened. For
	/// inline shapes that needed one, that is the shape field; for a floating shape without an
	/// embedded object, it is the footer and scope.
	/// </summary>
	internal void ExportShapeContent(ShapeBase shapeBaseDesc)
	{
		if (shapeBaseDesc.IsInline)
		{
			WriteInlineShapeEnd(shapeBaseDesc);
		}
		else
		{
			WriteFloatingShapeEnd(shapeBaseDesc);
		}
	}

	internal void ExportShapeWithFallback(ShapeBase shapeBaseDesc)
	{
		WriteShapeHeader(shapeBaseDesc, true);
		WriteShapeFooter(shapeBaseDesc);
	}

	private void WriteInlineShape(ShapeBase shapeBaseDesc)
	{
		switch (shapeBaseDesc.ShapeType)
		{
		case ShapeType.OleObject:
		case ShapeType.Image:
			WritePicture((Shape)shapeBaseDesc);
			break;
		case ShapeType.OleControl:
			OleObjectWriter.WriteShapeObject(context, (Shape)shapeBaseDesc);
			break;
		default:
			if (shapeBaseDesc.NeedsShapeField())
			{
				WriteShapeField(shapeBaseDesc);
				break;
			}
			ImageExporter imageExporter = new ImageExporter(context, shapeBaseDesc);
			imageExporter.Export(true, false, EncodingKind.Default);
			break;
		}
	}

	private void WriteInlineShapeEnd(ShapeBase shapeBaseDesc)
	{
		ShapeType shapeType = shapeBaseDesc.ShapeType;
		// Mirrors the default branch of WriteInlineShape so the field is closed exactly when it
		// was opened. This relies on NeedsShapeField giving the same answer both times.
		if (shapeType != ShapeType.OleObject && shapeType != ShapeType.Image && shapeType != ShapeType.OleControl && shapeBaseDesc.NeedsShapeField())
		{
			CloseShapeField(shapeBaseDesc);
		}
	}

	private void WriteFloatingShapeStart(ShapeBase shapeBaseDesc)
	{
		// An embedded object is written whole here, with header, object and footer.
		// WriteFloatingShapeEnd checks the same condition and writes nothing for it.
		if (shapeBaseDesc.HasEmbeddedObject())
		{
			WriteEmbeddedObject((Shape)shapeBaseDesc);
			return;
		}
		BeginTopLevel(shapeBaseDesc);
		WriteShapeHeader(shapeBaseDesc, false);
	}

	private void WriteFloatingShapeEnd(ShapeBase shapeBaseDesc)
	{
		if (!shapeBaseDesc.HasEmbeddedObject())
		{
			WriteShapeFooter(shapeBaseDesc);
			EndTopLevel(shapeBaseDesc);
		}
	}

	private void WritePicture(Shape shapeDesc)
	{
		// The picture is wrapped in a hyperlink field: start and separator here, the picture as
		// the field result, then the end after the content.
		if (shapeDesc.HasHyperlink())
		{
			HyperlinkField hyperlinkField = new HyperlinkField(shapeDesc.GetHyperlinkAddress(), shapeDesc.GetHyperlinkSubAddress(), shapeDesc.ScreenTip, shapeDesc.Target, string.Empty, false);
			context.GetFieldWriter().StartField(hyperlinkField.ToFieldCode(), shapeDesc.GetFormatting(ContentKey.None), false);
			context.GetFieldWriter().SeparateField();
		}
		if (shapeDesc.ShapeType == ShapeType.Image)
		{
			if (shapeDesc.ImageData.IsLink)
			{
				WriteLinkedPicture(shapeDesc);
			}
			else
			{
				WriteEmbeddedPicture(shapeDesc);
			}
		}
		else
		{
			OleObjectWriter.WriteShapeObject(context, shapeDesc);
		}
		if (shapeDesc.HasHyperlink())
		{
			context.GetFieldWriter().EndField(true);
		}
	}

	private void WriteLinkedPicture(Shape shapeDesc)
	{
		if (!context.SuppressFields())
		{
			string text = string.Format(StringTable.GetString(1247570838), CharacterScripts.Escape(shapeDesc.ImageData.SourceFullName));
			if (shapeDesc.ImageData.IsLinkOnly)
			{
				text += StringTable.GetString(1247570796);
			}
			context.GetFieldWriter().StartField(text, shapeDesc.GetFormatting(ContentKey.None), false);
			context.GetFieldWriter().SeparateField();
		}
		BeginTopLevel(shapeDesc);
		ExportImageData(shapeDesc);
		EndTopLevel(shapeDesc);
		if (!context.SuppressFields())
		{
			context.GetFieldWriter().EndField(true);
		}
	}

	private void WriteEmbeddedPicture(Shape shapeDesc)
	{
		BeginTopLevel(shapeDesc);
		ExportImageData(shapeDesc);
		EndTopLevel(shapeDesc);
	}

	internal void ExportImageData(Shape shapeDesc)
	{
		Shape shape = shapeDesc;
		// A link-only picture writes no image data, so WriteLinkedPicture emits only its field and
		// an empty scope.
		if (shapeDesc.ImageData.IsLinkOnly)
		{
			return;
		}
		if (context.GetSaveOptions().SaveImagesAsWmf)
		{
			// The conversion works on a clone so that the document's own shape keeps its original
			// image.
			shape = (Shape)shapeDesc.Clone(false);
			ColorValue gradientAverageBackColor = GetAverageBackColor(shapeDesc);
			ConvertImageToWmf(shape, gradientAverageBackColor);
		}
		ImageExporter imageExporter = new ImageExporter(context, shape);
		ImageType imageType = shape.ImageData.ImageType;
		// Emf, Wmf and Bmp images are exported once without a wrapping group. Other formats go
		// inside a group and may get a second export with the old-reader flags.
		if (imageType == ImageType.Emf || imageType == ImageType.Wmf || imageType == ImageType.Bmp)
		{
			imageExporter.Export(true, false, EncodingKind.Default);
			return;
		}
		ElementWriter writer = context.GetWriter();
		writer.StartGroup(StringTable.GetString(1247395042));
		imageExporter.Export(true, false, EncodingKind.Default);
		writer.EndGroup();
		if (context.GetSaveOptions().ExportImagesForOldReaders)
		{
			writer.StartGroup(StringTable.GetString(1247293012));
			imageExporter.Export(false, true, EncodingKind.Default);
			writer.EndGroup();
		}
	}

	private static ColorValue GetAverageBackColor(Shape shapeDesc)
	{
		Shading shading = RunFormatChecker.GetShading((IItemStore)shapeDesc);
		if (shading == null)
		{
			return null;
		}
		return shading.GetAverageColor();
	}

	private static void ConvertImageToWmf(Shape shape, ColorValue backColor)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (Bitmap2 image = new Bitmap2(shape.ImageData.ImageBytes))
			{
				image.ReplaceColors(backColor);
				image.Save(memoryStream, BlockKind3.Wmf);
				byte[] buffer = ByteTransform.Encode(memoryStream.ToArray());
				shape.ImageData.SetImage(new MemoryStream(buffer));
			}
		}
	}

	private void WriteEmbeddedObject(Shape shapeDesc)
	{
		BeginTopLevel(shapeDesc);
		WriteShapeHeader(shapeDesc, false);
		OleObjectWriter.WriteShapeObject(context, shapeDesc);
		WriteShapeFooter(shapeDesc);
		EndTopLevel(shapeDesc);
	}

	private void WriteShapeField(ShapeBase shapeBaseDesc)
	{
		context.GetFieldWriter().StartField(StringTable.GetString(1247570778), shapeBaseDesc.GetFormatting(ContentKey.None), true);
		context.GetFieldWriter().SeparateField();
		BeginTopLevel(shapeBaseDesc);
		WriteShapeHeader(shapeBaseDesc, false);
	}

	private void CloseShapeField(ShapeBase shapeBaseDesc)
	{
		EndTopLevel(shapeBaseDesc);
		WriteShapeFooter(shapeBaseDesc);
		BeginTopLevel(shapeBaseDesc);
		ImageExporter.Create(context, shapeBaseDesc).Export(true, false, EncodingKind.Default);
		EndTopLevel(shapeBaseDesc);
		context.GetFieldWriter().EndField(true);
	}

	private void WriteShapeHeader(ShapeBase shapeBaseDesc, bool convertShapedataAndImagedata)
	{
		ElementWriter writer = context.GetWriter();
		writer.StartGroup(shapeBaseDesc.IsGroup ? StringTable.GetString(1247302457) : StringTable.GetString(1247302476));
		writer.StartGroup(StringTable.GetString(1247395025));
		if (convertShapedataAndImagedata)
		{
			shapeWriter.WriteShape(shapeBaseDesc);
		}
		else
		{
			shapeWriter.WriteShapeWithFlags(shapeBaseDesc, context.GetWriteFlag());
		}
		// The inner group opened here is closed by WriteShapeFooter under the same HasInnerContent
		// test, so header and footer must see the same shape state.
		if (HasInnerContent(shapeBaseDesc))
		{
			writer.StartGroup(StringTable.GetString(1247302358));
		}
	}

	private void AssignZOrder(ShapeBase topLevelShapeBaseDesc)
	{
		int zOrder = IdGenerator.GetZOrderBase(zOrderGroup);
		Shape nextShape;
		for (ShapeBase shapeBase = topLevelShapeBaseDesc; shapeBase != null; shapeBase = nextShape)
		{
			shapeBase.SetZOrder(zOrder++);
			int nextId = shapeBase.GetLinkedShapeId();
			// A linked id of 0 ends the chain. Example: with base 300, shape A links to id 7 and
			// shape 7 links to 0. A gets 300, shape 7 gets 301, and zOrderGroup rises by one.
			nextShape = (nextId != 0) ? ((Shape)context.GetDocumentDesc().DescByObject[nextId]) : null;
		}
		zOrderGroup++;
	}

	private void WriteShapeFooter(ShapeBase shapeBaseDesc)
	{
		ElementWriter writer = context.GetWriter();
		if (HasInnerContent(shapeBaseDesc))
		{
			writer.EndGroup();
		}
		writer.EndGroup();
		// The old-reader picture group sits inside the outermost group, after the second group
		// closes, with one keyword written before the image and one after it.
		if (context.GetSaveOptions().ExportImagesForOldReaders && shapeBaseDesc.CanHaveImage)
		{
			writer.StartGroup(StringTable.GetString(1247292974));
			writer.WriteKeyword(StringTable.GetString(1247410395));
			writer.WriteKeyword(StringTable.GetString(1247294921));
			ImageExporter imageExporter = new ImageExporter(context, shapeBaseDesc);
			imageExporter.Export(false, true, EncodingKind.Default);
			writer.WriteKeyword(StringTable.GetString(1247410395));
			writer.EndGroup();
		}
		writer.EndGroup();
	}

	private void BeginTopLevel(ShapeBase shapeDesc)
	{
		// Nested shapes get no scope, so BeginTopLevel and EndTopLevel must see the same
		// IsTopLevel value to stay balanced.
		if (shapeDesc.IsTopLevel)
		{
			context.GetWriter().BeginScope();
			context.GetRunWriter().WriteFormatting(shapeDesc.GetFormatting(ContentKey.None), true);
		}
	}

	private void EndTopLevel(ShapeBase shapeBaseDesc)
	{
		if (shapeBaseDesc.IsTopLevel)
		{
			context.GetWriter().EndScope();
		}
	}

	private static bool HasInnerContent(ShapeBase shapeBaseDesc)
	{
		if (!shapeBaseDesc.IsGroup)
		{
			if (!shapeBaseDesc.HasChildNodes)
			{
				return shapeBaseDesc.HasEmbeddedObject();
			}
			return true;
		}
		return false;
	}
}
