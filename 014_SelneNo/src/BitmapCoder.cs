/*
 * Codes shape dictionaries and placement blocks in both directions. Each routine branches on
 * GetEncoding(): on encode the caller's values go through the coding calls, and on decode the same
 * calls return the values that are then written back. DispatchOperation and ProcessMode turn a
 * record number into a kind through GetShapeCount, prepare a node and bounds, and run the matching
 * bitmap, refinement or placement routine; on decode they then store the result.
 * shape2libRenamedField and GetLib2Shape map between shape indices and library slots, and libinfo
 * holds each slot's content bounds. The last-position fields and the three-entry short list carry
 * placement context from one shape to the next, and UpdateBounds throws until a ResetState
 * overload sets the start-record flag.
 */
using System;

internal abstract class BitmapCoder : ShapeCodecBase
{
    /// <summary>
    /// Builds a signed value from a run of bitcells starting at the cursor position. The first bit
    /// goes through InvertAndSwap, which sets the range, the sign flag and the first value and
    /// returns a new state; each later bit goes through DecodeStep until it sets done to 1. A
    /// cursor at or beyond BitcellsCount throws before any bit is read.
    /// </summary>
    protected virtual int DecodeRun(int start, int end, ComparableBox<int> cursor, int step)
    {
        int state;
        int value;
        int position;
        bool bit;
        bool inverted = false;
        value = 0;
        position = cursor.GetValue();
        if (position >= this.BitcellsCount)
        {
            throw new IndexOutOfRangeException(StringDecoder.DecodeString(312517092));
        }
        state = 1;
        int done = -1;
        while (done != 1)
        {
            bit = BitCellCoder.DispatchBitcell(start, end, ref cursor, step, position, value, this);
            if (state == 1)
            {
                state = BitCellCoder.InvertAndSwap(ref start, ref end, ref step, bit, out inverted, out value, this);
                // The cursor is read again because the first step may have moved it; later steps
                // update position themselves through the ref argument.
                position = cursor.GetValue();
            }
            else
            {
                state = BitCellCoder.DecodeStep(cursor, state, bit, ref inverted, ref value, ref done, ref position);
            }
        }
        // An inverted result maps v to -v - 1, so 0 becomes -1 and 3 becomes -4, and zero never
        // shares a code with a negative.
        if (!inverted)
        {
            return value;
        }
        return -value - 1;
    }

    protected virtual void UpdateRefinement()
    {
        // The stored flag is handed to DecodeBitcell with its own context, and the bit that comes
        // back becomes the new flag.
        this.refinementp = this.DecodeBitcell(this.refinementp, this.distRefinementFlag);
    }

    /// <summary>
    /// Runs WriteBitcell with mode 0; the shape paths below use modes 3 and 4 on the same call.
    /// </summary>
    protected void InitializeCodingState(GrayscaleRaster raster)
    {
        this.WriteBitcell(raster, 0);
    }

    /// <summary>
    /// Reset the placement state for a shape dictionary
    /// </summary>
    protected virtual void ResetState(ShapeDictionary dictionary)
    {
        // These are the starting values for the placement predictors. FillShortList seeds all
        // three median entries with the baseline, and SetGotStartRecord lets UpdateBounds run.
        this.lastLeft = 1;
        this.lastRowBottom = 0;
        this.lastRowLeft = 0;
        this.lastRight = 0;
        this.FillShortList(this.lastRowBottom);
        this.SetGotStartRecord(true);
    }

    /// <summary>
    /// Reset the placement state for a block
    /// </summary>
    protected virtual void ResetState(BlockIndex block)
    {
        // lastLeft starts one past the last column, so on encode a first shape whose 1-based left
        // lies within the image columns takes the new-row branch. Its top is then coded from
        // lastRowBottom, which is the image row count.
        this.lastLeft = 1 + this.GetImageColumns();
        this.lastRowBottom = this.GetImageRows();
        this.lastRowLeft = 0;
        this.lastRight = 0;
        this.FillShortList(this.lastRowBottom);
        this.SetGotStartRecord(true);
    }

    /// <summary>
    /// Handles one dictionary record. Kinds 2 and 5 carry a bitmap, so a node and its raster are
    /// prepared before ApplyDictionaryMode. On decode that node is added to the dictionary and
    /// registered as a new library slot. Returns the kind from GetShapeCount.
    /// </summary>
    protected virtual int ProcessMode(int mode, ShapeDictionary dictionary, SceneNode2 node)
    {
        GrayscaleRaster raster = null;
        int index = -1;
        int kind = this.GetShapeCount(mode);
        SceneNode2 current = node;
        if (kind == 2 || kind == 5)
        {
            this.PrepareNode(ref current, out raster, -1);
        }
        this.ApplyDictionaryMode(dictionary, kind, raster, current);
        if (!this.GetEncoding())
        {
            if (kind == 2 || kind == 5)
            {
                if (node != null)
                {
                    // When the caller supplied a node, a copy is stored instead of the working
                    // node.
                    current = current.Copy();
                }
                index = dictionary.AddShape(current);
                this.RegisterShape(index, current);
            }
        }
        return kind;
    }

    /// <summary>
    /// Handles one block record. The first switch creates only what the kind needs: bounds for
    /// placed kinds, and a node and raster for bitmap kinds, with parent -2 for kind 8 and -1
    /// otherwise. Kinds 0 to 3 are coded here and the rest go through DispatchRefinement;
    /// StoreResult then keeps the outcome on decode.
    /// </summary>
    protected virtual int DispatchOperation(int operation, BlockIndex block, SceneNode2 node, ShapeBounds2 bounds)
    {
        bool placed;
        GrayscaleRaster raster = null;
        ShapeBounds2 currentBounds;
        SceneNode2 current = node;
        currentBounds = bounds;
        operation = this.GetShapeCount(operation);
        switch (operation)
        {
            default:
                {
                    break;
                }
            case 1:
            case 3:
            case 4:
            case 6:
            case 8:
                {
                    this.PrepareBounds(ref currentBounds);
                    this.PrepareNode(ref current, out raster, (operation == 8 ? -2 : -1));
                    break;
                }
            case 2:
            case 5:
                {
                    this.PrepareNode(ref current, out raster, (operation == 8 ? -2 : -1));
                    break;
                }
            case 7:
                {
                    this.PrepareBounds(ref currentBounds);
                    break;
                }
        }
        // register asks StoreResult to add the shape to the library; placed asks it to keep the
        // bounds as a placement item.
        bool register = false;
        placed = false;
        if (operation == 0)
        {
            this.ResetForBlock(block);
        }
        else if (operation == 1)
        {
            placed = this.DecodePlacedShape(raster, currentBounds, out register);
        }
        else if (operation == 2)
        {
            this.DecodeStoredShape(raster, out register);
        }
        else if (operation == 3)
        {
            placed = this.DecodePlacedCell(raster, currentBounds);
        }
        else
        {
            placed = this.DispatchRefinement(operation, block, placed, raster, currentBounds, current, ref register);
        }
        this.StoreResult(operation, block, node, bounds, current, register, placed, currentBounds);
        return operation;
    }

    /// <summary>
    /// Region pass with mode 0; the refinement paths call ProcessRegion with mode 4.
    /// </summary>
    protected void ProcessRow(GrayscaleRaster raster, int width, int height)
    {
        this.ProcessRegion(raster, width, height, 0);
    }

    /// <summary>
    /// The write index resets to 0, so one later value w gives the list v, w, v and a median of v;
    /// a single outlier cannot move the baseline.
    /// </summary>
    protected void FillShortList(int value)
    {
        this.shortList[2] = value;
        this.shortList[1] = value;
        this.shortList[0] = value;
        this.shortListPos = 0;
    }

    /// <summary>
    /// Adds the shape as a new library slot. The slot number is the old length of the lib-to-shape
    /// list, the shape index maps to it, and its content bounds go into libinfo at the same
    /// position, which keeps the two lists parallel. Returns that slot.
    /// </summary>
    protected virtual int RegisterShape(int shapeIndex, SceneNode2 node)
    {
        int count = this.GetLib2Shape().Count;
        this.GetLib2Shape().Add(shapeIndex);
        this.MapShapeToLib(shapeIndex, count);
        this.libinfo.Add(node.Bitmap().GetContentBounds());
        return count;
    }

    /// <summary>
    /// Zeroes every coding context and rebuilds the three cell lists with one fresh entry each.
    /// With BitcellsCount set to 1, DecodeRun then accepts only cursor 0.
    /// </summary>
    protected virtual void ResetContexts()
    {
        this.GetDistCommentByte().SetValue(0);
        this.GetDistCommentLength().SetValue(0);
        this.GetDistRecordType().SetValue(0);
        this.GetDistMatchIndex().SetValue(0);
        this.GetAbsLocX().SetValue(0);
        this.GetAbsLocY().SetValue(0);
        this.GetAbsSizeX().SetValue(0);
        this.GetAbsSizeY().SetValue(0);
        this.GetImageSizeDist().SetValue(0);
        this.GetInheritedShapeCountDist().SetValue(0);
        this.relLocXCurrent.SetValue(0);
        this.relLocXLast.SetValue(0);
        this.relLocYCurrent.SetValue(0);
        this.relLocYLast.SetValue(0);
        this.GetRelSizeX().SetValue(0);
        this.GetRelSizeY().SetValue(0);
        this.GetBitcells().Clear();
        this.GetLeftcell().Clear();
        this.GetRightcell().Clear();
        this.GetBitcells().Add(new ComparableBox<sbyte>());
        this.GetLeftcell().Add(new ComparableBox<int>());
        this.GetRightcell().Add(new ComparableBox<int>());
        this.BitcellsCount = 1;
    }

    /// <summary>
    /// Pads the shape-to-library list with -1 until shapeIndex is a valid position, then stores
    /// libIndex. For example, with 2 entries and shapeIndex 4, entries 2, 3 and 4 are added as -1
    /// and entry 4 becomes libIndex. An entry of -1 marks a shape with no library slot.
    /// </summary>
    protected void MapShapeToLib(int shapeIndex, int libIndex)
    {
        int count = this.shape2libRenamedField.Count;
        if (count <= shapeIndex)
        {
            while (count <= shapeIndex)
            {
                this.shape2libRenamedField.Add(-1);
                count++;
            }
        }
        this.shape2libRenamedField[shapeIndex] = libIndex;
    }

    /// <summary>
    /// Lines up the reference bitmap with the target by centring both, then runs
    /// ApplyRegionRefinement from the target's last row. The reference size comes from
    /// libinfo[shapeIndex], so shapeIndex is read as a library slot.
    /// </summary>
    protected virtual void ProcessBlock(GrayscaleRaster target, GrayscaleRaster reference, int shapeIndex)
    {
        lock (target)
        {
            int referenceWidth = reference.GetWidth();
            int width = target.GetWidth();
            int height = target.GetHeight();
            Bounds2 info = this.libinfo[shapeIndex];
            // Horizontal shift is the target centre term minus the library centre term. Width 10
            // and library columns 1 to 8 give 1 + 5 - 10 = -4 and ((1 + 8 - 1) >> 1) - 8 = -4, so
            // offsetX is 0.
            int offsetX = 1 + (width >> 1) - width - (((1 + info.GetLeft() - info.GetRight()) >> 1) - info.GetLeft());
            // Same centring on rows, using the height and the library top and bottom.
            int offsetY = 1 + (height >> 1) - height - (((1 + info.GetTop() - info.GetBottom()) >> 1) - info.GetTop());
            target.EnlargeBorder(2);
            // Both reference borders are sized from offsetX and the width difference, which leaves
            // room to read two columns past each side of the shifted window.
            reference.EnlargeBorder(2 - offsetX);
            reference.EnlargeBorder(2 + width + offsetX - referenceWidth);
            // Rows are handled from height - 1; referenceRow is the matching reference row after
            // the vertical shift.
            int lastRow = height - 1;
            int referenceRow = lastRow + offsetY;
            // The second rectangle carries byte offsets of target rows lastRow + 1 and lastRow and
            // reference rows referenceRow + 1 and referenceRow. The final argument is row
            // referenceRow - 1, and every reference offset is shifted by offsetX.
            this.ApplyRegionRefinement(
                target,
                reference,
                new SelneNo.Rectangle(offsetX, width, lastRow, referenceRow),
                new SelneNo.Rectangle(
                    target.GetByteOffset(lastRow + 1),
                    target.GetByteOffset(lastRow),
                    reference.GetByteOffset(referenceRow + 1) + offsetX,
                    reference.GetByteOffset(referenceRow) + offsetX),
                reference.GetByteOffset(referenceRow - 1) + offsetX);
        }
    }

    /// <summary>
    /// Runs ReadRegionBits over the whole raster from its last row, passing offsets of that row and
    /// the next two indices up. The border is enlarged by 3 first, because rows lastRow + 1 and
    /// lastRow + 2 lie outside the bitmap's own rows.
    /// </summary>
    protected virtual void ProcessPairs(GrayscaleRaster raster)
    {
        lock (raster)
        {
            raster.EnlargeBorder(3);
            int lastRow = raster.GetHeight() - 1;
            this.ReadRegionBits(raster, raster.GetWidth(), lastRow, raster.GetByteOffset(lastRow + 2), raster.GetByteOffset(lastRow + 1), raster.GetByteOffset(lastRow));
        }
    }

    /// <summary>
    /// Code the position of a placed shape relative to the previous one
    /// </summary>
    protected virtual void UpdateBounds(ShapeBounds2 bounds, int height, int width)
    {
        if (!this.GetGotStartRecord())
        {
            throw new SystemException(StringDecoder.DecodeString(312517022));
        }
        int bottom = 0;
        int left = 0;
        int top = 0;
        int right = 0;
        // On encode the bounds are made 1-based and the right and top edges are derived from the
        // size; on decode these stay zero until the deltas arrive.
        if (this.GetEncoding())
        {
            left = bounds.GetLeft() + 1;
            bottom = bounds.GetBottom() + 1;
            right = left + width - 1;
            top = bottom + height - 1;
        }
        // On encode the flag is true when the shape starts left of the previous one, which selects
        // new-row coding; in both directions the returned bit picks the branch.
        if (this.DecodeBitcell(left < this.lastLeft, this.offsetTypeDist))
        {
            // For a new row, left is coded from the previous row's first left and top from the
            // previous row's bottom. With lastRowLeft 10, lastRowBottom 50, deltas -3 and -5,
            // height 8 and width 4, decoding gives left 7, top 45, right 10 and bottom 38.
            int deltaX = this.ReadShapeIndex(left - this.lastRowLeft, this.relLocXLast);
            int deltaY = this.ReadShapeIndex(top - this.lastRowBottom, this.relLocYLast);
            if (!this.GetEncoding())
            {
                left = this.lastRowLeft + deltaX;
                top = this.lastRowBottom + deltaY;
                right = left + width - 1;
                bottom = top - height + 1;
            }
            // The row's first shape becomes the reference for the next row and the next shape, and
            // the median history restarts at its bottom.
            this.lastRowLeft = left;
            this.lastLeft = left;
            this.lastRight = right;
            this.lastRowBottom = bottom;
            this.lastBottom = bottom;
            this.FillShortList(bottom);
        }
        else
        {
            // In the same row, left is coded from the previous right edge and bottom from the
            // running baseline. With lastRight 20, lastBottom 38, deltas 2 and 1, and width 5,
            // decoding gives left 22, bottom 39 and right 26.
            int deltaX = this.ReadShapeIndex(left - this.lastRight, this.relLocXCurrent);
            int deltaY = this.ReadShapeIndex(bottom - this.lastBottom, this.relLocYCurrent);
            if (!this.GetEncoding())
            {
                left = this.lastRight + deltaX;
                bottom = this.lastBottom + deltaY;
                right = left + width - 1;
            }
            this.lastLeft = left;
            this.lastRight = right;
            // After the row reset above, a bottom of 39 gives the list 38, 39, 38, so lastBottom
            // stays 38.
            this.lastBottom = this.MedianOfLast3(bottom);
        }
        if (!this.GetEncoding())
        {
            // Decoded edges are returned 0-based, undoing the +1 of the encode path.
            bounds.SetBottom(bottom - 1);
            bounds.SetLeft(left - 1);
        }
    }

    /// <summary>
    /// Rebuilds the library from the inherited shapes. Shape i takes slot i in both maps and its
    /// content bounds go into libinfo; with a count of 0 all three lists end empty.
    /// </summary>
    protected virtual void LoadShapes(ShapeDictionary dictionary)
    {
        int count = dictionary.GetInheritedShapes();
        this.shape2libRenamedField.Clear();
        this.GetLib2Shape().Clear();
        this.libinfo.Clear();
        int index = 0;
        while (index < count)
        {
            int shapeIndex = index;
            this.shape2libRenamedField.Add(shapeIndex);
            this.GetLib2Shape().Add(shapeIndex);
            SceneNode2 node = dictionary.GetShape(index);
            this.libinfo.Add(node.Bitmap().GetContentBounds());
            index++;
        }
    }

    /// <summary>
    /// Store the value and return the median of the last three bottom values
    /// </summary>
    protected virtual int MedianOfLast3(int value)
    {
        int median;
        // The write index cycles through 1, 2 and 0, so the newest value overwrites the oldest.
        this.shortListPos++;
        if (this.shortListPos == 3)
        {
            this.shortListPos = 0;
        }
        this.shortList[this.shortListPos] = value;
        // The comparisons find the middle value without sorting. Entries 5, 2 and 9 fail the first
        // test, pass 5 <= 9, and return 5.
        if (this.shortList[0] < this.shortList[1])
        {
            if (this.shortList[0] >= this.shortList[2])
            {
                return this.shortList[0];
            }
            if (this.shortList[1] < this.shortList[2])
            {
                median = this.shortList[1];
            }
            else
            {
                median = this.shortList[2];
            }
        }
        else if (this.shortList[0] <= this.shortList[2])
        {
            median = this.shortList[0];
        }
        else if (this.shortList[1] < this.shortList[2])
        {
            median = this.shortList[2];
        }
        else
        {
            median = this.shortList[1];
        }
        return median;
    }

    /// <summary>
    /// Dictionaries accept only kinds 0, 2, 5, 9, 10 and 11; any other kind, including the
    /// placement kinds, throws ArgumentException.
    /// </summary>
    private void ApplyDictionaryMode(ShapeDictionary dictionary, int kind, GrayscaleRaster raster, SceneNode2 node)
    {
        switch (kind)
        {
            case 0:
                {
                    this.ResetState(dictionary);
                    this.UpdateRefinement();
                    if (this.GetEncoding())
                    {
                        return;
                    }
                    // On decode the library is rebuilt from the inherited shapes after the reset.
                    this.LoadShapes(dictionary);
                    return;
                }
            case 2:
                {
                    // Kind 2 codes the bitmap with mode 4 and then runs ProcessPairs over it.
                    this.WriteBitcell(raster, 4);
                    this.ProcessPairs(raster);
                    return;
                }
            case 5:
                {
                    this.RefineDictionaryShape(dictionary, raster, node);
                    return;
                }
            case 10:
                {
                    // The comment is replaced by what NormalizeName returns for it.
                    dictionary.SetComment(this.NormalizeName(dictionary.GetComment()));
                    return;
                }
            case 9:
                {
                    this.ResetOrProcessShape(dictionary);
                    return;
                }
            default:
                {
                    throw new ArgumentException(StringDecoder.DecodeString(312517054));
                }
            case 11:
                {
                    return;
                }
        }
    }

    /// <summary>
    /// After a start record only the coding contexts are reset; before one, the dictionary goes to
    /// ProcessShape.
    /// </summary>
    private void ResetOrProcessShape(ShapeDictionary dictionary)
    {
        if (this.GetGotStartRecord())
        {
            this.ResetContexts();
        }
        else
        {
            this.ProcessShape(dictionary);
        }
    }

    /// <summary>
    /// Reads a library slot and, on decode, resolves it to the parent shape index through the
    /// lib-to-shape list. The raster is then coded with region mode 4 at the slot's content size
    /// and refined against the parent bitmap.
    /// </summary>
    private void RefineDictionaryShape(ShapeDictionary dictionary, GrayscaleRaster raster, SceneNode2 node)
    {
        int index = this.ReadShapeValue(node.Parent(), dictionary);
        if (!this.GetEncoding())
        {
            node.SetParent(Convert.ToInt32(this.GetLib2Shape()[index]));
        }
        GrayscaleRaster reference = dictionary.GetShape(node.Parent()).Bitmap();
        Bounds2 info = this.libinfo[index];
        this.ProcessRegion(raster, 1 + info.GetLeft() - info.GetRight(), 1 + info.GetTop() - info.GetBottom(), 4);
        this.ProcessBlock(raster, reference, node.Parent());
    }

    /// <summary>
    /// On encode the caller's node is kept, or created when null. On decode a new node with the
    /// given parent is always created and any node passed in is dropped. The raster is that node's
    /// bitmap.
    /// </summary>
    private void PrepareNode(ref SceneNode2 node, out GrayscaleRaster raster, int parent)
    {
        if (this.GetEncoding())
        {
            if (node == null)
            {
                node = new SceneNode2();
            }
        }
        else
        {
            node = new SceneNode2().CreateNew(parent);
        }
        raster = node.Bitmap();
    }

    /// <summary>
    /// Creates bounds only when none were passed, so a caller's object is updated in place.
    /// </summary>
    private void PrepareBounds(ref ShapeBounds2 bounds)
    {
        if (bounds == null)
        {
            bounds = new ShapeBounds2();
        }
    }

    /// <summary>
    /// Keeps decoded results in the block; on encode it does nothing. Bitmap kinds add the shape
    /// with library slot -1, and register replaces that with a new slot. Kinds 2 and 5 return with
    /// placed false, kind 7 adds only bounds, and kinds 0 and 9 to 11 add nothing.
    /// </summary>
    private void StoreResult(int operation, BlockIndex block, SceneNode2 node, ShapeBounds2 bounds, SceneNode2 current, bool register, bool placed, ShapeBounds2 currentBounds)
    {
        if (!this.GetEncoding())
        {
            switch (operation)
            {
                default:
                    {
                        return;
                    }
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 8:
                    {
                        if (node != null)
                        {
                            current = current.Copy();
                        }
                        int index = block.AddShape(current);
                        this.MapShapeToLib(index, -1);
                        if (register)
                        {
                            this.RegisterShape(index, current);
                        }
                        if (!placed)
                        {
                            return;
                        }
                        // The shape number is set before copying, so when currentBounds is the
                        // caller's object the copy carries it.
                        currentBounds.SetShapeNumber(index);
                        if (bounds != null)
                        {
                            currentBounds = bounds.Copy();
                        }
                        block.AddItem(currentBounds);
                        return;
                    }
                case 7:
                    {
                        break;
                    }
            }
            if (bounds != null)
            {
                currentBounds = bounds.Copy();
            }
            block.AddItem(currentBounds);
        }
    }

    /// <summary>
    /// Handles block kinds 4 to 11 and returns the placed flag, which kinds 5, 7, 9, 10 and 11
    /// leave unchanged; any other kind throws ArgumentException.
    /// </summary>
    private bool DispatchRefinement(int operation, BlockIndex block, bool placed, GrayscaleRaster raster, ShapeBounds2 bounds, SceneNode2 node, ref bool register)
    {
        switch (operation)
        {
            case 4:
                {
                    placed = this.RefinePlacedShape(block, raster, bounds, node, out register);
                    break;
                }
            case 5:
                {
                    this.RefineRegion(block, raster, node, out register);
                    break;
                }
            case 6:
                {
                    placed = this.RefineAndPlaceShape(block, raster, bounds, node);
                    break;
                }
            case 7:
                {
                    this.PlaceStoredShape(block, bounds);
                    break;
                }
            case 8:
                {
                    placed = this.DecodeCellRecord(raster, bounds);
                    break;
                }
            case 10:
                {
                    block.SetComment(this.NormalizeName(block.GetComment()));
                    break;
                }
            case 9:
                {
                    this.ResetOrProcessShape(block);
                    break;
                }
            case 11:
                {
                    break;
                }
            default:
                {
                    throw new ArgumentException(StringDecoder.DecodeString(312516935));
                }
        }
        return placed;
    }

    /// <summary>
    /// Codes a bitmap with mode 3 and then its position; the shape is placed but not added to the
    /// library.
    /// </summary>
    private bool DecodePlacedCell(GrayscaleRaster raster, ShapeBounds2 bounds)
    {
        bool placed = true;
        this.WriteBitcell(raster, 3);
        this.ProcessPairs(raster);
        this.UpdateBounds(bounds, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Codes a mode 4 bitmap with no position, so the shape is registered but not placed.
    /// </summary>
    private void DecodeStoredShape(GrayscaleRaster raster, out bool register)
    {
        register = true;
        this.WriteBitcell(raster, 4);
        this.ProcessPairs(raster);
    }

    /// <summary>
    /// Codes a mode 4 bitmap and then its position, so the shape is both registered and placed.
    /// </summary>
    private bool DecodePlacedShape(GrayscaleRaster raster, ShapeBounds2 bounds, out bool register)
    {
        register = true;
        bool placed = true;
        this.WriteBitcell(raster, 4);
        this.ProcessPairs(raster);
        this.UpdateBounds(bounds, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Follows the same steps as DecodePlacedCell, but the position goes through ApplyCellRecord
    /// instead of UpdateBounds.
    /// </summary>
    private bool DecodeCellRecord(GrayscaleRaster raster, ShapeBounds2 bounds)
    {
        bool placed = true;
        this.WriteBitcell(raster, 3);
        this.ProcessPairs(raster);
        this.ApplyCellRecord(bounds, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Refines against a library shape and then codes its position; the result is registered and
    /// placed.
    /// </summary>
    private bool RefinePlacedShape(BlockIndex block, GrayscaleRaster raster, ShapeBounds2 bounds, SceneNode2 node, out bool register)
    {
        bool placed = true;
        register = true;
        int index = this.ReadShapeValue(node.Parent(), block);
        if (!this.GetEncoding())
        {
            node.SetParent(Convert.ToInt32(this.GetLib2Shape()[index]));
        }
        GrayscaleRaster reference = block.GetShape(node.Parent()).Bitmap();
        Bounds2 info = this.libinfo[index];
        this.ProcessRegion(raster, 1 + info.GetLeft() - info.GetRight(), 1 + info.GetTop() - info.GetBottom(), 4);
        this.ProcessBlock(raster, reference, index);
        this.UpdateBounds(bounds, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Resets the block's placement state and codes the refinement flag; on decode it also reloads
    /// the library from the block's inherited shapes.
    /// </summary>
    private void ResetForBlock(BlockIndex block)
    {
        this.ResetState(block);
        this.UpdateRefinement();
        if (!this.GetEncoding())
        {
            this.LoadShapes(block);
        }
    }

    /// <summary>
    /// After a start record only the contexts are reset; before one, the block goes to
    /// ProcessShape.
    /// </summary>
    private void ResetOrProcessShape(BlockIndex block)
    {
        if (this.GetGotStartRecord())
        {
            this.ResetContexts();
        }
        else
        {
            this.ProcessShape(block);
        }
    }

    /// <summary>
    /// Follows the same steps as RefinePlacedShape but sets no register flag, so the result is
    /// placed but not added to the library.
    /// </summary>
    private bool RefineAndPlaceShape(BlockIndex block, GrayscaleRaster raster, ShapeBounds2 bounds, SceneNode2 node)
    {
        bool placed = true;
        int index = this.ReadShapeValue(node.Parent(), block);
        if (!this.GetEncoding())
        {
            node.SetParent(Convert.ToInt32(this.GetLib2Shape()[index]));
        }
        GrayscaleRaster reference = block.GetShape(node.Parent()).Bitmap();
        Bounds2 info = this.libinfo[index];
        this.ProcessRegion(raster, 1 + info.GetLeft() - info.GetRight(), 1 + info.GetTop() - info.GetBottom(), 4);
        this.ProcessBlock(raster, reference, index);
        this.UpdateBounds(bounds, raster.GetHeight(), raster.GetWidth());
        return placed;
    }

    /// <summary>
    /// Places an existing library shape without coding a bitmap. Left and bottom shift by the
    /// content's low edges before UpdateBounds and shift back afterwards, so left 100 with a
    /// content right edge of 3 is coded as 103 and restored to 100.
    /// </summary>
    private void PlaceStoredShape(BlockIndex block, ShapeBounds2 bounds)
    {
        int index = this.ReadShapeValue(bounds.GetShapeNumber(), block);
        if (!this.GetEncoding())
        {
            bounds.SetShapeNumber(Convert.ToInt32(this.GetLib2Shape()[index]));
        }
        Bounds2 info = this.libinfo[index];
        // On decode UpdateBounds overwrites left and bottom, so the later subtraction turns the
        // coded content position into the bitmap origin.
        bounds.SetLeft(bounds.GetLeft() + info.GetRight());
        bounds.SetBottom(bounds.GetBottom() + info.GetBottom());
        this.UpdateBounds(bounds, 1 + info.GetTop() - info.GetBottom(), 1 + info.GetLeft() - info.GetRight());
        bounds.SetLeft(bounds.GetLeft() - info.GetRight());
        bounds.SetBottom(bounds.GetBottom() - info.GetBottom());
    }

    /// <summary>
    /// Refines against a library shape without coding a position, so the result is registered but
    /// not placed.
    /// </summary>
    private void RefineRegion(BlockIndex block, GrayscaleRaster raster, SceneNode2 node, out bool register)
    {
        register = true;
        int index = this.ReadShapeValue(node.Parent(), block);
        if (!this.GetEncoding())
        {
            node.SetParent(Convert.ToInt32(this.GetLib2Shape()[index]));
        }
        GrayscaleRaster reference = block.GetShape(node.Parent()).Bitmap();
        Bounds2 info = this.libinfo[index];
        this.ProcessRegion(raster, 1 + info.GetLeft() - info.GetRight(), 1 + info.GetTop() - info.GetBottom(), 4);
        this.ProcessBlock(raster, reference, index);
    }
}
