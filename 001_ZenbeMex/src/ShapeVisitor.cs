/// <summary>
/// Writes drawing shapes met during a document visit to the binary output of the writer it holds.
/// Inline shapes become a shape record, which may be wrapped in hyperlink, include-picture or
/// object fields depending on the shape type and flags. Floating shapes get an anchor entry when
/// top-level, and for shapes where feop() holds, an object field inside a generated paragraph.
/// Object ids come from the index returned when AssignObjectIds writes a record. The visit methods
/// always return Continue, so traversal goes on into child nodes.
/// </summary>
internal sealed class ShapeVisitor
{
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly mju writer;

	private readonly tnb shapeTracker;

	internal ShapeVisitor(mju d)
	{
		writer = d;
		// Top-level floating shapes are registered in this tracker by WriteFloatingShapeAnchor,
		// and GetShapeTracker exposes it to callers.
		shapeTracker = new tnb(d.cwgx(), null);
	}

	/// <summary>
	/// Static and shared by every instance; used for field markers and for the shape character when
	/// feor() holds.
	/// </summary>
	private static readonly FontProperties defaultFontProperties = new FontProperties();

	internal ZenbeMex.VisitorAction VisitGroupShape(ZenbeMex.Drawing.GroupShape d)
	{
		WriteShape(d);
		return ZenbeMex.VisitorAction.Continue;
	}

	internal static ZenbeMex.VisitorAction VisitDefault()
	{
		return ZenbeMex.VisitorAction.Continue;
	}

	internal ZenbeMex.VisitorAction VisitShape(ZenbeMex.Drawing.Shape d)
	{
		WriteShape(d);
		if (d.HasChildNodes)
			AssignObjectIds(d);
		return ZenbeMex.VisitorAction.Continue;
	}

	internal ZenbeMex.VisitorAction VisitShapeContent(ZenbeMex.Drawing.Shape d)
	{
		if (d.HasChildNodes)
			WriteEmptyParagraph(d);
		return ZenbeMex.VisitorAction.Continue;
	}

	private void AssignObjectIds(ZenbeMex.Drawing.ShapeBase d)
	{
		writer.cwgf(PageSizeConverter.asta(writer.cwgw()));
		BinaryRecord4 record = new BinaryRecord4();
		// The index returned for this record is the base from which the object ids below are
		// derived.
		record.Id = 1;
		record.czey = -1;
		record.Length = d.feoe();
		int index = writer.cwgc(record);
		Int16Triplet triplet = new Int16Triplet();
		triplet.FirstValue = index;
		writer.cwgc(triplet);
		// 32767 is the largest Int16 value, and the index is also written as the first value of an
		// Int16Triplet; past that an extra table string is written.
		if (index > 32767)
			writer.cwgc(StringTable2.Lookup(-2076355889));
		int objectId = ByteArrayHelper2.ShiftToHigh(index);
		// When feop() holds, the id is stored only on the OleFormat and the chain walk is skipped;
		// the cast assumes the node is a Shape.
		if (d.feop())
		{
			((ZenbeMex.Drawing.Shape)d).OleFormat.feeh(objectId);
			return;
		}
		// Ids are given consecutively along the chain that feph() links, and 0 ends it; with a
		// base id N, three linked shapes get N, N+1 and N+2.
		while (d != null)
		{
			d.fepg(objectId++);
			int nextId = d.feph();
			d = (nextId != 0) ? writer.cwgy().dgjt[nextId] : null;
		}
	}

	private void WriteEmptyParagraph(ZenbeMex.Drawing.Shape d)
	{
		new ZenbeMex.Paragraph(d.Document).Accept(writer);
		writer.cwgt();
	}

	private void WriteShape(ZenbeMex.Drawing.ShapeBase d)
	{
		if (d.IsInline)
		{
			WriteInlineShape(d);
			return;
		}
		WriteFloatingShape(d);
	}

	private void WriteInlineShape(ZenbeMex.Drawing.ShapeBase d)
	{
		switch (d.ShapeType)
		{
		case ZenbeMex.Drawing.ShapeType.Image:
		case ZenbeMex.Drawing.ShapeType.OleObject:
			WriteImageOrObject((ZenbeMex.Drawing.Shape)d);
			break;
		case ZenbeMex.Drawing.ShapeType.OleControl:
			WriteObjectField((ZenbeMex.Drawing.Shape)d);
			break;
		default:
			if (d.feor())
				WriteImageOrObject((ZenbeMex.Drawing.Shape)d);
			else
				WriteInlineShapeData(d);
			break;
		}
	}

	private void WriteImageOrObject(ZenbeMex.Drawing.Shape d)
	{
		// The hyperlink field start, code and separator written here are closed by the end marker
		// at the check below, so both checks must see the same feoz() result.
		if (d.feoz())
		{
			writer.cwgc(ZenbeMex.Fields.FieldType.FieldHyperlink, defaultFontProperties);
			FieldCode2 fieldCode = new FieldCode2(d.fepb(), d.fepc(), d.ScreenTip, d.Target, string.Empty, false);
			writer.cwgc(fieldCode.ehsw(), defaultFontProperties);
			writer.cwgc(defaultFontProperties);
		}
		if (d.ShapeType == ZenbeMex.Drawing.ShapeType.Image)
			WriteImage(d);
		else if (d.ShapeType == ZenbeMex.Drawing.ShapeType.OleObject)
			WriteObjectField(d);
		else
			WriteInlineShapeData(d);
		if (d.feoz())
			writer.cwgc(ZenbeMex.Fields.FieldType.FieldHyperlink, defaultFontProperties, true);
	}

	private void WriteImage(ZenbeMex.Drawing.Shape d)
	{
		if (d.ImageData.IsLink)
			WriteLinkedImage(d);
		else
			WriteInlineShapeData(d);
	}

	private void WriteLinkedImage(ZenbeMex.Drawing.Shape d)
	{
		// When cwhd() is true, only the shape data is written with no include-picture field; the
		// start and end checks must agree to keep the field balanced.
		if (!writer.cwhd())
		{
			writer.cwgc(ZenbeMex.Fields.FieldType.FieldIncludePicture, defaultFontProperties);
			string code = string.Format(StringTable2.Lookup(-2076355270), (object)DocumentHelpers.ToDisplayForm(d.ImageData.SourceFullName));
			if (d.ImageData.IsLinkOnly)
				code += StringTable2.Lookup(-2076355248);
			writer.cwgc(code, defaultFontProperties);
			writer.cwgc(defaultFontProperties);
		}
		WriteInlineShapeData(d);
		if (!writer.cwhd())
			writer.cwgc(ZenbeMex.Fields.FieldType.FieldIncludePicture, defaultFontProperties, true);
	}

	private void WriteObjectField(ZenbeMex.Drawing.Shape d)
	{
		ZenbeMex.Fields.FieldType type;
		string s;
		switch (d.ShapeType)
		{
		case ZenbeMex.Drawing.ShapeType.OleObject:
			if (d.OleFormat.IsLink)
			{
				type = ZenbeMex.Fields.FieldType.FieldLink;
				s = OleLinkInfo.dpyd(d.OleFormat);
			}
			else
			{
				type = ZenbeMex.Fields.FieldType.FieldEmbed;
				s = FieldText.FormatText(d.OleFormat.ProgId);
			}
			break;
		case ZenbeMex.Drawing.ShapeType.OleControl:
			type = ZenbeMex.Fields.FieldType.FieldOcx;
			s = mqx.cxzu(d.OleFormat.ProgId);
			break;
		default:
			// Only OleObject and OleControl shapes can produce a field type and code here.
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076355224));
		}
		writer.cwgc(type, defaultFontProperties);
		writer.cwgc(s, defaultFontProperties);
		IDocumentWriter2 oleWriter = d.fepk();
		// The separator carries the version from fepk(), or 0 when fepk() returns null.
		writer.cwgc(defaultFontProperties, oleWriter?.GetVersion() ?? 0);
		WriteInlineShapeData(d);
		writer.cwgc(type, defaultFontProperties, true);
	}

	private void WriteInlineShapeData(ZenbeMex.Drawing.ShapeBase d)
	{
		System.IO.Stream stream = writer.cwgv().BaseStream;
		System.IO.BinaryWriter binaryWriter = writer.cwgv();
		// The record is written first with a placeholder size, then rewritten at this position
		// once the total length is known.
		int startPosition = (int)stream.Position;
		CacheState state = new CacheState();
		state.edeb = true;
		state.edef = startPosition;
		FontProperties fontProperties = (d.feor() ? defaultFontProperties : d.fent());
		writer.cwgc(ZenbeMex.ControlChar.fcqf, fontProperties, state);
		ShapeRecord3 shapeRecord = new ShapeRecord3(d);
		shapeRecord.Write(binaryWriter);
		if (d.CanHaveImage)
		{
			ZenbeMex.Drawing.Shape imageShape = (ZenbeMex.Drawing.Shape)d;
			if (imageShape.ImageData.IsLinkOnly)
				BinaryStringWriter.WriteStringWithLength(imageShape.ImageData.SourceFullName, int.MaxValue, binaryWriter, false, false);
		}
		RecordWriter6 recordWriter = new RecordWriter6(binaryWriter, (ZenbeMex.Saving.DocSaveOptions)writer.cwgy().dgji);
		bys.aosk(d, recordWriter);
		int endPosition = (int)stream.Position;
		// For example, a start of 1000 and an end of 1240 give 240, and the stream is then
		// returned to the end so later writes append.
		shapeRecord.ShapeId = endPosition - startPosition;
		stream.Position = startPosition;
		shapeRecord.Write(binaryWriter);
		stream.Position = endPosition;
	}

	private void WriteFloatingShape(ZenbeMex.Drawing.ShapeBase d)
	{
		// Only top-level shapes get an anchor; nested ones rely on their top-level parent.
		if (d.IsTopLevel)
			WriteFloatingShapeAnchor(d);
		if (d.feop())
		{
			ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)d;
			AssignObjectIds(shape);
			ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(d.Document);
			writer.VisitParagraphStart(paragraph);
			ZenbeMex.Drawing.WrapType wrapType = shape.WrapType;
			// The shape is written as inline while the object field is produced inside the new
			// paragraph, and its wrap type is restored afterwards.
			shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
			WriteObjectField(shape);
			shape.WrapType = wrapType;
			writer.VisitParagraphEnd(paragraph);
			WriteEmptyParagraph(shape);
		}
	}

	private void WriteFloatingShapeAnchor(ZenbeMex.Drawing.ShapeBase d)
	{
		// The shape is recorded in the tracker before its layout and anchor character are written.
		shapeTracker.efok(d, PageSizeConverter.astb(writer.cwgw()));
		FloatingShapeLayout3 layout = new FloatingShapeLayout3(d);
		writer.cwgc(layout);
		writer.cwgc(muq.czbm, d.fent(), mju.cwfr);
	}

	internal tnb GetShapeTracker()
	{
		return shapeTracker;
	}
}
