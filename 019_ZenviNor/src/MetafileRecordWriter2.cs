/*
 * Writes a metafile record stream and can add text overlay records to it. Save takes either the
 * cached record list or records re-read from the image's data stream. Each record is copied
 * through the serializer that HandlerRegistry12 returns for its type. Overlay records from
 * CreateOverlayRecords go before a closing end record, or before a trailing container whose last
 * flag is FlagsField2. RemapObjectHandles gives the overlay objects new handles above the highest
 * index already selected. WriteTrailer then adds an end record if one is needed and patches the
 * header with the final position, the record count and the handle count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
internal sealed class MetafileRecordWriter2 : AlignedRecordWriter<ImageWrapper2>
{
	/// <summary>
	/// The size is eight bytes, matching the two 32-bit fields that WriteBody emits.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override int ComputeSize()
	{
		return 8;
	}

	public void Save(CachedImage2 image)
	{
		// Cached images replay their in-memory record list. Other images are re-read from their
		// data stream.
		if (image.IsCached)
		{
			this.SaveCached(image);
			return;
		}
		SaveFromStream(image);
	}

	protected override void WriteBody(BinaryWriter binaryWriter, ImageWrapper2 record)
	{
		// Record prefix: the record type as an int, then the count that WriteHeader set to the
		// full record size.
		binaryWriter.Write((int)record.GetSource());
		binaryWriter.Write(record.GetCount());
	}

	protected override void WriteHeader(ImageWrapper2 record, int size)
	{
		// The count is the body size plus the eight-byte prefix. Example: a 12-byte body gives 20.
		record.SetCount(size + 8);
	}

	/// <summary>
	/// Returns null when ShapeCodecBase.TryRead finds no text. Otherwise it creates the records the
	/// code calls pen, brush and font at indices 0, 1 and 2, and selects each through an
	/// IndexHolder. RemapObjectHandles must rewrite those indices before the records are written.
	/// </summary>
	private static ImageWrapper2[] CreateOverlayRecords(CachedImage2 image)
	{
		ZenviNor.Rectangle bounds = image.GetDataSource().GetSettings().eueq();
		FloatPoint imageSize = new FloatPoint((float)bounds.Width, (float)bounds.Height);
		ZenviNor.Color background = image.GetBackgroundColor();
		string[] lines;
		int textWidth;
		int textHeight;
		TextFont2 font;
		FloatPoint fontSize;
		Offset2D[] offsets;
		ArgbColor3 textColor;
		ArgbColor3 backColor;
		if (!ShapeCodecBase.TryRead(imageSize, image, new ArgbColor3(background.ToArgb()), out lines, out textWidth, out textHeight, out font, out fontSize, out offsets, out textColor, out backColor))
		{
			return null;
		}
		List<ImageWrapper2> list = new List<ImageWrapper2>();
		list.Add(new SharedReference());
		PixelModeRecord mapMode = new PixelModeRecord();
		mapMode.SetMode(MapMode2.MM_ANISOTROPIC);
		list.Add(mapMode);
		SizeHolder windowExtent = new SizeHolder();
		windowExtent.SetSize(new ZenviNor.Size(1, 1));
		list.Add(windowExtent);
		SizeHolder2 viewportExtent = new SizeHolder2();
		viewportExtent.SetSize(new ZenviNor.Size(1, 1));
		list.Add(viewportExtent);
		PointList transform = new PointList();
		transform.dttn(new AffineMatrix7());
		list.Add(transform);
		ResourceHolder6 resource = new ResourceHolder6();
		resource.SetSource(null);
		resource.SetOwner((ClipHandle)5);
		list.Add(resource);
		IndexHolder stockSelection = new IndexHolder();
		// RemapObjectHandles leaves a negative index as it is, unlike the selections of 0, 1 and 2
		// below.
		stockSelection.SetIndex(-2147483641);
		list.Add(stockSelection);
		IntHolder backgroundRecord = new IntHolder();
		backgroundRecord.SetCount(backColor.ToArgb());
		list.Add(backgroundRecord);
		CallbackSlot backgroundMode = new CallbackSlot();
		backgroundMode.SetCallback((ComponentFlags)1);
		list.Add(backgroundMode);
		LayerEntry3 pen = new LayerEntry3();
		// Index 0 is a placeholder. Remapping replaces it with the first free handle, and the
		// selection that follows then points to that handle.
		pen.SetIndex(0);
		PointMarker penStyle = new PointMarker();
		penStyle.__n9cd164cfa747cb7cd7dfec4c(textColor.ToArgb());
		penStyle.SetIndex((ElementNode2)0);
		penStyle.SetLocation(new ZenviNor.Point(0, 0));
		pen.SetLayer(penStyle);
		list.Add(pen);
		IndexHolder penSelection = new IndexHolder();
		penSelection.SetIndex(0);
		list.Add(penSelection);
		ValueHolder17 brush = new ValueHolder17();
		brush.SetIndex(1);
		RenderContext3 brushStyle = new RenderContext3();
		brushStyle.SetDepth(backColor.ToArgb());
		brushStyle.SetState((ColorValue3)0);
		brush.SetValue(brushStyle);
		list.Add(brush);
		IndexHolder brushSelection = new IndexHolder();
		brushSelection.SetIndex(1);
		list.Add(brushSelection);
		ImageDescriptor fontDescriptor = new ImageDescriptor();
		fontDescriptor.SetSignature(font.GetFontName());
		fontDescriptor.SetResolution((int)fontSize.GetY());
		IndexHandleState fontRecord = new IndexHandleState();
		fontRecord.SetIndex(2);
		fontRecord.SetHandle(fontDescriptor);
		list.Add(fontRecord);
		IndexHolder fontSelection = new IndexHolder();
		fontSelection.SetIndex(2);
		list.Add(fontSelection);
		IntValueHolder2 textColorRecord = new IntValueHolder2();
		textColorRecord.SetValue(textColor.ToArgb());
		list.Add(textColorRecord);
		SourceHolder2 textAlign = new SourceHolder2();
		textAlign.SetSource((ColorValue2)13);
		list.Add(textAlign);
		TextFont2 textFont = FontExtensions.ToFont(fontDescriptor);
		BoundsHolder2 clip = new BoundsHolder2();
		// The clip adds the font descent to the text size and rounds to nearest by adding 0.5
		// before truncating. Example: width 100 with descent 3.4 gives 103.
		clip.SetBounds(new ZenviNor.Rectangle(bounds.X, bounds.Y, (int)(textWidth + textFont.GetDescent() + 0.5f), (int)(textHeight + textFont.GetDescent() + 0.5f)));
		list.Add(clip);
		SelectionHolder selection = new SelectionHolder();
		selection.SetSelectedIndex(24);
		list.Add(selection);
		// Each line gets one text record, placed at its offset from the bounds origin and sized by
		// the font's measurement. offsets needs at least as many entries as lines.
		for (int i = 0; i < lines.Length; i++)
		{
			FloatPoint lineSize = textFont.MeasureSize(lines[i]);
			ZenviNor.Rectangle rectangle = new ZenviNor.Rectangle((int)(bounds.X + offsets[i].GetX()), (int)(bounds.Y + offsets[i].GetY()), (int)lineSize.GetX(), (int)lineSize.GetY());
			FrameSettings textOut = new FrameSettings();
			textOut.SetBounds(rectangle);
			ShapeState3 text = new ShapeState3();
			text.SetName(lines[i]);
			text.SetIndex(lines[i].Length);
			text.SetLocation(new ZenviNor.Point((int)(bounds.X + offsets[i].GetX()), (int)(bounds.Y + offsets[i].GetY())));
			textOut.SetMaterial(text);
			textOut.SetPivot((Pen2)2);
			textOut.SetScaleX(1f);
			textOut.SetScaleY(1f);
			list.Add(textOut);
		}
		list.Add(new SelectionOptions());
		return list.ToArray();
	}

	/// <summary>
	/// Each pen, brush or font record with a non-negative index takes the next handle from
	/// maxHandle. Later IndexHolder selections are then rewritten through the map. A selection must
	/// come after the record that created its index, or the dictionary lookup throws. Example:
	/// maxHandle 5 with indices 0, 1 and 2 gives handles 5, 6 and 7 and leaves maxHandle at 8.
	/// </summary>
	private static void RemapObjectHandles(ImageWrapper2[] records, ref int maxHandle)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		foreach (ImageWrapper2 record in records)
		{
			// Other FontTableBase records are skipped and get no handle.
			if (record is FontTableBase)
			{
				switch (record.GetSource())
				{
				case (HandlerKey)38:
				{
					LayerEntry3 pen = record as LayerEntry3;
					int key = pen.GetIndex();
					if (key < 0)
					{
						continue;
					}
					// If an index is created again, its map entry is overwritten, so later
					// selections point to the newer handle.
					dictionary[key] = maxHandle;
					pen.SetIndex(maxHandle);
					maxHandle++;
					continue;
				}
				case (HandlerKey)39:
				{
					ValueHolder17 brush = record as ValueHolder17;
					int key = brush.GetIndex();
					if (key < 0)
					{
						continue;
					}
					dictionary[key] = maxHandle;
					brush.SetIndex(maxHandle);
					maxHandle++;
					continue;
				}
				case (HandlerKey)82:
				{
					IndexHandleState font = record as IndexHandleState;
					int key = font.GetIndex();
					if (key < 0)
					{
						continue;
					}
					dictionary[key] = maxHandle;
					font.SetIndex(maxHandle);
					maxHandle++;
					continue;
				}
				}
				continue;
			}
			if (record is IndexHolder)
			{
				IndexHolder selection = record as IndexHolder;
				int key = selection.GetIndex();
				if (key >= 0)
				{
					selection.SetIndex(dictionary[key]);
				}
			}
		}
	}

	/// <summary>
	/// Resets the context's codec kind and raises a zero eufc() value to 1. WriteTrailer adds the
	/// new overlay handles to this value.
	/// </summary>
	private void PrepareHeader(TaggedBlock block)
	{
		context.cnls = default(CodecKind);
		if (block.GetSettings().eufc() == 0)
		{
			block.GetSettings().eufd(1);
		}
	}

	/// <summary>
	/// Writes the end record unless skipped, counting it. It then patches offset 48 of the header
	/// with the current position, the record count and eufc() plus handleCount, and restores the
	/// position. Example: recordCount 10 without skipping writes 11.
	/// </summary>
	private void WriteTrailer(CachedImage2 image, bool skipEndRecord, int recordCount, int handleCount)
	{
		if (!skipEndRecord)
		{
			BinaryRecord5 endRecord = new BinaryRecord5();
			endRecord.SetCount(20);
			// WriteBody emits the type and the size 20, then BinaryRecordSerializer writes the
			// record.
			WriteBody(writer, endRecord);
			new BinaryRecordSerializer().Write(endRecord, writer, null);
			recordCount++;
		}
		// The position after the last record goes into the header as an unsigned 32-bit value.
		long position = container.Position;
		container.Seek(48L, ZenviNor.SeekOrigin.Begin);
		writer.Write((uint)position);
		writer.Write((uint)recordCount);
		writer.Write(image.GetDataSource().GetSettings().eufc() + handleCount);
		container.Position = position;
	}

	/// <summary>
	/// Replays the cached record list and places the overlay before a final end record and before a
	/// trailing flagged container.
	/// </summary>
	private void SaveCached(CachedImage2 image)
	{
		int written = 0;
		PrepareHeader(image.GetDataSource());
		ImageWrapper2[] overlay = CreateOverlayRecords(image);
		// The list must not be empty, because the lookups of the last element index count - 1.
		int count = image.GetSettings().Count;
		// With an overlay, a final end record is left out of the loop so the overlay comes first,
		// and WriteTrailer writes a new one. Without an overlay, the list's own end record is
		// copied and the trailer skips its own.
		bool endsWithEof = image.GetSettings()[count - 1] is BinaryRecord5;
		if (overlay != null && endsWithEof)
		{
			count--;
		}
		ContainerObject trailing = null;
		// If an end record was dropped, this looks at the record before it.
		object last = image.GetSettings()[count - 1];
		if (overlay != null && last is ContainerObject)
		{
			ContainerObject containerObject = (ContainerObject)last;
			CadEntityFlags[] flags = containerObject.djwh();
			if (flags.Length != 0 && flags[flags.Length - 1] is FlagsField2)
			{
				count--;
				trailing = containerObject;
			}
		}
		for (int i = 0; i < count; i++)
		{
			ImageWrapper2 record = (ImageWrapper2)image.GetSettings()[i];
			RecordSerializer4 serializer = HandlerRegistry12.GetHandler(record.GetSource());
			if (WriteRecord(serializer, record))
			{
				written++;
			}
		}
		int handleCount = 0;
		if (overlay != null)
		{
			int maxIndex = 0;
			// Overlay handles start above the largest positive index that any IndexHolder in the
			// full list selects. Example: a maximum of 4 gives first handle 5, and three created
			// objects give handleCount 3.
			foreach (object item in image.GetSettings())
			{
				if (item is IndexHolder)
				{
					int index = (item as IndexHolder).GetIndex();
					if (index > 0)
					{
						maxIndex = Math.Max(maxIndex, index);
					}
				}
			}
			int firstHandle = maxIndex + 1;
			int nextHandle = firstHandle;
			RemapObjectHandles(overlay, ref nextHandle);
			handleCount = nextHandle - firstHandle;
			for (int i = 0; i < overlay.Length; i++)
			{
				ImageWrapper2 record = overlay[i];
				RecordSerializer4 serializer = HandlerRegistry12.GetHandler(record.GetSource());
				if (WriteRecord(serializer, record))
				{
					written++;
				}
			}
			// Clearing endsWithEof makes WriteTrailer write the end record that was held back.
			count += overlay.Length;
			endsWithEof = false;
		}
		if (trailing != null)
		{
			RecordSerializer4 serializer = HandlerRegistry12.GetHandler(trailing.GetSource());
			if (WriteRecord(serializer, trailing))
			{
				written++;
			}
		}
		// The end record is skipped when nothing was written or when the copied records already
		// ended with one. written becomes the header's record count.
		WriteTrailer(image, (count == 0 || written == 0) | endsWithEof, written, handleCount);
	}

	/// <summary>
	/// Holds the container's SyncRoot for the whole pass, because the pass seeks that shared
	/// container and reads through it.
	/// </summary>
	private void SaveFromStream(CachedImage2 image)
	{
		object syncRoot = image.DataStreamContainer.SyncRoot;
		lock (syncRoot)
		{
			PrepareHeader(image.GetDataSource());
			// Seeks to the offset given by the data source's count, then writes the header record
			// through its own handler.
			image.DataStreamContainer.Seek(image.GetDataSource().GetCount(), ZenviNor.SeekOrigin.Begin);
			RecordSerializer4 headerSerializer = HandlerRegistry12.GetHandler(image.GetDataSource().GetSource());
			WriteRecord(headerSerializer, image.GetDataSource());
			ImageWrapper2[] overlay = CreateOverlayRecords(image);
			bool endsWithEof = false;
			RecordStreamReader4 reader = new RecordStreamReader4(image.DataStreamContainer, false);
			reader.BeginRecords(image.GetDataSource());
			ImageWrapper2 record = null;
			// Starts at 1 to count the header record just written, whatever WriteRecord returned
			// for it.
			int written = 1;
			int maxIndex = 0;
			ContainerObject trailing = null;
			while (!reader.IsAtEnd())
			{
				if ((record = reader.ReadNextRecord()) == null)
				{
					continue;
				}
				// Without an overlay, the end record is copied and flagged so the trailer adds
				// none. With an overlay, reading stops so the overlay goes first.
				if (record is BinaryRecord5)
				{
					if (overlay != null)
					{
						break;
					}
					endsWithEof = true;
				}
				// The flagged container is held back and written after the overlay. Reading stops
				// there, so records after it are not copied.
				if (overlay != null && record is ContainerObject)
				{
					ContainerObject containerObject = (ContainerObject)record;
					CadEntityFlags[] flags = containerObject.djwh();
					if (flags.Length != 0 && flags[flags.Length - 1] is FlagsField2)
					{
						trailing = containerObject;
						break;
					}
				}
				RecordSerializer4 serializer = HandlerRegistry12.GetHandler(record.GetSource());
				if (WriteRecord(serializer, record))
				{
					written++;
					// Unlike SaveCached, only IndexHolder records that were actually written count
					// toward the highest index.
					if (record is IndexHolder)
					{
						int index = (record as IndexHolder).GetIndex();
						if (index > 0)
						{
							maxIndex = Math.Max(maxIndex, index);
						}
					}
				}
			}
			reader.ResetRecords();
			int total = written;
			int handleCount = 0;
			if (overlay != null)
			{
				int firstHandle = maxIndex + 1;
				int nextHandle = firstHandle;
				RemapObjectHandles(overlay, ref nextHandle);
				handleCount = nextHandle - firstHandle;
				for (int i = 0; i < overlay.Length; i++)
				{
					ImageWrapper2 overlayRecord = overlay[i];
					RecordSerializer4 serializer = HandlerRegistry12.GetHandler(overlayRecord.GetSource());
					if (WriteRecord(serializer, overlayRecord))
					{
						written++;
					}
				}
				// total grows by the full overlay length, while written grows only by the records
				// WriteRecord reports as written.
				total += overlay.Length;
				endsWithEof = false;
			}
			if (trailing != null)
			{
				RecordSerializer4 serializer = HandlerRegistry12.GetHandler(trailing.GetSource());
				if (WriteRecord(serializer, trailing))
				{
					written++;
				}
			}
			WriteTrailer(image, (total == 0 || written == 0) | endsWithEof, written, handleCount);
		}
	}
}
