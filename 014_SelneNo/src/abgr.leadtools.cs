/*
 * Codes symbol bitmaps and their placement for two container kinds, a TreeNode3 node and a
 * GridLayout, by sending a command number from ReadCount to per-kind handlers. One set of methods
 * serves both directions. When IsFirstPass is true, positions and records come from the caller and
 * are fed to the coding calls. When it is false, they are rebuilt from what those calls return and
 * appended to the container. symbolIndexMap, the scan order and symbolBounds must stay in step,
 * while the offset fields and planeCounters carry placement history between ApplyRegion calls,
 * which throws unless StartFrame has set the complete flag.
 */
using System;

internal abstract class ContextCodecBase : ContextModelBase
{
    protected ContextCodecBase(bool a) : base(a)
    {
    }

    /// <summary>
    /// Builds a signed integer by alternating two helpers until ProcessLiftingStep sets exitCode to
    /// 1. State 1 sends the step to FlipSigns, which sets the sign and starting value; any other
    /// state goes to ProcessLiftingStep. A negative result is stored as one's complement: value 3
    /// with isNegative set returns -3 - 1 = -4, so there is no negative zero.
    /// </summary>
    protected virtual int EncodeSymbol(int first, int second, ComparableHolder<int> context, int limit)
    {
        int state;
        int value;
        int current;
        bool significant;
        var isNegative = false;
        value = 0;
        current = context.GetValue();
        // The context value must be below SegmentIndex; after ResetContexts sets SegmentIndex to
        // 1, only context value 0 passes.
        if (current >= SegmentIndex)
        {
            throw new IndexOutOfRangeException(StringTable.GetString(1522925142));
        }

        state = 1;
        int exitCode = -1;
        while (exitCode != 1)
        {
            // Significance is recomputed on every pass from the current context, limit and partial
            // value, so each helper sees what the previous step left.
            significant = WaveletLifting2.ChooseSignificance(first, second, ref context, limit, current, value, this);
            if (state == 1)
            {
                state = WaveletLifting2.FlipSigns(ref first, ref second, ref limit, significant, out isNegative, out value, this);
                // FlipSigns can replace the context through ref, so current is reread before the
                // next step.
                current = context.GetValue();
            }
            else
            {
                state = WaveletLifting2.ProcessLiftingStep(context, state, significant, ref isNegative, ref value, ref exitCode, ref current);
            }
        }

        if (!isNegative)
        {
            return value;
        }

        return -value - 1;
    }

    /// <summary>
    /// Runs hasTemplate through DecodeSymbol with sbyteContext and stores the returned flag back
    /// into the field.
    /// </summary>
    protected virtual void UpdateRange()
    {
        hasTemplate = DecodeSymbol(hasTemplate, sbyteContext);
    }

    protected void PrepareBuffer(IndexedRaster raster)
    {
        WriteRow(raster, 0);
    }

    /// <summary>
    /// Tree frame start: topOffset is 1 and the other placement fields are 0. SetHistory fills all
    /// three median slots with 0 and resets the cursor, and the complete flag lets ApplyRegion run.
    /// </summary>
    protected virtual void StartFrame(TreeNode3 node)
    {
        topOffset = 1;
        bottomOffset = 0;
        pixelDepth = 0;
        rightOffset = 0;
        SetHistory(bottomOffset);
        SetIsComplete(true);
    }

    /// <summary>
    /// Grid frame start: topOffset begins one past GetRowCount and bottomOffset at GetColumnCount,
    /// so the first ApplyRegion compares against these instead of 1 and 0.
    /// </summary>
    protected virtual void StartFrame(GridLayout layout)
    {
        topOffset = 1 + GetRowCount();
        bottomOffset = GetColumnCount();
        pixelDepth = 0;
        rightOffset = 0;
        SetHistory(bottomOffset);
        SetIsComplete(true);
    }

    /// <summary>
    /// Returns the kind that ReadCount derives from command. Only kinds 2 and 5 carry a record.
    /// When not on the first pass, that record is appended to the node and registered, so later
    /// kind 5 commands can find it through the scan order.
    /// </summary>
    protected virtual int EncodeCommand(int command, TreeNode3 node, CloneableRecord record)
    {
        IndexedRaster raster = null;
        int childIndex = -1;
        int kind = ReadCount(command);
        var current = record;
        if (kind == 2 || kind == 5)
        {
            PrepareRecord(ref current, out raster, -1);
        }

        HandleTreeCommand(node, kind, raster, current);

        if (!(IsFirstPass()))
        {
            if (kind == 2 || kind == 5)
            {
                if (record != null)
                {
                    // When the caller passed a record, a copy is stored in the node instead of the
                    // caller's object.
                    current = current.Clone();
                }

                childIndex = node.AddChild(current);
                RegisterSymbol(childIndex, current);
            }
        }

        return kind;
    }

    /// <summary>
    /// Grid counterpart of EncodeCommand: it normalizes command through ReadCount, gives each kind
    /// what its handler needs, runs the handler and lets CommitCommand append results. Kinds 1, 3,
    /// 4, 6 and 8 get a state and a record, 2 and 5 only a record, 7 only a state, and 0 neither.
    /// </summary>
    protected virtual int ProcessCommand(int command, GridLayout layout, CloneableRecord record, PackedIndexState state)
    {
        bool placed;
        IndexedRaster raster = null;
        PackedIndexState currentState;
        var currentRecord = record;
        currentState = state;

        command = ReadCount(command);

        switch (command)
        {
            case 1:
            case 3:
            case 4:
            case 6:
            case 8:
                EnsureState(ref currentState);
                // Kind 8 asks for level -2; the other kinds here ask for -1.
                PrepareRecord(ref currentRecord, out raster, command == 8 ? -2 : -1);
                break;
            case 2:
            case 5:
                PrepareRecord(ref currentRecord, out raster, command == 8 ? -2 : -1);
                break;
            case 7:
                EnsureState(ref currentState);
                break;
        }

        var isNew = false;
        placed = false;

        // Kinds 0 to 3 are handled inline; every other value goes to HandleGridCommand, which
        // throws on unknown kinds.
        if (command == 0)
        {
            StartGrid(layout);
        }
        else if (command == 1)
        {
            placed = EncodeAndPlaceSymbol(raster, currentState, out isNew);
        }
        else if (command == 2)
        {
            EncodeNewSymbol(raster, out isNew);
        }
        else if (command == 3)
        {
            placed = EncodeAndPlace(raster, currentState);
        }
        else
        {
            placed = HandleGridCommand(command, layout, placed, raster, currentState, currentRecord, ref isNew);
        }

        // CommitCommand gets both the caller's record and state and the possibly replaced ones, so
        // it can tell when to copy before storing.
        CommitCommand(command, layout, record, state, currentRecord, isNew, placed, currentState);

        return command;
    }

    protected void FillRegion(IndexedRaster raster, int width, int height)
    {
        CopyRow(raster, width, height, 0);
    }

    /// <summary>
    /// Fills all three median slots with one value and sets the cursor so the next PredictMedian
    /// writes slot 1; with equal slots the next prediction returns that value.
    /// </summary>
    protected void SetHistory(int value)
    {
        planeCounters[2] = value;
        planeCounters[1] = value;
        planeCounters[0] = value;
        mode = 0;
    }

    /// <summary>
    /// Appends symbolId to the scan order, maps symbolId to that position and stores the payload's
    /// crop rectangle at the same position in symbolBounds. Returns the position, for example 3
    /// when three symbols were registered before.
    /// </summary>
    protected virtual int RegisterSymbol(int symbolId, CloneableRecord record)
    {
        int index = GetScanOrder().Count;
        GetScanOrder().Add(symbolId);
        SetSymbolIndex(symbolId, index);
        symbolBounds.Add(record.GetPayload().ComputeCropRect());
        return index;
    }

    /// <summary>
    /// Zeroes every coding context and replaces each context stack with one fresh holder, so coding
    /// restarts from a known state at a segment boundary. SegmentIndex 1 then limits EncodeSymbol
    /// to context value 0.
    /// </summary>
    protected virtual void ResetContexts()
    {
        GetPredictionContext().SetValue(0);
        GetBlockContext().SetValue(0);
        GetDcContext().SetValue(0);
        GetQuantContext().SetValue(0);
        GetIntContextU().SetValue(0);
        GetUpperContext().SetValue(0);
        GetUpperLeftContext().SetValue(0);
        GetUpperRightContext().SetValue(0);
        GetAcContext().SetValue(0);
        GetEobContext().SetValue(0);
        runContext.SetValue(0);
        zeroContext.SetValue(0);
        magnitudeContext.SetValue(0);
        refinementContext.SetValue(0);
        GetBitContext().SetValue(0);
        GetTableContext().SetValue(0);
        GetSbyteContextStack().Clear();
        GetIntContextSets().Clear();
        GetIntContextStack().Clear();
        GetSbyteContextStack().Add(new ComparableHolder<sbyte>());
        GetIntContextSets().Add(new ComparableHolder<int>());
        GetIntContextStack().Add(new ComparableHolder<int>());
        SegmentIndex = 1;
    }

    /// <summary>
    /// Grows symbolIndexMap on demand, filling gaps with -1 for no position. With 2 entries and
    /// symbolId 5, the loop adds -1 at 2, 3 and 4 (count runs 2, 3, 4 and stops at 5), then index
    /// lands at 5. An existing slot is overwritten.
    /// </summary>
    protected void SetSymbolIndex(int symbolId, int index)
    {
        int count = symbolIndexMap.Count;
        if (count <= symbolId)
        {
            while (count++ < symbolId)
            {
                symbolIndexMap.Add(-1);
            }

            symbolIndexMap.Add(index);
        }
        else
        {
            symbolIndexMap[symbolId] = index;
        }
    }

    /// <summary>
    /// Refines target against reference using the bounds stored for symbolIndex. The offsets centre
    /// the target on those bounds: width 10 with bounds 0..9 gives (1 + 5) - 10 - ((10 &gt;&gt; 1)
    /// - 9) = 0, so equal sizes mean no shift. The &gt;&gt; binds after + and -, so the inner term
    /// is (1 + right - left) &gt;&gt; 1.
    /// </summary>
    protected virtual void EncodeLine(IndexedRaster target, IndexedRaster reference, int symbolIndex)
    {
        // Holding the lock on target blocks other code that locks the same raster for the whole
        // pass.
        lock (target)
        {
            Bounds2 bounds;
            int offsetX;
            int width;
            int lastRow;
            int referenceRow;
            int height;
            int referenceWidth = reference.GetWidth();
            width = target.GetWidth();
            height = target.GetHeight();
            bounds = symbolBounds[symbolIndex];
            offsetX = (1 + (width >> 1)) - width - ((1 + bounds.GetRight() - bounds.GetLeft() >> 1) - bounds.GetRight());
            int offsetY = (1 + (height >> 1)) - height - ((1 + bounds.GetBottom() - bounds.GetTop() >> 1) - bounds.GetBottom());
            target.EnsureCapacity(2);
            // Both reference requests depend on offsetX; for example offsetX -2 with equal widths
            // asks for 4 and then 0.
            reference.EnsureCapacity(2 - offsetX);
            reference.EnsureCapacity(2 + width + offsetX - referenceWidth);
            lastRow = height - 1;
            referenceRow = lastRow + offsetY;
            // The first rectangle carries the shift and the last target and reference rows. The
            // second carries the offsets of the rows after and at those rows, and the last
            // argument is the reference row above, all shifted by offsetX.
            EncodeRegion(target, reference, new SelneNo.Rectangle(offsetX, width, lastRow, referenceRow), new SelneNo.Rectangle(target.ComputeOffset(lastRow + 1), target.ComputeOffset(lastRow), reference.ComputeOffset(referenceRow + 1) + offsetX, reference.ComputeOffset(referenceRow) + offsetX), reference.ComputeOffset(referenceRow - 1) + offsetX);
        }
    }

    /// <summary>
    /// Codes a raster on its own, passing the offsets of the two rows after the last row and of the
    /// last row itself, all computed under the lock.
    /// </summary>
    protected virtual void EncodeScanline(IndexedRaster raster)
    {
        lock (raster)
        {
            raster.EnsureCapacity(3);
            int lastRow = raster.GetHeight() - 1;
            EncodeBlock(raster, raster.GetWidth(), lastRow, raster.ComputeOffset(lastRow + 2), raster.ComputeOffset(lastRow + 1), raster.ComputeOffset(lastRow));
        }
    }

    /// <summary>
    /// Places a symbol of the given size and updates placement history. On the first pass,
    /// coordinates come from state (0-based, made 1-based by +1) and are fed to the coding calls;
    /// otherwise they are rebuilt from the coded deltas. Example: state values 4 and 9, width 3 and
    /// height 2 give row 5, column 10, columnEnd 12 and rowEnd 6.
    /// </summary>
    protected virtual void ApplyRegion(PackedIndexState state, int height, int width)
    {
        // Placement needs the complete flag that StartFrame sets.
        if (!(GetIsComplete()))
        {
            throw new SystemException(StringTable.GetString(1522925116));
        }

        int row = 0;
        int column = 0;
        int rowEnd = 0;
        int columnEnd = 0;

        if (IsFirstPass())
        {
            column = state.GetSecondValue() + 1;
            row = state.GetFirstValue() + 1;
            columnEnd = column + width - 1;
            rowEnd = row + height - 1;
        }

        // The flag tells whether column lies before topOffset, the last placed column. When it is
        // set, a new run starts: column is coded against pixelDepth and the bottom row against
        // bottomOffset, then all history fields and median slots restart from this symbol.
        if (DecodeSymbol(column < topOffset, signContext))
        {
            int columnDelta = DecodeInt(column - pixelDepth, zeroContext);
            int rowDelta = DecodeInt(rowEnd - bottomOffset, refinementContext);

            if (!(IsFirstPass()))
            {
                column = pixelDepth + columnDelta;
                rowEnd = bottomOffset + rowDelta;
                columnEnd = column + width - 1;
                // The top row comes from the bottom row: rowEnd 6 and height 2 give row 5.
                row = (rowEnd - height) + 1;
            }

            pixelDepth = column;
            topOffset = column;
            rightOffset = columnEnd;
            bottomOffset = row;
            leftOffset = row;

            SetHistory(row);
        }
        else
        {
            // Otherwise the symbol continues the current run: column is coded against the previous
            // columnEnd in rightOffset, and row against leftOffset, the predicted row.
            int columnStep;
            int rowStep;
            columnStep = DecodeInt(column - rightOffset, runContext);
            rowStep = DecodeInt(row - leftOffset, magnitudeContext);

            if (!(IsFirstPass()))
            {
                column = rightOffset + columnStep;
                row = leftOffset + rowStep;
                columnEnd = column + width - 1;
            }

            topOffset = column;
            rightOffset = columnEnd;
            // leftOffset becomes the median of the last three rows, so a single outlier row does
            // not shift the next prediction.
            leftOffset = PredictMedian(row);
        }

        if (!(IsFirstPass()))
        {
            // Writes the rebuilt coordinates back in the caller's 0-based form, undoing the +1
            // used on the first pass.
            state.SetFirstValue(row - 1);
            state.SetSecondValue(column - 1);
        }
    }

    /// <summary>
    /// Resets the lookup tables to an identity mapping over the first GetFirstIndex children:
    /// symbol i sits at scan position i, with its crop rectangle at index i. All three lists are
    /// cleared first so earlier entries cannot remain.
    /// </summary>
    protected virtual void InitializeSymbols(TreeNode3 node)
    {
        int count = node.GetFirstIndex();
        symbolIndexMap.Clear();
        GetScanOrder().Clear();
        symbolBounds.Clear();
        for (int i = 0; i < count; i++)
        {
            int index = i;
            symbolIndexMap.Add(index);
            GetScanOrder().Add(index);
            CloneableRecord child = node.GetChild(i);
            symbolBounds.Add(child.GetPayload().ComputeCropRect());
        }
    }

    /// <summary>
    /// Stores value in the next of three slots and returns the median of the three. After
    /// SetHistory, the cursor cycles through slots 1, 2 and 0. Example: slots 5, 9, 7 return 7.
    /// Ties return one of the equal values.
    /// </summary>
    protected virtual int PredictMedian(int value)
    {
        ContextCodecBase codec = this;
        int next = mode + 1;
        codec.mode = next;
        if (next == 3)
        {
            mode = 0;
        }

        planeCounters[mode] = value;
        if (planeCounters[0] < planeCounters[1])
        {
            if (planeCounters[0] >= planeCounters[2])
            {
                return planeCounters[0];
            }

            if (planeCounters[1] < planeCounters[2])
            {
                return planeCounters[1];
            }

            return planeCounters[2];
        }

        if (planeCounters[0] <= planeCounters[2])
        {
            return planeCounters[0];
        }

        if (planeCounters[1] < planeCounters[2])
        {
            return planeCounters[2];
        }

        return planeCounters[1];
    }

    /// <summary>
    /// Tree command dispatch. 0 starts a frame and, when not on the first pass, seeds identity
    /// symbol tables; 2 codes a fresh bitmap; 5 refines one against an earlier symbol; 10 renames;
    /// 9 ends a segment; 11 does nothing. Anything else throws.
    /// </summary>
    private void HandleTreeCommand(TreeNode3 node, int kind, IndexedRaster raster, CloneableRecord record)
    {
        switch (kind)
        {
            case 0:
                StartFrame(node);
                UpdateRange();
                if (!(IsFirstPass()))
                {
                    InitializeSymbols(node);
                }

                break;
            case 2:
                WriteRow(raster, 4);
                EncodeScanline(raster);
                break;
            case 5:
                CopyReferencedSymbol(node, raster, record);
                break;
            case 10:
                node.SetName(DescribeSegment(node.GetName()));
                break;
            case 9:
                FinishSegment(node);
                break;
            case 11:
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1522925084));
        }
    }

    /// <summary>
    /// An incomplete codec hands the node to ProcessSegment; a complete one only resets the
    /// contexts for the next segment.
    /// </summary>
    private void FinishSegment(TreeNode3 node)
    {
        if (!(GetIsComplete()))
        {
            ProcessSegment(node);
        }
        else
        {
            ResetContexts();
        }
    }

    /// <summary>
    /// ReadValue yields a scan-order position; when not on the first pass, that position is turned
    /// back into the symbol id that selects the child. The size comes from that symbol's bounds:
    /// left 2 and right 7 give width 6.
    /// </summary>
    private void CopyReferencedSymbol(TreeNode3 node, IndexedRaster raster, CloneableRecord record)
    {
        int index = ReadValue(record.GetLevel(), node);

        if (!(IsFirstPass()))
        {
            record.SetLevel(Convert.ToInt32(GetScanOrder()[index]));
        }

        IndexedRaster reference = node.GetChild(record.GetLevel()).GetPayload();
        Bounds2 bounds = symbolBounds[index];
        CopyRow(raster, (1 + bounds.GetRight()) - bounds.GetLeft(), (1 + bounds.GetBottom()) - bounds.GetTop(), 4);
        EncodeLine(raster, reference, index);
    }

    /// <summary>
    /// When not on the first pass, a new record with the given level always replaces the input. On
    /// the first pass the caller's record is kept, and only null is replaced by an empty record.
    /// </summary>
    private void PrepareRecord(ref CloneableRecord record, out IndexedRaster raster, int level)
    {
        if (!(IsFirstPass()))
        {
            record = new CloneableRecord().InitWithLevel(level);
        }
        else if (record == null)
        {
            record = new CloneableRecord();
        }

        raster = record.GetPayload();
    }

    /// <summary>
    /// A state is created only when none was passed, so a caller's object is reused and later
    /// copied by CommitCommand.
    /// </summary>
    private void EnsureState(ref PackedIndexState state)
    {
        if (state == null)
        {
            state = new PackedIndexState();
        }
    }

    /// <summary>
    /// Appends results only when not on the first pass. Record kinds add the record (a copy if the
    /// caller gave one) and set its symbolIndexMap slot to -1; RegisterSymbol replaces that -1 when
    /// isNew. For placed symbols, the child index goes into the state before the state is cloned
    /// and added, so the stored item refers to the new child.
    /// </summary>
    private void CommitCommand(int kind, GridLayout layout, CloneableRecord original, PackedIndexState originalState, CloneableRecord record, bool isNew, bool placed, PackedIndexState state)
    {
        if (!(IsFirstPass()))
        {
            switch (kind)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 8:
                    {
                        if (original != null)
                        {
                            record = record.Clone();
                        }

                        int childIndex = layout.AddChild(record);
                        SetSymbolIndex(childIndex, -1);

                        if (isNew)
                        {
                            RegisterSymbol(childIndex, record);
                        }

                        if (placed)
                        {
                            state.SetThirdValue(childIndex);
                            if (originalState != null)
                            {
                                state = originalState.CloneState();
                            }

                            layout.AddItem(state);
                        }

                        break;
                    }

                // Kind 7 places an existing symbol, so only the state is added.
                case 7:
                    {
                        if (originalState != null)
                        {
                            state = originalState.CloneState();
                        }

                        layout.AddItem(state);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Handles kinds 4 to 11 and returns placed unchanged for kinds that do not place, so the
    /// caller's false survives kinds 5, 7, 9, 10 and 11.
    /// </summary>
    private bool HandleGridCommand(int kind, GridLayout layout, bool placed, IndexedRaster raster, PackedIndexState state, CloneableRecord record, ref bool isNew)
    {
        switch (kind)
        {
            case 4:
                placed = PlaceRefinedSymbol(layout, raster, state, record, out isNew);
                break;
            case 5:
                CopySymbolRegion(layout, raster, record, out isNew);
                break;
            case 6:
                placed = PlaceReferencedSymbol(layout, raster, state, record);
                break;
            case 7:
                PlaceSymbolReference(layout, state);
                break;
            case 8:
                placed = DecodeAndPlace(raster, state);
                break;
            case 10:
                layout.SetName(DescribeSegment(layout.GetName()));
                break;
            case 9:
                FinishGridSegment(layout);
                break;
            case 11:
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1522925303));
        }

        return placed;
    }

    /// <summary>
    /// Kind 3 codes with WriteRow mode 3 and places the result, but leaves isNew false, so the
    /// bitmap is not registered as a symbol.
    /// </summary>
    private bool EncodeAndPlace(IndexedRaster raster, PackedIndexState state)
    {
        bool placed = true;
        WriteRow(raster, 3);
        EncodeScanline(raster);
        ApplyRegion(state, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Kind 2 makes a new symbol that is registered but not placed.
    /// </summary>
    private void EncodeNewSymbol(IndexedRaster raster, out bool isNew)
    {
        isNew = true;
        WriteRow(raster, 4);
        EncodeScanline(raster);
    }

    /// <summary>
    /// Kind 1 is like kind 3 but uses WriteRow mode 4 and sets isNew, so the bitmap becomes a
    /// symbol and is also placed.
    /// </summary>
    private bool EncodeAndPlaceSymbol(IndexedRaster raster, PackedIndexState state, out bool isNew)
    {
        isNew = true;

        bool placed = true;
        WriteRow(raster, 4);
        EncodeScanline(raster);
        ApplyRegion(state, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Kind 8 places through DecodeRow instead of ApplyRegion.
    /// </summary>
    private bool DecodeAndPlace(IndexedRaster raster, PackedIndexState state)
    {
        bool placed = true;
        WriteRow(raster, 3);
        EncodeScanline(raster);
        DecodeRow(state, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Kind 4 refines against a stored symbol, registers the result as new and places it.
    /// </summary>
    private bool PlaceRefinedSymbol(GridLayout layout, IndexedRaster raster, PackedIndexState state, CloneableRecord record, out bool isNew)
    {
        bool placed = true;
        isNew = true;

        int index = ReadValue(record.GetLevel(), layout);

        if (!(IsFirstPass()))
        {
            record.SetLevel(Convert.ToInt32(GetScanOrder()[index]));
        }

        IndexedRaster reference = layout.GetChild(record.GetLevel()).GetPayload();
        Bounds2 bounds = symbolBounds[index];
        CopyRow(raster, (1 + bounds.GetRight()) - bounds.GetLeft(), (1 + bounds.GetBottom()) - bounds.GetTop(), 4);
        EncodeLine(raster, reference, index);
        ApplyRegion(state, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Grid start; symbol tables are seeded only when not on the first pass.
    /// </summary>
    private void StartGrid(GridLayout layout)
    {
        StartFrame(layout);
        UpdateRange();
        if (!(IsFirstPass()))
        {
            InitializeSymbols(layout);
        }
    }

    private void FinishGridSegment(GridLayout layout)
    {
        if (!(GetIsComplete()))
        {
            ProcessSegment(layout);
        }
        else
        {
            ResetContexts();
        }
    }

    /// <summary>
    /// Kind 6 works like kind 4 but does not register the refined bitmap.
    /// </summary>
    private bool PlaceReferencedSymbol(GridLayout layout, IndexedRaster raster, PackedIndexState state, CloneableRecord record)
    {
        bool placed = true;
        int index = ReadValue(record.GetLevel(), layout);

        if (!(IsFirstPass()))
        {
            record.SetLevel(Convert.ToInt32(GetScanOrder()[index]));
        }

        IndexedRaster reference = layout.GetChild(record.GetLevel()).GetPayload();
        Bounds2 bounds = symbolBounds[index];
        CopyRow(raster, (1 + bounds.GetRight()) - bounds.GetLeft(), (1 + bounds.GetBottom()) - bounds.GetTop(), 4);
        EncodeLine(raster, reference, index);
        ApplyRegion(state, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Kind 7 places an existing symbol by reference. The origin is moved by the symbol's crop
    /// offset before ApplyRegion and moved back afterwards, so the stored state keeps the uncropped
    /// origin. On the first pass, left 2 and second value 10 code 12 and then leave 10.
    /// </summary>
    private void PlaceSymbolReference(GridLayout layout, PackedIndexState state)
    {
        int index = ReadValue(state.GetThirdValue(), layout);

        if (!(IsFirstPass()))
        {
            state.SetThirdValue(Convert.ToInt32(GetScanOrder()[index]));
        }

        Bounds2 bounds = symbolBounds[index];
        state.SetSecondValue(state.GetSecondValue() + bounds.GetLeft());
        state.SetFirstValue(state.GetFirstValue() + bounds.GetTop());
        ApplyRegion(state, (1 + bounds.GetBottom()) - bounds.GetTop(), (1 + bounds.GetRight()) - bounds.GetLeft());
        state.SetSecondValue(state.GetSecondValue() - bounds.GetLeft());
        state.SetFirstValue(state.GetFirstValue() - bounds.GetTop());
    }

    /// <summary>
    /// Kind 5 refines against a stored symbol and registers the result without placing it.
    /// </summary>
    private void CopySymbolRegion(GridLayout layout, IndexedRaster raster, CloneableRecord record, out bool isNew)
    {
        isNew = true;
        int index = ReadValue(record.GetLevel(), layout);

        if (!(IsFirstPass()))
        {
            record.SetLevel(Convert.ToInt32(GetScanOrder()[index]));
        }

        IndexedRaster reference = layout.GetChild(record.GetLevel()).GetPayload();
        Bounds2 bounds = symbolBounds[index];
        CopyRow(raster, (1 + bounds.GetRight()) - bounds.GetLeft(), (1 + bounds.GetBottom()) - bounds.GetTop(), 4);
        EncodeLine(raster, reference, index);
    }
}
