/// <summary>
/// Groups separate internal helpers for document processing: list and builder wrappers, a
/// top-padding setter for tables and cells, header/footer layout, a block-buffered byte transform,
/// a small queue, a builder that checks and writes per-column value tables, and a collection of
/// coded property records. The classes work independently and share no state. LayoutRow fits its
/// lines, measures itself and repositions itself, repeating until no overlap or move asks for
/// another pass. BufferedTransform gathers input into a block-sized buffer, passes whole blocks to
/// its codec and flushes the partial block at the end. RecordCollection reads and writes in two
/// passes: every fixed header first, then the payloads of flagged records.
/// </summary>
internal sealed class RecordList2 : System.Collections.Generic.IEnumerable<DataEntry>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<DataEntry> items = new System.Collections.Generic.List<DataEntry>();

	public RecordList2()
	{
	}

	/// <summary>
	/// Appends in call order; the indexer and enumeration return entries in that same order.
	/// </summary>
	internal void Add(DataEntry entry)
	{
		items.Add(entry);
	}

	public System.Collections.Generic.IEnumerator<DataEntry> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>
	/// Count of entries added so far; zero for a new list.
	/// </summary>
	internal int GetSize()
	{
		return items.Count;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal DataEntry this[int index] => items[index];
}

/// <summary>
/// Sets the top padding of a table or a cell from a merged raw value.
/// </summary>
internal sealed class TopPaddingApplier : ValueParserBase
{
	internal TopPaddingApplier() : base(StringTable.GetString(1247612277))
	{
	}

	internal override void ApplyPadding(MergeResult result, ZenbeMex.Tables.Table tableProps)
	{
		// The raw value is parsed as a double, and padding is assigned only when the parse
		// succeeds, so an unparsable value leaves the existing padding unchanged.
		if (ValueParserBase.TryGetValue(result.GetRawValue(), out double val))
			tableProps.TopPadding = val;
	}

	internal override void ApplyCellPadding(MergeResult result, ZenbeMex.Tables.CellFormat cellProps)
	{
		if (ValueParserBase.TryGetValue(result.GetRawValue(), out double val))
			cellProps.TopPadding = val;
	}
}

/// <summary>
/// Accumulates item-list entries, each either a bare key or a key paired with an options value.
/// </summary>
internal sealed class ElementBuilder2
{
	private readonly ItemList elements = new ItemList();

	public ElementBuilder2()
	{
	}

	public void AddElement(ItemKey2 key)
	{
		elements.Add(ItemList2.CreateFromItem(key));
	}

	/// <summary>
	/// Wraps the width in an IntegerValue so that it is stored like any other options value.
	/// </summary>
	public void AddElementWithWidth(ItemKey2 key, int width)
	{
		AddElementWithOptions(key, new IntegerValue(width));
	}

	public void AddElementWithOptions(ItemKey2 key, DocumentHandleBase options)
	{
		elements.Add(ItemList2.CreateFromPair(key, options));
	}

	/// <summary>
	/// Returns the live list held by the builder, so later AddElement calls also show up in a list
	/// that was returned earlier.
	/// </summary>
	public ItemList GetElements()
	{
		return elements;
	}
}

/// <summary>
/// Lays out one header or footer story and places it vertically on the page, relative to the
/// matching header or footer in the same layout context.
/// </summary>
internal sealed class LayoutRow : LayoutItem4
{
	/// <summary>
	/// Follow-on row created on demand by EnsureNext; LayoutLines makes it visible together with
	/// this row.
	/// </summary>
	private LayoutRow next;
	/// <summary>
	/// Largest height the line fitter may use; ResetLayout sets it to 1073741823, and IsShrunk
	/// treats any smaller value as a shrunk row.
	/// </summary>
	private int fitLimit;
	/// <summary>
	/// Offset storage shared by SetOffset and SetPendingOffset; int.MinValue means unset.
	/// </summary>
	private int offset;

	internal LayoutRow()
	{
		// Marks Y, height and offset as unset with int.MinValue and removes any fit limit, so the
		// first layout pass starts from a clean state.
		ResetLayout();
	}

	internal override DocumentPartKinds GetSectionKind()
	{
		return DocumentPartKinds.HeaderFooter;
	}

	internal override CompositeNode5 GetParentStory()
	{
		// When the base class finds no parent story, the story's section link is used instead.
		CompositeNode5 story = base.GetParentStory();
		if (story == null)
			story = GetStory().GetSectionLink();

		return story;
	}

	internal override bool RegisterNode(NodeKind5 node)
	{
		// A node handled by the base class returns true; otherwise the layout updater processes it
		// and the method reports false.
		if (base.RegisterNode(node))
			return true;

		LayoutUpdater2.Update(node, this);
		return false;
	}

	/// <summary>
	/// Repeats fitting and placement until a pass requests no further work. Each pass discards the
	/// previous lines, fits new ones and sets the height from the last child's bottom. A header
	/// then records its offset once and checks for overlap and a changed top. A footer computes a
	/// target Y from the page setup and, on later passes, may snap back to it. A pass repeats when
	/// an overlap shrinks a row or a move hides content.
	/// </summary>
	internal void LayoutLines()
	{
		PrepareLayout();

		bool isFlagged = GetLayoutContext().GetDocumentNode().IsEnabled();
		int contentBottom = GetLayoutContext().GetContentBottom();
		PageSetup3 pageSetup = GetSection().GetPageSetup();
		LineFitter fitter = new LineFitter();

		// i counts passes. lastAdjustPass is the last pass on which a footer may snap back to
		// lineStart. moveFromPass is the first pass from which overlap is checked even when Y
		// still differs from the target.
		int i = 0;
		int lastAdjustPass = 2;
		int moveFromPass = 0;
		bool redo;
		do
		{
			InvalidateContent();

			// Top is read before fitting so TryMoveTop and TryMove can tell whether the header or
			// footer top moved during this pass.
			int top = IsRowBased() ? GetLayoutContext().GetHeaderTop() : GetLayoutContext().GetFooterTop();
			FitLines(fitter);

			i++;
			redo = false;

			int oldHeight = Height();
			SetHeight(GetContentHeight());

			if (IsRowBased())
			{
				// The offset is set only once, on the first pass where it is unset, from the row's
				// bottom at that time.
				if (!HasOffset())
					SetOffset(Y() + Height());

				// Overlap is resolved here only when there is no footer; otherwise the footer's
				// own pass resolves it.
				if (GetLayoutContext().GetFooter() == null)
					redo = ResolveOverlap();

				redo = redo || TryMoveTop(top);
			}
			else
			{
				// Target Y for a footer, clamped at zero. Example: header distance 720, gutter 0
				// and height 300 give lineStart 420; with height 800 it clamps to 0.
				int lineStart = System.Math.Max(0, pageSetup.GetHeaderDistance() - pageSetup.GetGutter() - Height());
				int newY;

				if (i == 1)
				{
					newY = lineStart;

					// Footers that own anchored floaters in an enabled document get a special
					// start. If the footer already sits at the header top, snapping and overlap
					// checks are limited to pass 1. If lineStart is above the header top, the
					// footer starts at the header top and overlap checks wait until pass 3.
					if (isFlagged && HasOwnFloaters())
					{
						if (Y() == GetLayoutContext().GetHeaderTop())
						{
							lastAdjustPass = 1;
							moveFromPass = 1;
						}
						else if (lineStart < GetLayoutContext().GetHeaderTop())
						{
							newY = GetLayoutContext().GetHeaderTop();
							moveFromPass = 3;
						}
						else
						{
							moveFromPass = 2;
						}
					}
					else
					{
						moveFromPass = 1;
					}

					// The first-pass target is saved in the shared offset field, where
					// ResolveOverlap's caller can read it back through GetPendingOffset.
					SetPendingOffset(newY);
				}
				else
				{
					newY = Y();
					if (isFlagged && i <= lastAdjustPass)
					{
						// A shrunk footer snaps back only if its height changed on this pass; an
						// unshrunk one snaps back only while it sits above the content bottom.
						if (IsShrunk() ? oldHeight != Height() : Y() < contentBottom)
							newY = lineStart;
					}
				}

				if (Y() == newY || i >= moveFromPass)
				{
					redo = ResolveOverlap();
					// After a successful overlap fix the footer returns to the pending offset, and
					// snapping is allowed for one more pass.
					if (redo)
					{
						newY = GetPendingOffset();
						lastAdjustPass = i + 1;
					}
				}

				redo = redo || TryMove(newY, top);
				SetY(newY);
			}
		} while (redo);

		// Runs once the loop settles, before this row and any follow-on row are made visible.
		HeaderFooterLinker.RemoveStaleHeaders(this);
		SetVisible(true);
		if (GetNext() != null)
			GetNext().SetVisible(true);
	}

	internal void ResetLayout()
	{
		SetY(int.MinValue);
		SetHeight(int.MinValue);
		SetOffsetValue(int.MinValue);
		SetFitLimit(1073741823);
	}

	/// <summary>
	/// Reads the left margin for a header and the right margin for a footer; a negative value
	/// counts as above the limit, which InitFitLimit uses to pick its factor.
	/// </summary>
	internal bool IsAboveLimit()
	{
		PageSetup3 pageSetup = GetLayoutContext().GetSectionLayout().GetPageSetup();
		return (IsRowBased() ? pageSetup.GetLeftMargin() : pageSetup.GetRightMargin()) < 0;
	}

	internal bool HasUnfinishedNext()
	{
		return GetNext() != null && !GetNext().HasNoChildren();
	}

	/// <summary>
	/// True when the cell's parent row is not the layout context's current header (for header
	/// stories) or footer (for footer stories). A cell outside any LayoutRow gives false.
	/// </summary>
	internal static bool IsNotFirstInChain(LayoutCell cell)
	{
		LayoutRow row = cell.Parent() as LayoutRow;
		if (row == null)
			return false;

		return !((row.IsRowBased() ? row.GetLayoutContext().GetHeader() : row.GetLayoutContext().GetFooter()) == row);
	}

	/// <summary>
	/// Returns false without asking the linker when the header top already equals size or there is
	/// no header; when linking succeeds, this row is hidden.
	/// </summary>
	internal bool TryRelayout(int size)
	{
		if (GetLayoutContext().GetHeaderTop() == size)
			return false;

		if (GetLayoutContext().GetHeader() == null)
			return false;

		bool result = HeaderFooterLinker.CanLinkHeaders(GetLayoutContext().GetHeader(), this);

		if (result)
			SetVisible(false);

		return result;
	}

	internal override void ResetState()
	{
	}

	internal bool IsRowBased()
	{
		return GetStory().IsHeaderStory();
	}

	/// <summary>
	/// Casts the parent story, so a parent story that is not a BoxInfo throws InvalidCastException.
	/// </summary>
	internal BoxInfo GetLayoutContext()
	{
		return (BoxInfo)GetParentStory();
	}

	internal bool HasOffset()
	{
		return !(GetOffsetValue() == int.MinValue);
	}

	internal int GetOffset()
	{
		return GetOffsetValue();
	}

	private void SetOffset(int size)
	{
		SetOffsetValue(size);
	}

	internal int GetPendingOffset()
	{
		return GetOffsetValue();
	}

	private void SetPendingOffset(int size)
	{
		SetOffsetValue(size);
	}

	/// <summary>
	/// Creates the follow-on row at most once, by cloning and inserting this row.
	/// </summary>
	internal void EnsureNext()
	{
		if (GetNext() == null)
			SetNext((LayoutRow)CloneAndInsert());
	}

	internal LayoutRow GetNext()
	{
		return next;
	}

	private void SetNext(LayoutRow value)
	{
		next = value;
	}

	internal int GetFitLimit()
	{
		return fitLimit;
	}

	private void SetFitLimit(int value)
	{
		fitLimit = value;
	}

	/// <summary>
	/// Calls the fitter until it reports no change, so all lines that fit within the current fit
	/// limit get placed.
	/// </summary>
	private void FitLines(LineFitter fitter)
	{
		bool anyChanged;

		do
		{
			anyChanged = fitter.FitNext(this, GetFitLimit(), true, false);
		}
		while (anyChanged);
	}

	private void PrepareLayout()
	{
		// The horizontal extent is read as a Point of start and end; for example, (100, 700) gives
		// width 600, and a reversed range gives 0.
		SetX(GetLayoutContext().Gap);

		System.Drawing.Point range = GetSection().GetExtent(ExtentKind.Horizontal, false);
		SetWidth(System.Math.Max(0, range.Y - range.X));

		PageSetup3 pageSetup = GetSection().GetPageSetup();

		// A header's Y comes from the page setup's lines-per-page value, clamped at zero. A footer
		// keeps an existing Y and only initialises an unset one to the content bottom, raised to
		// at least the header top.
		if (IsRowBased())
			SetY(System.Math.Max(0, pageSetup.GetLinesPerPage()));
		else if (Y() == int.MinValue)
		{
			SetY(GetLayoutContext().GetContentBottom());
			SetY(System.Math.Max(Y(), GetLayoutContext().GetHeaderTop()));
		}

		InitFitLimit();
	}

	private bool HasOwnFloaters()
	{
		// True when any anchored item in the layout context has this row's layout source as its
		// anchor's source.
		foreach (EditContext element in GetLayoutContext().GetAnchoredItems())
			if (element.GetAnchor().GetLayoutSource() == GetLayoutSource())
				return true;

		return false;
	}

	private void InvalidateContent()
	{
		ClearLines();

		GetLayoutDocument().Invalidate(this);

		// Only anchored items of node type 25604 whose frame belongs to this row are marked
		// unmeasured, so they are measured again against the new lines.
		foreach (EditContext item in GetLayoutContext().GetAnchoredItems())
			if (item.GetNodeType() == 25604 && item.GetFrame().GetOwner() == this)
				item.SetMeasured(false);
	}

	private bool ResolveOverlap()
	{
		bool redo = false;

		// Shrinks the header first, then the footer. When there is a footer, a redo is requested
		// only if the footer actually became shrunk; otherwise any overlap requests one.
		if (IsOverlapping())
		{
			LayoutRow header = GetLayoutContext().GetHeader();
			if (header != null)
				header.ShrinkToLimit();

			redo = true;

			LayoutRow footer = GetLayoutContext().GetFooter();
			if (footer != null)
			{
				footer.ShrinkToLimit();
				redo = footer.IsShrunk();
			}
		}

		return redo;
	}

	private bool IsOverlapping()
	{
		// Overlap checks run only for an enabled document node, and are skipped once either row is
		// already shrunk, so each row shrinks at most once.
		if (!GetLayoutContext().GetDocumentNode().IsEnabled())
			return false;

		LayoutRow header = GetLayoutContext().GetHeader();
		LayoutRow footer = GetLayoutContext().GetFooter();

		int headerHeight = header != null ? header.Height() : 0;
		int footerHeight = footer != null ? footer.Height() : 0;

		if ((header != null && header.IsShrunk()) || (footer != null && footer.IsShrunk()))
			return false;

		SectionLayout section = GetLayoutContext().GetSectionLayout();

		int headerLimit = section.GetHeaderLimit();
		int footerLimit = section.GetFooterLimit();

		// Example: header 400 and footer 500 against limits 300 and 500 gives 900 > 800, which
		// counts as an overlap.
		return headerHeight + footerHeight > headerLimit + footerLimit;
	}

	private void ShrinkToLimit()
	{
		// A header is limited by the section's header limit and a footer by its footer limit; a
		// row already within its limit is left unchanged.
		int maxHeight = IsRowBased() ? GetLayoutContext().GetSectionLayout().GetHeaderLimit() : GetLayoutContext().GetSectionLayout().GetFooterLimit();

		if (Height() <= maxHeight)
			return;

		SetFitLimit(maxHeight);

		// Positioned floaters anchored here are removed before hiding the content, so the next
		// pass lays out without them.
		RemoveFloaters();
		InvalidateAll();
	}

	private void InvalidateAll()
	{
		SetVisible(false);

		for (LayoutEntity current = FirstChild(); current != null; current = current.NextEntity())
			current.SetVisible(false);
	}

	/// <summary>
	/// Sets a limit only for a disabled document node that has no limit yet: the layout context
	/// height times 1.0 when IsAboveLimit is true, otherwise 0.5. For example, height 1000 gives
	/// 500.
	/// </summary>
	private void InitFitLimit()
	{
		if (GetDocumentNode().IsEnabled())
			return;

		if (GetFitLimit() < 1073741823)
			return;

		double factor = IsAboveLimit() ? 1.0 : 0.5;
		SetFitLimit((int)(GetLayoutContext().Height() * factor));
	}

	private void RemoveFloaters()
	{
		// Each matching floater is removed from the floater cache and detached, and the cache is
		// refreshed once after the loop.
		foreach (EditContext item in GetLayoutContext().GetAnchoredItems())
			if (item.GetAnchor().GetLayoutSource() == GetLayoutSource() && item.IsPositioned())
			{
				GetLayoutContext().GetFloaterCache().Remove(item, true);
				item.Detach();
			}

		GetLayoutContext().GetFloaterCache().Refresh();
	}

	private bool IsShrunk()
	{
		return GetFitLimit() < 1073741823;
	}

	/// <summary>
	/// Reports nothing when the header top is unchanged; otherwise it asks whether this row can
	/// link with itself.
	/// </summary>
	private bool TryMoveTop(int top)
	{
		if (GetLayoutContext().GetHeaderTop() == top)
			return false;

		return HeaderFooterLinker.CanLinkHeaders(this, this);
	}

	private bool TryMove(int position, int top)
	{
		bool anyChanged = false;

		// In an enabled document, the move is tested against the row's current Y. Otherwise Y is
		// set to the target first and the core check runs against the old Y, and in that branch
		// the method returns false.
		if (GetDocumentNode().IsEnabled())
			anyChanged = TryMoveCore(position, top);
		else
		{
			int oldY = Y();

			SetY(position);

			TryMoveCore(oldY, top);
		}

		return anyChanged;
	}

	private bool TryMoveCore(int position, int top)
	{
		if (Y() == position)
			return false;

		// Unless top is the footer top, a header this row can link to is hidden.
		if (!(top == GetLayoutContext().GetFooterTop()) && HeaderFooterLinker.CanLinkHeaders(this, GetLayoutContext().GetHeader()))
			GetLayoutContext().GetHeader().SetVisible(false);

		bool result = HeaderFooterLinker.CanLinkHeaders(this, this);

		if (result)
			InvalidateAll();

		return result;
	}

	private SectionLayout GetSection()
	{
		return GetStory().GetSectionBlock();
	}

	[ZenbeMex.XAttr.CastHint]
	private HeaderFooterStory GetStory()
	{
		return (HeaderFooterStory)GetLayoutSource();
	}

	/// <summary>
	/// Bottom of the last child, clamped at zero; a row with no children has height 0.
	/// </summary>
	private int GetContentHeight()
	{
		int height = 0;
		LayoutEntity last = LastChild();

		if (last != null)
			height = System.Math.Max(0, last.Bottom());

		return height;
	}

	private int GetOffsetValue()
	{
		return offset;
	}

	private void SetOffsetValue(int value)
	{
		offset = value;
	}
}

/// <summary>
/// Marker attribute without members for properties, fields, parameters and return values; derived
/// members do not inherit it.
/// </summary>
[System.AttributeUsage((System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue), Inherited = false)]
internal sealed class MarkerAttribute2 : System.Attribute
{
	public MarkerAttribute2()
	{
	}
}

internal class BufferedTransform : ByteStreamBase
{
	/// <summary>
	/// Holds at most one block of pending input; bufferFill counts its valid bytes.
	/// </summary>
	internal byte[] buffer;
	internal int bufferFill;
	internal bool forEncryption;
	internal IStreamCodec transform;

	protected BufferedTransform()
	{
	}

	/// <summary>
	/// The buffer size is fixed at the codec's block size when the transform is built.
	/// </summary>
	public BufferedTransform(IStreamCodec codec)
	{
		if (codec == null) throw new System.ArgumentNullException(StringTable.GetString(1247080710));

		this.transform = codec;
		buffer = new byte[codec.GetBlockSize()];
		bufferFill = 0;
	}

	public override string Label()
	{
		return transform.GetCodecName();
	}

	public override void SetEntry(bool encrypt, ICipherParameters parameters)
	{
		// The buffer and codec are reset before the codec is configured, so no bytes from an
		// earlier direction or key are carried over.
		forEncryption = encrypt;
		Flush();
		transform.Configure(encrypt, parameters);
	}

	public override int GetCount()
	{
		return transform.GetBlockSize();
	}

	/// <summary>
	/// Bytes a call would produce, rounded down to whole blocks. Example: block 16, 5 buffered, 30
	/// new gives 35, and 35 - 3 = 32.
	/// </summary>
	public override int SeekTo(int byteCount)
	{
		int remain = byteCount + bufferFill;
		int leftOver = remain % buffer.Length;
		return remain - leftOver;
	}

	/// <summary>
	/// Upper bound for the final output: buffered bytes plus new bytes, before any padding the
	/// codec might add.
	/// </summary>
	public override int ReadAt(int byteCount)
	{
		return byteCount + bufferFill;
	}

	public override byte[] ReadBytes(byte[] input, int startIndex, int numBytes)
	{
		if (input == null) throw new System.ArgumentNullException(StringTable.GetString(1247080689));

		// Returns null rather than an empty array when there is no input; when no full block
		// forms, the output is null as well.
		if (numBytes < 1)
			return null;

		int output_size = SeekTo(numBytes);
		byte[] output = (output_size > 0) ? new byte[output_size] : null;

		int siz = ReadIntoRange(input, startIndex, numBytes, output, 0);

		// The output array is trimmed when the codec writes fewer bytes than the rounded estimate.
		if (output_size > 0 && siz < output_size)
		{
			byte[] final_out = new byte[siz];
			System.Array.Copy(output, 0, final_out, 0, siz);
			output = final_out;
		}

		return output;
	}

	public override int ReadIntoRange(byte[] input, int startIndex, int numBytes, byte[] output, int outStart)
	{
		if (numBytes < 1)
		{
			if (numBytes < 0)
				throw new System.ArgumentException(StringTable.GetString(1247080686));

			return 0;
		}

		int inBlkSz = GetCount();
		int output_size = SeekTo(numBytes);

		// The whole-block size is checked against the caller's array before any data is consumed.
		if ((output_size > 0) && (outStart + output_size > output.Length))
			throw new DataLengthException(StringTable.GetString(1247080644));

		int total_out = 0;
		int space_left = buffer.Length - bufferFill;

		// When the input does not fit in the free space, the buffer is filled and transformed
		// first, then whole blocks go straight from the input. Example: block 16, 5 buffered, 40
		// new: one buffered block (11 new bytes), one direct block, and 13 bytes stay buffered,
		// giving 32 bytes of output.
		if (numBytes > space_left)
		{
			System.Array.Copy(input, startIndex, buffer, bufferFill, space_left);
			total_out += transform.Transform(buffer, 0, output, outStart);
			bufferFill = 0;
			numBytes -= space_left;
			startIndex += space_left;

			// The strict comparison leaves between 1 and a full block of input, which is then
			// buffered rather than transformed directly.
			while (numBytes > buffer.Length)
			{
				total_out += transform.Transform(input, startIndex, output, outStart + total_out);
				numBytes -= inBlkSz;
				startIndex += inBlkSz;
			}
		}

		System.Array.Copy(input, startIndex, buffer, bufferFill, numBytes);
		bufferFill += numBytes;

		// A buffer that is exactly full is transformed at once, so bufferFill stays below the
		// block size between calls.
		if (bufferFill == buffer.Length)
		{
			total_out += transform.Transform(buffer, 0, output, outStart + total_out);
			bufferFill = 0;
		}

		return total_out;
	}

	public override byte[] ReadAll()
	{
		byte[] o = ByteStreamBase.EmptyBytes;
		// With zero new bytes, ReadAt gives the buffered count, so output is produced only when a
		// partial block is pending; otherwise the state is still reset.
		int osz = ReadAt(0);

		if (osz > 0)
		{
			o = new byte[osz];
			int osz2 = this.CopyDataInto(o, 0);
			if (osz2 < o.Length)
			{
				byte[] o2 = new byte[osz2];
				System.Array.Copy(o, 0, o2, 0, osz2);
				o = o2;
			}
		}
		else
		{
			this.Flush();
		}
		return o;
	}

	public override byte[] Encode(byte[] input, int startIndex, int numBytes)
	{
		if (input == null) throw new System.ArgumentNullException(StringTable.GetString(1247080614));

		// Allocates for all buffered and new bytes, processes the input, then appends the final
		// partial block and trims the array to what was written.
		int output_size = ReadAt(numBytes);

		byte[] o = ByteStreamBase.EmptyBytes;

		if (output_size > 0)
		{
			o = new byte[output_size];
			int osz = (numBytes > 0) ? ReadIntoRange(input, startIndex, numBytes, o, 0) : 0;
			osz += CopyDataInto(o, osz);

			if (osz < o.Length)
			{
				byte[] o2 = new byte[osz];
				System.Array.Copy(o, 0, o2, 0, osz);
				o = o2;
			}
		}
		else
		{
			this.Flush();
		}

		return o;
	}

	public override int CopyDataInto(byte[] output, int outStart)
	{
		try
		{
			// A partial block is transformed in place over the full buffer length, and only
			// bufferFill bytes are copied out. It throws when the codec is not ready or the output
			// has no room.
			if (bufferFill != 0)
			{
				if (!transform.IsReady())
					throw new DataLengthException(StringTable.GetString(1247080595));
				if (outStart + bufferFill > output.Length)
					throw new DataLengthException(StringTable.GetString(1247080561));

				transform.Transform(buffer, 0, buffer, 0);

				System.Array.Copy(buffer, 0, output, outStart, bufferFill);
			}

			// The return value is taken before the finally block runs, so callers get the
			// pre-flush count while the state is still reset afterwards.
			return bufferFill;
		}
		finally
		{
			Flush();
		}
	}

	public override void Flush()
	{
		// Zeroes the buffer and resets the codec; this runs after every final output and on every
		// reconfiguration.
		System.Array.Clear(buffer, 0, buffer.Length);
		bufferFill = 0;
		transform.Reset();
	}
}

/// <summary>
/// Queue that holds a single element inline and creates a Queue only when a second element arrives.
/// Because it is a struct, copies get their own state and single but share the same queue object.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct HybridQueue<T0>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte state;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private T0 single;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Collections.Generic.Queue<T0> queue;

	public readonly int GetCount()
	{
		if (state >= 2)
			return queue.Count;

		return state;
	}

	public void Enqueue2(T0 element)
	{
		switch (state)
		{
			// The first element is stored inline without allocating.
			case 0:
				single = element;
				state = 1;
				return;
			// On the second element, the inline one moves into a queue that is created or reused,
			// and then the new element is queued behind it.
			case 1:
				(queue ?? (queue = new System.Collections.Generic.Queue<T0>())).Enqueue(single);
				single = default(T0);
				state = 2;
				break;
		}

		queue.Enqueue(element);
	}

	public bool TryDequeue([MaybeNullWhen(false)] out T0 element)
	{
		// The state only drops back to 0 from the inline case; once the queue is in use, dequeuing
		// goes through it even when it is empty.
		switch (state)
		{
			case 0:
				element = default(T0);
				return false;
			case 1:
				element = single;
				single = default(T0);
				state = 0;
				return true;
			default:
				return DictionaryHelper.TryDequeue<T0>(queue, out element);
		}
	}
}

internal sealed partial class ValueTableBuilder : Execution
{
	/// <summary>
	/// rewriter yields one item per output row group. slots and flags have one entry per form field
	/// index, created on demand. sharedValues holds up to three level bindings that apply to every
	/// slot.
	/// </summary>
	private readonly TokenRewriter rewriter;
	private readonly string fieldName;
	private readonly ValueTableBuilder.ColumnSlot[] slots;

	private readonly ValueTableBuilder.ColumnFlag[] flags;
	private readonly bool isFixedValue;

	private ValueKinds[] kinds;
	private readonly IBindingDetails[] sharedValues = new IBindingDetails[3];

	internal ValueTableBuilder(DualValueHolder holder, TypeNode typeNode, string fieldName, int formFieldCount, bool isFixedValue) : base(holder)
	{
		rewriter = new TokenRewriter(typeNode);
		this.fieldName = fieldName;
		slots = new ValueTableBuilder.ColumnSlot[formFieldCount];
		flags = new ValueTableBuilder.ColumnFlag[formFieldCount];
		this.isFixedValue = isFixedValue;
	}

	protected override Execution.ExecutionStatus WriteContent(CommandRequest writer, DualValueHolder holder,
		System.Collections.IDictionary dictionaryParams, ExecutionState state)
	{
		// Column kinds are computed, and cached, before the flags are resolved and the rows
		// written.
		writer.BeginValues(holder.Primary(), GetKinds());
		ResolveFlags();

		bool combined = false;

		// Rows are written only while at least one column has no flag set. Each item from the
		// rewriter writes one set of rows, and when there are no items the writer is told there
		// are no values.
		if (HasUnsetFlags())
		{
			foreach (object item in rewriter)
			{
				combined = true;
				WriteRows(writer);
			}
		}

		if (combined)
		{
			WriteNameFormats(writer);
			writer.EndValues();
			WriteFlags(writer);
		}
		else
			writer.WriteNoValues();

		writer.Finish();

		return Execution.ExecutionStatus.Success;
	}

	private void ResolveFlags()
	{
		// A flag is set only when its binding yields a non-null true. A non-null value that is not
		// a bool throws on the cast.
		foreach (ValueTableBuilder.ColumnFlag value in flags)
			if (value != null)
			{
				object originalValue = value.Binding().GetValue();
				value.SetState(originalValue != null && (bool)originalValue);
			}
	}

	private bool HasUnsetFlags()
	{
		// A null flag counts as unset; an empty flags array gives false, so no rows are written.
		foreach (ValueTableBuilder.ColumnFlag value in flags)
			if (value == null || !value.IsSet())
				return true;

		return false;
	}

	private void WriteRows(CommandRequest writer)
	{
		// If no slot has its own levels, the shared value is combined once and reused for every
		// column. Otherwise the shared bindings are evaluated once and each slot merges its own
		// levels with them.
		bool isVariableValuesSpecified = HasLevelValues();
		ValueTableBuilder.ColumnFlag formFieldValue;
		object compatibilityValue = !isVariableValuesSpecified ? CombineLevels(sharedValues, null) : null;
		object[] effectiveValues = !isVariableValuesSpecified ? null : EvaluateAll(sharedValues);
		for (int j = 0; j < slots.Length; j++)
		{
			ValueTableBuilder.ColumnSlot outgoingValue = slots[j];
			if (outgoingValue != null)
			{
				formFieldValue = flags[j];
				if (formFieldValue == null || !formFieldValue.IsSet())
				{
					object fieldValue = isVariableValuesSpecified ? CombineLevels(outgoingValue.Levels(), effectiveValues) : compatibilityValue;
					// The field name is read only when the builder is not in fixed-value mode, and
					// help text only for slots that require a name.
					object formFieldName = !isFixedValue ? outgoingValue.Value().GetValue() : null;
					object helpText = outgoingValue.RequiresName() ? outgoingValue.Name().GetValue() : null;
					System.Drawing.Color backgroundColor = outgoingValue.ValueFormat() != null ? outgoingValue.ValueFormat().GetColor() : System.Drawing.Color.Empty;
					writer.AddValue(j, fieldValue, formFieldName, helpText, backgroundColor);
				}
			}
		}
	}

	private static object[] EvaluateAll(IBindingDetails[] fieldValue)
	{
		object[] compatibilityValues = new object[fieldValue.Length];
		for (int i = 0; i < fieldValue.Length; i++)
		{
			if (fieldValue[i] != null)
			{
				compatibilityValues[i] = fieldValue[i].GetValue();
			}
		}

		return compatibilityValues;
	}

	/// <summary>
	/// Walks the levels from depth 2 down to 0, preferring the slot's binding over the shared
	/// value. A value found only at depth 0 is returned as it is. Otherwise a string array in depth
	/// order is returned: for example, slot depth 0 "A" with shared depth 1 "B" gives ["A","B"].
	/// Passing sharedValues with null values is safe because the second branch can then never run.
	/// </summary>
	private object CombineLevels(IBindingDetails[] fieldValues, object[] compatibilityValues)
	{
		System.Collections.Generic.List<string> values = null;
		for (int list_depth = 2; list_depth >= 0; list_depth--)
		{
			object list_value;
			if (fieldValues[list_depth] != null)
				list_value = fieldValues[list_depth].GetValue();
			else if (sharedValues[list_depth] != null)
				list_value = compatibilityValues[list_depth];
			else
				continue;

			if (list_depth == 0 && values == null)
				return list_value;

			if (values == null)
				values = new System.Collections.Generic.List<string>(list_depth + 1);

			values.Insert(0, list_value != null ? list_value.ToString() : null);
		}

		return values.ToArray();
	}

	private bool HasLevelValues()
	{
		foreach (ValueTableBuilder.ColumnSlot fieldValue in slots)
		{
			if (fieldValue != null && HasAnyLevel(fieldValue.Levels()))
				return true;
		}

		return false;
	}

	private static bool HasAnyLevel(IBindingDetails[] presetListValue)
	{
		for (int i = 0; i < 3; i++)
		{
			if (presetListValue[i] != null)
				return true;
		}

		return false;
	}

	private static bool HasNestedLevel(IBindingDetails[] presetListValue)
	{
		for (int i = 1; i < 3; i++)
		{
			if (presetListValue[i] != null)
				return true;
		}

		return false;
	}

	private void WriteNameFormats(CommandRequest writer)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			ValueTableBuilder.ColumnSlot fieldValue = slots[i];
			if (fieldValue != null && fieldValue.NameFormat() != null)
			{
				System.Drawing.Color input = fieldValue.NameFormat().GetColor();
				writer.AddColor(i, input);
			}
		}
	}

	private void WriteFlags(CommandRequest writer)
	{
		for (int i = flags.Length - 1; i >= 0; i--)
		{
			ValueTableBuilder.ColumnFlag flagValue = flags[i];
			if (flagValue != null && flagValue.IsSet())
				writer.AddFlag(i);
		}
	}

	/// <summary>
	/// Computed once and cached, so it reflects the slots and shared levels as they were on first
	/// use. Shared levels add Shared, and nested shared levels add MultiLevel to every column.
	/// Otherwise each column adds MultiLevel for its own nested levels, or Text or Number taken
	/// from the level-0 binding.
	/// </summary>
	private ValueKinds[] GetKinds()
	{
		if (kinds == null)
		{
			ValueKinds commonKind = ValueKinds.None;

			if (HasAnyLevel(sharedValues))
				commonKind |= ValueKinds.Shared;

			bool isNested = HasNestedLevel(sharedValues);
			if (isNested)
				commonKind |= ValueKinds.MultiLevel;

			ValueKinds sharedKind = !isNested && sharedValues[0] != null ? GetKind(sharedValues[0]) : ValueKinds.None;

			kinds = new ValueKinds[slots.Length];
			for (int i = 0; i < kinds.Length; i++)
			{
				ValueTableBuilder.ColumnSlot fieldValue = slots[i];
				if (fieldValue != null)
				{
					ValueKinds row = commonKind;

					if (!isNested)
					{
						if (HasNestedLevel(fieldValue.Levels()))
							row |= ValueKinds.MultiLevel;
						else
							row |= sharedValues[0] == null ? GetKind(fieldValue.Levels()[0]) : sharedKind;
					}

					kinds[i] = row;
				}
			}
		}

		return kinds;
	}

	private static ValueKinds GetKind(IBindingDetails presetListValue)
	{
		if (!IsNumberCompatible(presetListValue))
			return ValueKinds.Text;
		return ValueKinds.Number;
	}

	private static bool IsNumberCompatible(IBindingDetails presetValue)
	{
		// A bound value, or one whose target type is double, counts as numeric.
		return presetValue.IsBound() || presetValue.GetTargetType() == typeof(double);
	}

	private static bool IsStringCompatible(IBindingDetails presetValue)
	{
		return presetValue.IsBound() || presetValue.GetSourceType() == typeof(string);
	}

	/// <summary>
	/// For each defined slot, walks depths 2 to 0. Once any depth above 0 is given, every lower
	/// depth must be given too. A depth may come from the shared values or from the slot, not both,
	/// and multi-level values must be string compatible. Example: levels 0 and 2 without 1 throw at
	/// depth 1.
	/// </summary>
	internal void Validate()
	{
		bool anyField = false;

		foreach (ValueTableBuilder.ColumnSlot fieldValue in slots)
		{
			if (fieldValue == null)
				continue;

			anyField = true;

			bool isDepthGreater0Specified = false;
			for (int j = 2; j >= 0; j--)
			{
				bool areEffectiveValuesSpecified = sharedValues[j] != null;
				bool areValuesSpecified = fieldValue.Levels()[j] != null;
				IBindingDetails currValue = areEffectiveValuesSpecified ? sharedValues[j] : fieldValue.Levels()[j];

				// The operator | binds tighter than &&, so this reads (shared or slot) and depth
				// above zero, which latches the flag for all lower depths.
				if (areEffectiveValuesSpecified | areValuesSpecified && j > 0)
					isDepthGreater0Specified = true;

				if (areEffectiveValuesSpecified & areValuesSpecified)
					throw this.CreateError(string.Format(StringTable.GetString(1247187214), (object)FormatLevel(isDepthGreater0Specified, j)));

				if ((isDepthGreater0Specified || j == 0) && (!areEffectiveValuesSpecified && !areValuesSpecified))
					throw this.CreateError(string.Format(StringTable.GetString(1247187108), (object)FormatLevel(isDepthGreater0Specified, j)));

				if (isDepthGreater0Specified && !IsStringCompatible(currValue))
					throw this.CreateError(StringTable.GetString(1247187040));
			}

			if (!isFixedValue && fieldValue.Value() == null)
				throw this.CreateError(StringTable.GetString(1247186982));

			if (fieldValue.RequiresName() && fieldValue.Name() == null)
				throw this.CreateError(StringTable.GetString(1247188973));

			// Single and fixed-value slots must stay single-level and have a numeric level-0
			// value, taken from the shared value when one exists.
			if (fieldValue.IsSingle() || isFixedValue)
			{
				string fieldKind = isFixedValue ? StringTable.GetString(1247188892) : StringTable.GetString(1247188898);

				if (isDepthGreater0Specified)
					throw this.CreateError(string.Format(StringTable.GetString(1247188876), fieldKind));

				if (!IsNumberCompatible(sharedValues[0] != null ? sharedValues[0] : fieldValue.Levels()[0]))
					throw this.CreateError(string.Format(StringTable.GetString(1247188794), fieldKind));
			}
		}

		// A builder in which no slot was ever touched is rejected.
		if (!anyField)
			throw this.CreateError(StringTable.GetString(1247188720));
	}

	/// <summary>
	/// Each setter rejects a second assignment to the same slot property with a configuration
	/// error, and an index outside the form field count throws from the array access.
	/// </summary>
	internal void SetValueAt(int fieldIndex, IBindingDetails itemValue, int depth)
	{
		ValueTableBuilder.ColumnSlot curField = this.GetSlot(fieldIndex);

		if (curField.Levels()[depth] != null)
			throw this.CreateError(string.Format(StringTable.GetString(1247188657), FormatLevel((depth > 0), depth)));

		curField.Levels()[depth] = itemValue;
	}

	internal void SetValue(int fieldIndex, IBindingDetails value)
	{
		ValueTableBuilder.ColumnSlot curField = this.GetSlot(fieldIndex);

		if (curField.Value() != null)
			throw this.CreateError(StringTable.GetString(1247188580));

		if (!IsNumberCompatible(value))
			throw this.CreateError(StringTable.GetString(1247188490));

		curField.SetValue(value);
	}

	internal void SetName(int fieldIndex, IBindingDetails value)
	{
		ValueTableBuilder.ColumnSlot curField = this.GetSlot(fieldIndex);

		if (curField.Name() != null)
			throw this.CreateError(StringTable.GetString(1247188433));

		if (!IsNumberCompatible(value))
			throw this.CreateError(StringTable.GetString(1247188356));

		curField.SetName(value);
	}

	internal void SetNameFormat(int fieldIndex, IBindingDetails value)
	{
		ValueTableBuilder.ColumnSlot curField = this.GetSlot(fieldIndex);

		if (curField.NameFormat() != null)
			throw this.CreateError(StringTable.GetString(1247188288));

		curField.SetNameFormat(new ColorSource2(value));
	}

	internal void SetValueFormat(int fieldIndex, IBindingDetails value)
	{
		ValueTableBuilder.ColumnSlot curField = this.GetSlot(fieldIndex);

		if (curField.ValueFormat() != null)
			throw this.CreateError(StringTable.GetString(1247188200));

		curField.SetValueFormat(new ColorSource2(value));
	}

	internal void SetRequired(int fieldIndex, bool value)
	{
		this.GetSlot(fieldIndex).SetRequired(value);
	}

	internal void SetVisible(int fieldIndex, bool value)
	{
		this.GetSlot(fieldIndex).SetVisible(value);
	}

	internal void SetHidden(int fieldIndex, bool value)
	{
		this.GetSlot(fieldIndex).SetHidden(value);
	}

	/// <summary>
	/// Creates the slot on first use, so any setter call marks that index as defined for Validate
	/// and the writers.
	/// </summary>
	private ValueTableBuilder.ColumnSlot GetSlot(int fieldIndex)
	{
		ValueTableBuilder.ColumnSlot curField = slots[fieldIndex];
		if (curField == null)
		{
			curField = new ValueTableBuilder.ColumnSlot();
			slots[fieldIndex] = curField;
		}

		return curField;
	}

	/// <summary>
	/// Shared levels apply to every slot; Validate rejects a slot that also defines the same depth.
	/// </summary>
	internal void SetLevel(IBindingDetails value, int depth)
	{
		if (sharedValues[depth] != null)
			throw this.CreateError(string.Format(StringTable.GetString(1247188113), FormatLevel((depth > 0), depth)));

		sharedValues[depth] = value;
	}

	internal void SetFlag(int index, IBindingDetails value)
	{
		if (flags[index] != null)
			throw this.CreateError(StringTable.GetString(1247188031));

		// A flag needs a bound value or a bool target type, because ResolveFlags casts its value
		// to bool.
		if (!value.IsBound() && value.GetTargetType() != typeof(bool))
			throw this.CreateError(StringTable.GetString(1247185889));

		flags[index] = new ValueTableBuilder.ColumnFlag(value);
	}

	private ConfigurationException CreateError(string message)
	{
		return new ConfigurationException(string.Format(StringTable.GetString(1247185836), (object)fieldName, (object)message));
	}

	/// <summary>
	/// Returns an empty string unless the level matters; otherwise the one-based index is formatted
	/// into the message, so depth 1 shows as 2.
	/// </summary>
	private static string FormatLevel(bool redundant, int index)
	{
		if (!redundant)
			return string.Empty;

		return string.Format(StringTable.GetString(1247185771), index + 1);
	}

	internal ITokenRewriter GetSource()
	{
		return rewriter;
	}

	private sealed partial class ColumnSlot
	{
		/// <summary>
		/// Per-column bindings and formats. levels always has three entries, indexed by depth 0 to
		/// 2.
		/// </summary>
		private IBindingDetails value;
		private IBindingDetails name;
		private ColorSource2 valueFormat;
		private ColorSource2 nameFormat;

		private bool required;
		private bool visible;
		private bool hidden;

		private readonly IBindingDetails[] levels = new IBindingDetails[3];

		public ColumnSlot()
		{
		}
	}

	private sealed partial class ColumnFlag
	{
		/// <summary>
		/// isSet is refreshed from the binding on each WriteContent call.
		/// </summary>
		private readonly IBindingDetails binding;
		private bool isSet;

		internal ColumnFlag(IBindingDetails value)
		{
			binding = value;
		}
	}
}

internal sealed class RecordCollection
{
	/// <summary>
	/// Records are keyed by their code, so adding a record with an existing code replaces it.
	/// </summary>
	private readonly IndexedList<PropertyRecord> records = new IndexedList<PropertyRecord>();

	public RecordCollection()
	{
	}

	internal void Add(PropertyRecord record)
	{
		records.Set(record.GetCode(), record);
	}

	internal void AddIntRecord(int type, int value)
	{
		this.Add(new IndexedRange(type, value));
	}

	internal void AddStringRecord(int type, string value)
	{
		this.Add(new NamedRecord2(type, value));
	}

	internal void Clear()
	{
		records.Clear();
	}

	internal PropertyRecord GetRecord(int index)
	{
		return records.GetAt(index);
	}

	internal int GetRecordOffset(int type)
	{
		return records.IndexOfKey(type);
	}

	/// <summary>
	/// Reads endIndex headers of six bytes each: a 16-bit op code, whose low 14 bits are the code
	/// and whose top bit marks a payload, followed by a 32-bit data value. A duplicate code gives a
	/// warning and the first record is kept. Payloads follow all the headers and are read in
	/// collection order.
	/// </summary>
	internal void Read(System.IO.BinaryReader reader, int endIndex, ZenbeMex.IWarningCallback warningCallback)
	{
		for (int i = 0; i < endIndex; i++)
		{
			ushort opCode = reader.ReadUInt16();
			int sprmCode = opCode & 0x3FFF;
			bool isComplex = (opCode & 0x8000) != 0;
			int sprmData = reader.ReadInt32();

			PropertyRecord item;
			if (isComplex)
			{
				// Codes are grouped by clearing the low six bits; for example, 0x1C5 falls into
				// the 0x1C0 group and goes to the complex factory.
				switch (sprmCode & ~0x3F)
				{
					case 0x1C0:
					case 0x540:
					case 0x580:
					case 0x5C0:
					case 0x600:
					case 0x640:
						item = CreateComplexRecord(sprmCode, sprmData, warningCallback);
						break;
					default:
						item = CreateRecord(sprmCode, sprmData, warningCallback);
						break;
				}
			}
			else
			{
				item = new IndexedRange(sprmCode, sprmData);
			}

			if (records.ContainsKey(item.GetCode()))
				WarningDispatcher.Warn(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.GetString(1247581060), sprmCode);
			else
				Add(item);
		}

		for (int i = 0; i < records.Count(); i++)
		{
			PropertyRecord sprm = records.GetAt(i);
			if (sprm.IsFlagged())
				((PayloadRecord)sprm).ReadPayload(reader);
		}
	}

	private static PropertyRecord CreateComplexRecord(int type, int data, ZenbeMex.IWarningCallback warningCallback)
	{
		int masked = type & ~0x3F;

		// For the 0x1C0 group the key equals the code, so 454 and 463 map to records. Codes in the
		// higher groups produce keys above 463, so they always give a warning and an
		// UnknownRecord.
		switch (type + (masked - 0x1C0))
		{
			case 454: return new NamedRecord2(type, data);
			case 463: return new NumberFormatter3(type, data);

			default:
				WarningDispatcher.Warn(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.GetString(1247580985), type);
				return new UnknownRecord(type, data);
		}
	}

	private static PropertyRecord CreateRecord(int type, int data, ZenbeMex.IWarningCallback warningCallback)
	{
		switch (type)
		{
			case 325:
			case 326:
			case 337:
			case 338:
			case 341:
			case 342:
			case 343:
			case 407:
			case 899:
			case 1284:
			case 1288:
				return new NumberFormatter3(type, data);

			case 192:
			case 197:
			case 261:
			case 272:
			case 391:
			case 896:
			case 897:
			case 909:
			case 910:
			case 919:
			case 922:
				return new NamedRecord2(type, data);

			case 898:
				return new BlockRecord(type, data);

			case 1792:
				return new TableRecord(type, data);

			case 1921:
			case 1922:
			case 1923:
			case 1924:
			case 1925:
			case 1926:
			case 1927:
			case 1928:
				return new NamedRecord2(type, data);

			case 780:
				return new ByteSegment2(type, data);

			// An unlisted code gives a warning and is kept as an UnknownRecord, so reading
			// continues.
			default:
				WarningDispatcher.Warn(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.GetString(1247580985), type);
				return new UnknownRecord(type, data);
		}
	}

	/// <summary>
	/// Mirrors Read: all headers come first, with 0x4000 added for the listed codes and 0x8000 for
	/// records with a payload, then the payloads in the same order. Returns the number of bytes
	/// written, measured from the stream position.
	/// </summary>
	internal int Write(System.IO.BinaryWriter writer)
	{
		int posStart = (int)writer.BaseStream.Position;

		for (int i = 0; i < records.Count(); i++)
		{
			PropertyRecord sprm = records.GetAt(i);

			int type = sprm.GetCode();

			if (HasExtendedFlag(sprm.GetCode()))
				type |= 0x4000;
			if (sprm.IsFlagged())
				type |= 0x8000;

			writer.Write((short)type);
			// Records with a payload write the payload length in the header slot; other records
			// write their own length value.
			writer.Write(sprm.IsFlagged() ? ((PayloadRecord)sprm).GetPayloadLength() : sprm.GetLength());
		}

		for (int i = 0; i < records.Count(); i++)
		{
			PropertyRecord sprm = records.GetAt(i);
			if (sprm.IsFlagged())
				((PayloadRecord)sprm).WritePayload(writer);
		}

		return (int)writer.BaseStream.Position - posStart;
	}

	private static bool HasExtendedFlag(int type)
	{
		switch (type)
		{
			case 260:
			case 261:
			case 390:
			case 391:
			case 453:
			case 454:
				return true;
			default:
				return false;
		}
	}

	internal int GetCount()
	{
		return records.Count();
	}

	internal PropertyRecord this[int index] => records[index];
}
