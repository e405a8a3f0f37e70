/*
 * Reads glyph outlines laid out as TrueType glyph records and writes them back out. A glyph is
 * read by ReadGlyph, which runs ReadGlyphOutline. That method calls ReadGlyphMetrics for the
 * record header and metrics, then either ReadSimpleGlyph for point contours or ReadCompositeGlyph
 * for component references, which recurses back into ReadGlyphOutline. When the settings report
 * GetFlipped, PrepareHinting, ApplyTransform and ApplyHinting run hinting programs, and a
 * HintingCache is reused while the scaled size stays the same. To write, GetGlyphData turns each
 * glyph into record bytes, de-duplicated through glyphIndexMap, and GetBytes joins those bytes in
 * list order once IsDone is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal class GlyphRasterizer : StreamSegment
{
	/// <summary>
	/// Last hinting state, samples and scaled size built by PrepareHinting; reused while the
	/// viewport level and scale are unchanged.
	/// </summary>
	private HintingCache hintingCache;

	/// <summary>
	/// Encoded glyph records, one byte array per output glyph; a record's position in this list is
	/// the glyph index stored in glyphIndexMap.
	/// </summary>
	private ArrayList glyphDataList = new ArrayList();

	/// <summary>
	/// Maps the BuildKey string of a glyph to its ushort position in glyphDataList, so each
	/// distinct glyph is encoded only once.
	/// </summary>
	private Hashtable glyphIndexMap = new Hashtable();

	internal GlyphRasterizer(ReportContext context, DocumentSession session)
		: base(context, session)
	{
	}

	internal GlyphRasterizer(SceneNode2 node, uint offset, uint length, uint checksum)
		: base(node, offset, length, checksum)
	{
	}

	/// <summary>
	/// True only for 0 &lt;= a and a below the value emcv() returns; negative indices are rejected.
	/// </summary>
	public virtual bool IsIndexInRange(int a)
	{
		if (a >= 0 && a < GetSource().GetFontFace().emcv())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the settings are checked for null; the glyph index is passed on unchecked.
	/// </summary>
	public virtual DrawingModel GetGlyph(int a, TransformSettings b)
	{
		if (b == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923710055));
		}
		return ReadGlyph(a, b);
	}

	/// <summary>
	/// Adds the direct component indices of a composite glyph to components, skipping any already
	/// present, and stops at once for an empty or simple glyph.
	/// </summary>
	internal void ReadCompositeComponents(int glyphIndex, ListenerCollection components)
	{
		BinaryStreamReader3 reader = new BinaryStreamReader3(GetReader().CreateSourceAt(glyphIndex));
		try
		{
			uint offset = GetSource().GetParagraphStyle().__n6a81c0b0545cf0e122d45de6().efsz(glyphIndex);
			// The record length is the distance between the value for this index and for the next;
			// a zero length means an empty glyph with nothing to scan.
			if (Math.Abs((long)(GetSource().GetParagraphStyle().__n6a81c0b0545cf0e122d45de6().efsz(glyphIndex + 1) - offset)) <= 0L)
			{
				return;
			}
			reader.SetPosition(GetLength() + offset);
			// A non-negative contour count marks a simple glyph, which has no components.
			if (reader.ReadInt16() >= 0)
			{
				return;
			}
			// Skips the four int16 bounding-box values that follow the contour count.
			reader.SetPosition(reader.GetPosition() + 8L);
			ushort flags;
			do
			{
				// Each component entry starts with a flags word and a component glyph index.
				flags = reader.ReadUInt16();
				IntegerKey key = new IntegerKey(reader.ReadUInt16());
				if (!components.Contains(key))
				{
					components.Add(key);
				}
				// Bit 32 means more components follow; without it the last entry has been read and
				// its trailing bytes need no skipping.
				if ((flags & 32) == 0)
				{
					return;
				}
				int size;
				// Bit 1 selects two int16 arguments (4 bytes) instead of two bytes; the transform
				// bytes are then added, e.g. flags 0x29 gives 4 + 2 = 6 bytes to skip.
				if ((flags & 1) != 0)
				{
					size = 4;
				}
				else
				{
					size = 2;
				}
				// Bit 8 is one 2-byte scale, bit 64 separate x and y scales (4 bytes), bit 128 a
				// full 2x2 matrix (8 bytes).
				if ((flags & 8) != 0)
				{
					size += 2;
				}
				else if ((flags & 64) != 0)
				{
					size += 4;
				}
				if ((flags & 128) != 0)
				{
					size += 8;
				}
				reader.SetPosition(reader.GetPosition() + size);
			}
			while ((flags & 32) != 0);
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
	}

	/// <summary>
	/// Before IsDone the record is read from the underlying reader; afterwards from the bytes
	/// already stored for this index in glyphDataList.
	/// </summary>
	private DrawingModel ReadGlyph(int glyphIndex, TransformSettings settings)
	{
		DrawingModel glyph;
		StreamSourceBase source;
		// The list index and glyph index are treated as the same number, which holds because
		// GetGlyphData appends in index order.
		if (!IsDone())
		{
			source = GetReader().CreateSourceAt(glyphIndex);
		}
		else
		{
			source = new ByteArrayStreamSource((byte[])glyphDataList[glyphIndex]);
		}
		BinaryStreamReader3 reader = new BinaryStreamReader3(source);
		try
		{
			// depth is shared by reference through every recursive composite read and caps it at
			// 50.
			int depth = 0;
			ReadGlyphOutline(reader, glyphIndex, settings, out glyph, ref depth);
			glyph.SetPrecision((int)GetSource().GetImageSource().ehyb());
		}
		catch (EndOfStreamException ex)
		{
			// A truncated record does not fail the call: the formatted message goes to Ignore and
			// an empty glyph marked Container.Invalid is returned, which GetGlyphData later writes
			// as an empty record.
			NameReservationHelper.Ignore(string.Format(ResourceStrings2.GetString(-923710098), glyphIndex, ex.ToString()));
			glyph = new DrawingModel();
			glyph.SetPrecision((int)GetSource().GetImageSource().ehyb());
			glyph.SetParent(Container.Invalid);
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
		return glyph;
	}

	/// <summary>
	/// Finds the record's offset and length, reads the contour count and bounds, then fills the
	/// horizontal and vertical metrics used for placement and extra points.
	/// </summary>
	private GlyphMetrics ReadGlyphMetrics(int glyphIndex, BinaryStreamReader3 reader)
	{
		GlyphMetrics metrics = default(GlyphMetrics);
		uint end;
		// A FontFile reader and a finished (IsDone) segment both supply a source for just this
		// glyph, so the record starts at offset 0 and runs to the stream end.
		if (GetReader() is FontFile)
		{
			metrics.offset = 0u;
			end = (uint)reader.GetLength();
		}
		else if (!IsDone())
		{
			metrics.offset = GetSource().GetParagraphStyle().__n6a81c0b0545cf0e122d45de6().efsz(glyphIndex);
			end = GetSource().GetParagraphStyle().__n6a81c0b0545cf0e122d45de6().efsz(glyphIndex + 1);
		}
		else
		{
			metrics.offset = 0u;
			end = (uint)reader.GetLength();
		}
		// Example: values 120 and 180 for this index and the next give offset 120 and dataLength
		// 60; equal values give 0, an empty glyph.
		metrics.dataLength = (int)Math.Abs((long)(end - metrics.offset));
		if (metrics.dataLength > 0)
		{
			reader.SetPosition(GetLength() + metrics.offset);
			metrics.contourCount = reader.ReadInt16();
			short xMin = reader.ReadShort();
			short yMin = reader.ReadShort();
			short xMax = reader.ReadShort();
			short yMax = reader.ReadShort();
			// Stored as X = xMin, Y = yMin, Z = xMax, W = yMax, which later code relies on.
			metrics.bounds = new Vector42((double)xMin, (double)yMin, (double)xMax, (double)yMax);
		}
		else
		{
			metrics.bounds = new Vector42();
		}
		if (GetSource().GetTextFrame() != null)
		{
			// With a single horizontal metric entry, every glyph shares that advance width; glyph 0
			// takes its side bearing from that entry and later glyphs from the extra bearing array.
			if (GetSource().GetTextFrame().fmkx().fmla() == 1)
			{
				metrics.advanceWidth = GetSource().GetTextFrame().fmkx().fmlb(0).fmle;
				if (glyphIndex == 0)
				{
					metrics.leftSideBearing = GetSource().GetTextFrame().fmkx().fmlb(0).fmlf;
				}
				else if (glyphIndex - 1 < GetSource().GetTextFrame().fmky().Length)
				{
					metrics.leftSideBearing = GetSource().GetTextFrame().fmky()[glyphIndex - 1];
				}
			}
			else if (glyphIndex <= GetSource().GetTextFrame().fmkx().fmla() - 1)
			{
				// Glyphs inside the metric entry count take both advance width and side bearing
				// from their own entry.
				metrics.advanceWidth = GetSource().GetTextFrame().fmkx().fmlb(glyphIndex).fmle;
				metrics.leftSideBearing = GetSource().GetTextFrame().fmkx().fmlb(glyphIndex).fmlf;
			}
			else if (GetSource().GetShapeList() != null)
			{
				// Glyphs past the entry count share the advance from cmds() and take their bearing
				// from the extra array at index minus entry count, e.g. glyph 12 with 10 entries
				// uses element 2; out-of-range indices keep a bearing of 0.
				metrics.advanceWidth = GetSource().GetShapeList().cmds();
				int bearingIndex = glyphIndex - GetSource().GetTextFrame().fmkx().fmla();
				if (bearingIndex >= 0 && bearingIndex < GetSource().GetTextFrame().fmky().Length)
				{
					metrics.leftSideBearing = GetSource().GetTextFrame().fmky()[bearingIndex];
				}
			}
		}
		// A style book whose aqps() is not ushort.MaxValue supplies the ascender and vertical
		// extent; otherwise both come from the shape list.
		if (GetSource().GetStyleBook() != null && GetSource().GetStyleBook().aqps() != ushort.MaxValue)
		{
			metrics.verticalExtent = Math.Abs(GetSource().GetStyleBook().aqqr() - GetSource().GetStyleBook().aqqt());
			metrics.ascender = GetSource().GetStyleBook().aqqr();
		}
		else
		{
			metrics.verticalExtent = Math.Abs(GetSource().GetShapeList().cmdz() - GetSource().GetShapeList().cmeb());
			metrics.ascender = GetSource().GetShapeList().cmdz();
		}
		return metrics;
	}

	/// <summary>
	/// Builds the glyph for one index: a DrawingModel for simple and empty records, a
	/// CloneableItemSet for composites, and then sets scaled placement values on it.
	/// </summary>
	private void ReadGlyphOutline(BinaryStreamReader3 reader, int glyphIndex, TransformSettings settings, out DrawingModel glyph, ref int depth)
	{
		GlyphMetrics metrics = ReadGlyphMetrics(glyphIndex, reader);
		if (metrics.dataLength > 0)
		{
			// A negative contour count marks a composite record.
			if (metrics.contourCount > -1)
			{
				if (settings.GetFlipped())
				{
					// Hinting state must exist before the simple glyph is read and transformed,
					// since ApplyTransform passes a clone of the cached state to the interpreter.
					PrepareHinting(settings);
				}
				glyph = new DrawingModel();
				ReadSimpleGlyph(reader, glyphIndex, glyph, settings, metrics.offset, metrics.contourCount);
				if (settings.GetSegments() > 0)
				{
					abzj.ffeo((CurvePoints)glyph.GetSource(), settings.GetSegments());
				}
				// The cached state is cloned so that running the glyph program cannot change the
				// state kept for later glyphs.
				ApplyTransform(glyph, settings, settings.GetFlipped() ? hintingCache?.GetFontInfo()?.Clone() : null, metrics);
			}
			else
			{
				CloneableItemSet composite = new CloneableItemSet();
				glyph = composite;
				ReadCompositeGlyph(reader, glyphIndex, settings, ref depth, composite);
				// Reaching 50 counts as a recursion overflow and the whole composite is marked
				// invalid.
				if (depth >= 50)
				{
					glyph.SetParent(Container.Invalid);
				}
			}
		}
		else
		{
			// An empty record still gets settings with an empty byte array, so it has a BuildKey
			// and can be cached and written.
			glyph = new DrawingModel();
			glyph.SetSettings(new DrawingModel.DrawingSettings(GetReader(), new IntegerKey(glyphIndex), new byte[0]));
			CurvePoints points = CurvePoints.Create();
			glyph.SetSource(points);
		}
		ResetBounds(glyph);
		// Horizontal values are scaled by the matrix A entry and vertical ones by D, each turned
		// into a scale factor by the context.
		double scaleX = GetReader().GetContext().ToScaledSize((float)settings.GetMatrix().GetA()).GetScale();
		double scaleY = GetReader().GetContext().ToScaledSize((float)settings.GetMatrix().GetD()).GetScale();
		glyph.SetMinX(metrics.leftSideBearing * scaleX);
		glyph.SetMaxY(metrics.ascender * scaleY);
		// The advance grows by two units for each segment added by the ffeo call.
		glyph.SetOffsetX((metrics.advanceWidth + settings.GetSegments() * 2) * scaleX);
		glyph.SetOffsetY(0d);
		// Right side bearing: advance minus left bearing minus ink width, e.g. 600 - 50 - (500 -
		// 50) = 100 before scaling.
		glyph.SetScale((metrics.advanceWidth - metrics.leftSideBearing - (metrics.bounds.Z - metrics.bounds.X)) * scaleX);
	}

	/// <summary>
	/// Recomputes the bounds from the current geometry and stores them on the glyph.
	/// </summary>
	private void ResetBounds(DrawingModel glyph)
	{
		Vector42 bounds = new Vector42();
		glyph.ComputeBounds(bounds);
		glyph.SetBounds(bounds);
	}

	/// <summary>
	/// Reads a simple record after its header: contour end points, an instruction block, and packed
	/// flags with x and y coordinates.
	/// </summary>
	private void ReadSimpleGlyph(BinaryStreamReader3 reader, int glyphIndex, DrawingModel glyph, TransformSettings settings, uint offset, short contourCount)
	{
		CurvePoints points;
		// A zero contour count gives an empty outline with no settings bytes.
		if (contourCount == 0)
		{
			points = CurvePoints.Create();
			glyph.SetSource(points);
			return;
		}
		points = CurvePoints.CreateEmpty();
		glyph.SetSource(points);
		points.pointCount = contourCount;
		points.eblk = new ushort[(int)contourCount];
		for (int i = 0; i < contourCount; i++)
		{
			points.eblk[i] = reader.ReadUInt16();
		}
		// The instruction bytes are kept only when hinting will run; otherwise they are skipped so
		// the flags can be read.
		ushort instructionLength = reader.ReadUInt16();
		if (settings.GetFlipped())
		{
			points.eblr = new byte[(int)instructionLength];
			for (int i = 0; i < instructionLength; i++)
			{
				points.eblr[i] = reader.ReadUInt8();
			}
		}
		else
		{
			reader.SetPosition(reader.GetPosition() + instructionLength);
		}
		// The point count is the largest end-point index plus one, e.g. end points [3, 7] give 8
		// points.
		points.segmentCount = 0;
		foreach (ushort endPoint in points.eblk)
		{
			if (points.segmentCount < endPoint)
			{
				points.segmentCount = endPoint;
			}
		}
		points.segmentCount++;
		points.eblp = new bool[points.segmentCount];
		points.hasClose = new bool[points.segmentCount];
		points.ebll = new byte[points.segmentCount];
		// Bit 8 on a flag means the next byte repeats that flag for the following points; the
		// repeat stops at the last point even if the count runs past it.
		for (int p = 0; p < points.segmentCount; p++)
		{
			byte flag = reader.ReadUInt8();
			points.ebll[p] = flag;
			if ((flag & 8) != 0)
			{
				int repeatCount = reader.ReadUInt8();
				for (int r = 0; r < repeatCount && p + 1 < points.segmentCount; r++)
				{
					p++;
					points.ebll[p] = flag;
				}
			}
		}
		short[] xDeltas = new short[points.segmentCount];
		points.xValues = new double[points.segmentCount];
		for (int m = 0; m < points.segmentCount; m++)
		{
			// Bit 2 means a one-byte x delta whose sign is given by bit 16 (set is positive);
			// without bit 2, bit 16 means the same x as before (delta 0) and otherwise an int16
			// delta follows.
			if ((points.ebll[m] & 2) != 0)
			{
				if ((points.ebll[m] & 16) != 0)
				{
					xDeltas[m] = reader.ReadUInt8();
				}
				else
				{
					xDeltas[m] = (short)(-reader.ReadUInt8());
				}
			}
			else if ((points.ebll[m] & 16) != 0)
			{
				xDeltas[m] = 0;
			}
			else
			{
				xDeltas[m] = reader.ReadInt16();
			}
			if (m == 0)
			{
				// Deltas add up into absolute coordinates, e.g. deltas 10, -3, 5 give x values 10,
				// 7, 12.
				points.xValues[m] = xDeltas[m];
			}
			else
			{
				points.xValues[m] = xDeltas[m] + points.xValues[m - 1];
			}
		}
		short[] yDeltas = new short[points.segmentCount];
		points.eblo = new double[points.segmentCount];
		for (int n = 0; n < points.segmentCount; n++)
		{
			// Same coding as x, using bit 4 for a one-byte delta and bit 32 for the sign or
			// repeat.
			if ((points.ebll[n] & 4) != 0)
			{
				if ((points.ebll[n] & 32) != 0)
				{
					yDeltas[n] = reader.ReadUInt8();
				}
				else
				{
					yDeltas[n] = (short)(-reader.ReadUInt8());
				}
			}
			else if ((points.ebll[n] & 32) != 0)
			{
				yDeltas[n] = 0;
			}
			else
			{
				yDeltas[n] = reader.ReadInt16();
			}
			if (n == 0)
			{
				points.eblo[n] = yDeltas[n];
			}
			else
			{
				points.eblo[n] = yDeltas[n] + points.eblo[n - 1];
			}
		}
		// The raw record bytes from the header start to the end of the coordinates are kept in the
		// settings; GetGlyphData writes them back unchanged when the source matches.
		uint end = (uint)reader.GetPosition();
		reader.SetPosition(GetLength() + offset);
		byte[] data = reader.ReadBytes((int)(end - (GetLength() + offset)));
		glyph.SetSettings(new DrawingModel.DrawingSettings(GetReader(), new IntegerKey(glyphIndex), data));
	}

	/// <summary>
	/// Scales and shears the points of a simple glyph by the settings matrix, and when hinting is
	/// active adds four extra points around the run of the glyph program.
	/// </summary>
	private void ApplyTransform(DrawingModel A_0, TransformSettings A_1, ViewportState4 A_2, GlyphMetrics A_3)
	{
		CurvePoints SortAndFilterArray = (CurvePoints)A_0.GetSource();
		// With no hinting state the extra points and hinting run are skipped; with state, bit 0 of
		// Revision being set also skips them.
		bool flag = true;
		if (A_2 != null)
		{
			flag = (A_2.Revision & 1) != 0;
		}
		if (A_1.GetFlipped() && !flag)
		{
			SortAndFilterArray.segmentCount += 4;
			double[] array = new double[SortAndFilterArray.segmentCount];
			Array.Copy(SortAndFilterArray.xValues, array, SortAndFilterArray.xValues.Length);
			SortAndFilterArray.xValues = array;
			double[] array2 = new double[SortAndFilterArray.segmentCount];
			Array.Copy(SortAndFilterArray.eblo, array2, SortAndFilterArray.eblo.Length);
			SortAndFilterArray.eblo = array2;
			// Extra points: (xMin - lsb, 0) and that x plus advance at height 0, then (0, yMax +
			// ascender) and that y minus verticalExtent, e.g. xMin 50, lsb 50, advance 600 gives x
			// = 0 and 600.
			SortAndFilterArray.xValues[SortAndFilterArray.segmentCount - 4] = A_3.bounds.X - A_3.leftSideBearing;
			SortAndFilterArray.eblo[SortAndFilterArray.segmentCount - 4] = 0.0;
			SortAndFilterArray.xValues[SortAndFilterArray.segmentCount - 3] = SortAndFilterArray.xValues[SortAndFilterArray.segmentCount - 4] + A_3.advanceWidth;
			SortAndFilterArray.eblo[SortAndFilterArray.segmentCount - 3] = 0.0;
			SortAndFilterArray.xValues[SortAndFilterArray.segmentCount - 2] = 0.0;
			SortAndFilterArray.eblo[SortAndFilterArray.segmentCount - 2] = A_3.bounds.W + A_3.ascender;
			SortAndFilterArray.xValues[SortAndFilterArray.segmentCount - 1] = 0.0;
			// The boolean arrays are also widened so every per-point array covers the four extra
			// points.
			SortAndFilterArray.eblo[SortAndFilterArray.segmentCount - 1] = SortAndFilterArray.eblo[SortAndFilterArray.segmentCount - 2] - A_3.verticalExtent;
			bool[] array3 = new bool[SortAndFilterArray.segmentCount];
			Array.Copy(SortAndFilterArray.hasClose, array3, SortAndFilterArray.hasClose.Length);
			SortAndFilterArray.hasClose = array3;
			bool[] array4 = new bool[SortAndFilterArray.segmentCount];
			Array.Copy(SortAndFilterArray.eblp, array4, SortAndFilterArray.eblp.Length);
			SortAndFilterArray.eblp = array4;
		}
		double num = GetReader().GetContext().ToScaledSize((float)A_1.GetMatrix().GetA()).GetScale();
		double num2 = GetReader().GetContext().ToScaledSize((float)A_1.GetMatrix().GetD()).GetScale();
		double num3 = GetReader().GetContext().ToScaledSize((float)A_1.GetMatrix().GetC()).GetScale();
		for (int j = 0; j < SortAndFilterArray.segmentCount; j++)
		{
			// x' = x*A + (verticalExtent - y)*C and y' = y*D, so C adds a slant that depends on
			// the distance below verticalExtent.
			SortAndFilterArray.xValues[j] = SortAndFilterArray.xValues[j] * num + (A_3.verticalExtent - SortAndFilterArray.eblo[j]) * num3;
			SortAndFilterArray.eblo[j] *= num2;
		}
		// After hinting the count is cut back by four, so the extra points stay in the arrays but
		// no longer count as glyph points.
		if (A_1.GetFlipped() && !flag)
		{
			ApplyHinting(A_0, A_1, A_2);
			SortAndFilterArray.segmentCount -= 4;
		}
	}

	/// <summary>
	/// Runs the glyph's own hinting program against the given state; nothing runs when there is no
	/// state.
	/// </summary>
	private void ApplyHinting(DrawingModel A_0, TransformSettings A_1, ViewportState4 A_2)
	{
		if (A_2 == null)
		{
			return;
		}
		try
		{
			HintingInterpreter interpreter = new HintingInterpreter(A_0, GetReader(), A_1, A_2);
			interpreter.fanq.InitializeFromSource(A_0);
			interpreter.Execute();
		}
		catch (Exception ex)
		{
			// Outside Tolerant mode a hinting failure is rethrown; in Tolerant mode it is passed
			// to the engine and the unhinted points are kept.
			if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Tolerant)
			{
				throw;
			}
			ServiceLocator2.GetInstance().GetPrimaryEngine().__n47b93a2add0fcb9b8a71b212().__n849be7e6e15ed218da326b41(ex);
		}
	}

	/// <summary>
	/// Builds or reuses the hinting state for the current scaled size and stores it in
	/// hintingCache.
	/// </summary>
	private void PrepareHinting(TransformSettings A_0)
	{
		HintingInterpreter obj;
		ViewportState viewport = GetReader().GetContext().ToScaledSize(A_0.GetSize());
		// A cache hit needs the same level and scale; it only restores a clone of the cached
		// samples into the reader.
		if (hintingCache != null && hintingCache.GetTransform().GetLevel() == viewport.GetLevel() && hintingCache.GetTransform().GetScale() == viewport.GetScale())
		{
			GetReader().SetSamples((double[])hintingCache.GetScales().Clone());
			return;
		}
		obj = null;
		// The node is given room for four more points than emdc() returns, matching the four extra
		// points ApplyTransform adds.
		int num = GetReader().GetOptions().GetFontFace().emdc();
		num += 4;
		try
		{
			if (GetSource().GetReportSection() != null)
			{
				obj = new HintingInterpreter(GetSource().GetReportSection().ajse(), GetSource().GetReportSection().GetReader(), A_0);
				// The first program runs only when no cache exists yet; on a size change it is
				// built but not run again.
				if (hintingCache == null)
				{
					obj.Execute();
				}
				obj.fanq.PrimaryNode = new PairedItem(CurvePoints.Create(num));
				obj.fanq.PrimaryNode.GetSecondary().segmentCount = num;
				obj.fanq.PrimaryNode.GetPrimary().segmentCount = num;
				if (GetReader().GetOptions().GetFormControl() != null)
				{
					// Each value from cpzm is scaled to the viewport and snapped with
					// QuantizeToGrid before it goes into the reader's samples.
					int num2 = GetReader().GetOptions().GetFormControl().cpzl();
					GetReader().SetSamples(new double[num2]);
					for (int i = 0; i < num2; i++)
					{
						double num3 = GetReader().GetOptions().GetFormControl().cpzm(i);
						GetReader().GetSamples()[i] = HintingInterpreter.QuantizeToGrid(num3 * viewport.GetScale());
					}
				}
				// The second program runs on the state left by the first, and its state is then
				// reset before caching.
				if (GetSource().GetTableGrid() != null)
				{
					obj = new HintingInterpreter(new ByteSegment(GetSource().GetTableGrid().drbs()), GetReader(), A_0, obj.fanq);
					obj.Execute();
					obj.fanq.ResetState();
				}
				// Without a report section nothing is built, and hintingCache keeps its old value.
				hintingCache = new HintingCache(obj.fanq, (double[])GetReader().GetSamples().Clone(), new ViewportState(viewport));
			}
		}
		catch (Exception ex)
		{
			if (ClassRegistry.GetInstance().GetMode() == ClassRegistry.RegistryMode.Tolerant)
			{
				ServiceLocator2.GetInstance().GetPrimaryEngine().__n47b93a2add0fcb9b8a71b212().__n849be7e6e15ed218da326b41(ex);
			}
			else
			{
				throw;
			}
		}
	}

	/// <summary>
	/// False for glyphs whose settings are the ddun sentinel, since they have no key.
	/// </summary>
	internal bool IsGlyphCached(DrawingModel A_0)
	{
		if ((object)A_0.GetSettings() != (object)DrawingModel.DrawingSettings.ddun)
		{
			string text = BuildKey(A_0);
			return glyphIndexMap.ContainsKey(text);
		}
		return false;
	}

	/// <summary>
	/// Call only when IsGlyphCached is true; a missing key gives null from the Hashtable, and the
	/// cast to ushort then throws.
	/// </summary>
	internal ushort GetCachedGlyphIndex(DrawingModel A_0)
	{
		string key = BuildKey(A_0);
		return (ushort)glyphIndexMap[key];
	}

	/// <summary>
	/// Reads component entries, loading each component with ReadGlyphOutline and adding it with its
	/// matrix to composite, then runs any composite instructions.
	/// </summary>
	private void ReadCompositeGlyph(BinaryStreamReader3 reader, int glyphIndex, TransformSettings settings, ref int depth, CloneableItemSet composite)
	{
		// depth is only ever increased, so it counts every composite visited in the tree, not just
		// the nesting level.
		depth = depth + 1;
		ushort flags;
		do
		{
			flags = reader.ReadUInt16();
			ushort componentIndex = reader.ReadUInt16();
			AffineMatrix matrix = new AffineMatrix();
			int argument1;
			int argument2;
			// Bit 1 selects int16 arguments, otherwise signed bytes.
			if ((flags & 1) != 0)
			{
				argument1 = reader.ReadInt16();
				argument2 = reader.ReadInt16();
			}
			else
			{
				argument1 = reader.ReadSByte();
				argument2 = reader.ReadSByte();
			}
			// Bit 8 is one uniform scale, 0x40 separate x and y scales, 0x80 a full 2x2 matrix;
			// with none of them the matrix stays at its defaults.
			if ((flags & 8) != 0)
			{
				matrix.SetA(reader.ReadPackedDouble());
				matrix.SetD(matrix.GetA());
			}
			else if ((flags & 0x40) != 0)
			{
				matrix.SetA(reader.ReadPackedDouble());
				matrix.SetD(reader.ReadPackedDouble());
			}
			else if ((flags & 0x80) != 0)
			{
				matrix.SetA(reader.ReadPackedDouble());
				matrix.SetB(reader.ReadPackedDouble());
				matrix.SetC(reader.ReadPackedDouble());
				matrix.SetD(reader.ReadPackedDouble());
			}
			// The offset multipliers start as the largest magnitude in each matrix row and are
			// doubled where the checked magnitudes are exactly equal, e.g. A = C = 1 gives E = 2.
			matrix.SetE(Math.Max(Math.Abs(matrix.GetA()), Math.Abs(matrix.GetB())));
			matrix.SetF(Math.Max(Math.Abs(matrix.GetC()), Math.Abs(matrix.GetD())));
			if (Math.Abs(Math.Abs(matrix.GetA()) - Math.Abs(matrix.GetC())) <= 0.0)
			{
				matrix.SetE(2.0 * matrix.GetE());
			}
			if (Math.Abs(Math.Abs(matrix.GetC()) - Math.Abs(matrix.GetD())) <= 0.0)
			{
				matrix.SetF(2.0 * matrix.GetF());
			}
			// Bit 2 marks the arguments as offsets, so they multiply the factors computed above.
			if ((flags & 2) != 0)
			{
				matrix.SetE(matrix.GetE() * argument1);
				matrix.SetF(matrix.GetF() * argument2);
			}
			// The position is saved because a component read through the same reader moves it to
			// the component's own record.
			long position = reader.GetPosition();
			if (depth >= 50)
			{
				break;
			}
			// A component that names its own glyph is skipped, which stops direct self-recursion.
			if (glyphIndex != componentIndex)
			{
				DrawingModel component = null;
				// A FontFile reader gives each component its own source; other readers reuse this
				// reader at the component's offset.
				if (GetReader() is FontFile)
				{
					StreamSourceBase source = ((FontFile)GetReader()).CreateSourceAt(componentIndex);
					if (source != null)
					{
						using (BinaryStreamReader3 componentReader = new BinaryStreamReader3(source))
						{
							ReadGlyphOutline(componentReader, componentIndex, settings, out component, ref depth);
						}
					}
				}
				else
				{
					ReadGlyphOutline(reader, componentIndex, settings, out component, ref depth);
				}
				if (component != null)
				{
					// Offsets are also scaled by the factor for the settings size before the pair
					// is stored.
					double scale = GetReader().GetContext().ToScaledSize(settings.GetSize()).GetScale();
					matrix.SetE(matrix.GetE() * scale);
					matrix.SetF(matrix.GetF() * scale);
					composite.GetItems().bpzz(new ResourcePair2(component, matrix));
				}
			}
			reader.SetPosition(position);
		}
		while ((flags & 0x20) != 0);
		// Bit 0x100 on the last entry means an int16 length and that many instruction bytes
		// follow; they are read only when the context reports IsLocked.
		if ((flags & 0x100) != 0 && GetReader().GetContext().IsLocked())
		{
			byte[] array = new byte[(int)reader.ReadInt16()];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = reader.ReadUInt8();
			}
			((CurvePoints)composite.GetSource()).eblr = array;
			try
			{
				// The table-grid program runs first, its state is loaded from the composite, and
				// then the composite's own instructions run on that state.
				HintingInterpreter interpreter = new HintingInterpreter(GetSource().GetTableGrid().drbs(), GetSource().GetTableGrid().GetReader(), settings);
				interpreter.Execute();
				interpreter.fanq.InitializeFromSource(composite);
				interpreter = new HintingInterpreter((DrawingModel)composite, GetReader(), settings, interpreter.fanq);
				interpreter.Execute();
			}
			catch (Exception ex)
			{
				if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Tolerant)
				{
					throw;
				}
				ServiceLocator2.GetInstance().GetPrimaryEngine().__n47b93a2add0fcb9b8a71b212().__n849be7e6e15ed218da326b41(ex);
			}
		}
		// Null data marks a composite record; GetGlyphData rebuilds its bytes from the components.
		composite.SetSettings(new DrawingModel.DrawingSettings(GetReader(), new IntegerKey(glyphIndex), null));
	}

	/// <summary>
	/// Returns the encoded record bytes for a glyph, encoding and appending them at most once per
	/// key; isNew tells the caller whether a new index was created.
	/// </summary>
	internal void GetGlyphData(DrawingModel glyph, out byte[] data, out bool isNew)
	{
		string key = BuildKey(glyph);
		if (key == null || !glyphIndexMap.ContainsKey(key))
		{
			// Glyphs marked invalid become empty records, which still take an index.
			if (glyph.GetParent() == Container.Invalid)
			{
				data = new byte[0];
				glyphDataList.Add(data);
				isNew = true;
				if (key != null)
				{
					glyphIndexMap[key] = (ushort)(glyphDataList.Count - 1);
				}
				return;
			}
			ArrayList contours = new ArrayList();
			PointContour contour = null;
			int lastX = 0;
			int lastY = 0;
			CloneableItemSet composite = glyph as CloneableItemSet;
			// A simple glyph read from the same source object as this reader keeps the bytes saved
			// by ReadSimpleGlyph instead of being encoded again.
			if (composite == null && GetReader().GetParent() != null && (object)glyph.GetSettings() != (object)DrawingModel.DrawingSettings.ddun && (object)GetReader().GetParent() == (object)glyph.GetSettings().GetStyle())
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (BinaryStreamWriter writer = new BinaryStreamWriter(stream))
					{
						data = glyph.GetSettings().GetData();
						writer.WriteBytes(data);
					}
				}
			}
			else if (composite != null && composite.GetItems().Count > 0)
			{
				// Composite record: contour count -1, the four bounds, then one entry per
				// component.
				using (MemoryStream stream = new MemoryStream())
				{
					using (BinaryStreamWriter writer = new BinaryStreamWriter(stream))
					{
						writer.WriteInt16(-1);
						writer.WriteInt16((short)glyph.GetBounds().X);
						writer.WriteInt16((short)glyph.GetBounds().Y);
						writer.WriteInt16((short)glyph.GetBounds().Z);
						writer.WriteInt16((short)glyph.GetBounds().W);
						for (int u = 0; u < composite.GetItems().Count; u++)
						{
							ResourcePair2 item = composite.GetItems()[u];
							ushort flags = 0;
							// Every entry uses int16 arguments that are offsets, with a full 2x2
							// matrix; bit 32 is set on all entries except the last.
							flags |= 1;
							flags |= 128;
							flags |= 2;
							if (u < composite.GetItems().Count - 1)
							{
								flags |= 32;
							}
							writer.WriteUInt16(flags);
							string componentKey = BuildKey(composite.GetItems()[u].GetPrimary());
							// Each component must already have been given an index by an earlier
							// GetGlyphData call, or the cast of the missing entry throws.
							ushort componentIndex = (ushort)glyphIndexMap[componentKey];
							writer.WriteUInt16(componentIndex);
							int offsetX = (int)item.GetSecondary().GetE();
							int offsetY = (int)item.GetSecondary().GetF();
							writer.WriteInt16((short)offsetX);
							writer.WriteInt16((short)offsetY);
							// The four matrix entries are written in 2.14 fixed point, matching
							// the 0x80 layout that ReadCompositeGlyph reads.
							writer.WriteF2Dot14(item.GetSecondary().GetA());
							writer.WriteF2Dot14(item.GetSecondary().GetB());
							writer.WriteF2Dot14(item.GetSecondary().GetC());
							writer.WriteF2Dot14(item.GetSecondary().GetD());
						}
					}
					stream.Close();
					data = stream.ToArray();
				}
			}
			else
			{
				// Builds contours from the outline shapes: a Point2D5 ends the current contour and
				// any other shape starts a new one if needed.
				foreach (IGeometry shape in glyph.GetShapes().fbdv())
				{
					if (shape is Point2D5)
					{
						contour = null;
						continue;
					}
					if (contour == null)
					{
						contour = new PointContour();
						contours.Add(contour);
					}
					CoordinatePoint coordinate = shape as CoordinatePoint;
					Point2D2 point = shape as Point2D2;
					Triangle2D curve = shape as Triangle2D;
					if (coordinate != null)
					{
						AppendPoint(contour, (int)coordinate.GetX(), (int)coordinate.GetY(), 1, ref lastX, ref lastY);
					}
					else if (point != null)
					{
						AppendPoint(contour, (int)point.GetX(), (int)point.GetY(), 1, ref lastX, ref lastY);
					}
					else if (curve != null)
					{
						// A cubic curve becomes two off-curve points, (3*P1 + P0)/4 and (3*P2 +
						// P3)/4, then an on-curve end; e.g. start (0,0) and P1 (4,8) give (3,6).
						int startX = lastX;
						int startY = lastY;
						AppendPoint(contour, (int)((curve.GetX1() * 3d + startX) / 4d), (int)((curve.GetY1() * 3d + startY) / 4d), 0, ref lastX, ref lastY);
						AppendPoint(contour, (int)((curve.GetX2() * 3d + curve.GetX3()) / 4d), (int)((curve.GetY2() * 3d + curve.GetY3()) / 4d), 0, ref lastX, ref lastY);
						AppendPoint(contour, (int)curve.GetX3(), (int)curve.GetY3(), 1, ref lastX, ref lastY);
					}
				}
				using (MemoryStream stream = new MemoryStream())
				{
					using (BinaryStreamWriter writer = new BinaryStreamWriter(stream))
					{
						// With no contours nothing is written, so the record is empty.
						if (contours.Count > 0)
						{
							writer.WriteInt16((short)contours.Count);
							writer.WriteInt16((short)glyph.GetBounds().X);
							writer.WriteInt16((short)glyph.GetBounds().Y);
							writer.WriteInt16((short)glyph.GetBounds().Z);
							writer.WriteInt16((short)glyph.GetBounds().W);
							// Contour end points are running totals minus one, e.g. contours of 4
							// and 3 points give 3 and 6.
							int pointTotal = 0;
							foreach (PointContour item in contours)
							{
								pointTotal += item.GetCount();
								writer.WriteUInt16((ushort)(pointTotal - 1));
							}
							// Instruction length is always written as zero.
							writer.WriteUInt16(0);
							foreach (PointContour item in contours)
							{
								for (int i = 0; i < item.GetCount(); i++)
								{
									// Flags hold only the on-curve bit, so every delta that
									// follows is a full int16; lastX and lastY carry across
									// contours, so each delta is relative to the previous point
									// overall.
									writer.WriteUnsignedByte(item.GetPoint(i).flags);
								}
							}
							foreach (PointContour item in contours)
							{
								for (int i = 0; i < item.GetCount(); i++)
								{
									writer.WriteInt16((short)item.GetPoint(i).deltaX);
								}
							}
							foreach (PointContour item in contours)
							{
								for (int i = 0; i < item.GetCount(); i++)
								{
									writer.WriteInt16((short)item.GetPoint(i).deltaY);
								}
							}
						}
					}
					stream.Close();
					data = stream.ToArray();
				}
			}
			glyphDataList.Add(data);
			isNew = true;
			if (key != null)
			{
				glyphIndexMap[key] = (ushort)(glyphDataList.Count - 1);
			}
		}
		else
		{
			ushort index = (ushort)glyphIndexMap[key];
			data = (byte[])glyphDataList[(int)index];
			isNew = false;
		}
	}

	/// <summary>
	/// The key combines the hash code of the settings style with the integer layout value; the
	/// sentinel settings give null, so such glyphs are never cached.
	/// </summary>
	private static string BuildKey(DrawingModel A_0)
	{
		if ((object)A_0.GetSettings() != (object)DrawingModel.DrawingSettings.ddun)
		{
			int num = A_0.GetSettings().GetStyle().GetHashCode();
			int num2 = ((IntegerKey)A_0.GetSettings().GetLayout()).GetValue();
			return string.Format(ResourceStrings2.GetString(-923710116), num, num2);
		}
		return null;
	}

	/// <summary>
	/// Adds a point stored as a delta from the previous point, then updates the running position in
	/// A_4 and A_5.
	/// </summary>
	private static void AppendPoint(PointContour A_0, int A_1, int A_2, byte A_3, ref int A_4, ref int A_5)
	{
		PointDelta item = default(PointDelta);
		item.flags |= A_3;
		item.deltaX = A_1 - A_4;
		item.deltaY = A_2 - A_5;
		A_0.AddPoint(item);
		A_4 = A_1;
		A_5 = A_2;
	}

	/// <summary>
	/// Before IsDone the base class supplies the bytes; afterwards the table is rebuilt from the
	/// stored records.
	/// </summary>
	internal override void GetBytes(out byte[] A_0, out uint A_1, out uint A_2)
	{
		if (!IsDone())
		{
			base.GetBytes(out A_0, out A_1, out A_2);
			return;
		}
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, true))
			{
				// Records are joined in list order with no padding between them, so each glyph's
				// position follows from the record lengths before it.
				foreach (byte[] array in glyphDataList)
				{
					writer.WriteBytes(array);
				}
				PadAndFinish(writer, memoryStream, out A_0, out A_1, out A_2);
			}
		}
	}

	/// <summary>
	/// Holds the hinting state, a copy of the samples and the scaled size they were built for.
	/// </summary>
	private sealed class HintingCache
	{
		private readonly ViewportState4 fontInfo;

		private readonly double[] scales;

		private readonly ViewportState transform;

		public HintingCache(ViewportState4 fontInfo, double[] scales, ViewportState transform)
		{
			this.fontInfo = fontInfo;
			this.scales = scales;
			this.transform = transform;
		}

		public ViewportState4 GetFontInfo()
		{
			return fontInfo;
		}

		public double[] GetScales()
		{
			return scales;
		}

		public ViewportState GetTransform()
		{
			return transform;
		}
	}

	/// <summary>
	/// Contour built while encoding; its points live in its own list, not in the CollectionBase
	/// storage.
	/// </summary>
	[DefaultMember("Item")]
	private sealed class PointContour : CollectionBase
	{
		private List<PointDelta> points = new List<PointDelta>();

		public PointContour()
		{
		}

		public void AddPoint(PointDelta A_0)
		{
			points.Add(A_0);
		}

		public int GetCount()
		{
			return points.Count;
		}

		public PointDelta GetPoint(int A_0)
		{
			return points[A_0];
		}
	}

	private struct ContourCursor
	{
		private PointContour contour;

		public ContourCursor(PointContour A_0)
		{
			contour = A_0;
		}
	}

	/// <summary>
	/// One encoded point: bit 1 of flags marks an on-curve point, and the deltas are relative to
	/// the previous point.
	/// </summary>
	private struct PointDelta
	{
		public byte flags;

		public int deltaX;

		public int deltaY;
	}

	/// <summary>
	/// Header and metric values for one record, shared by the outline reading, extra-point and
	/// placement steps.
	/// </summary>
	private struct GlyphMetrics
	{
		/// <summary>
		/// Offset of the record inside the segment, added to GetLength() when seeking.
		/// </summary>
		public uint offset;

		/// <summary>
		/// Record length in bytes; zero means an empty glyph.
		/// </summary>
		public int dataLength;

		public short contourCount;

		public double leftSideBearing;

		public double ascender;

		public double advanceWidth;

		public double verticalExtent;

		public Vector42 bounds;
	}
}
