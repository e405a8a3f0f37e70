/*
 * Decodes the tiles of one AV1 tile group into per-frame mode-info arrays and reconstructed
 * samples. DecodeTile reads the group header and reallocates the frame arrays. It then gives each
 * tile its bounds and byte budget and calls DecodeTileData, which walks superblocks in raster
 * order. Each superblock goes through ClearCdefIndices, InitializeAvailability,
 * ReadLoopRestoration and the recursive DecodePartition, whose leaves reach DecodeBlock. There,
 * mode info, palette indices and transform sizes are read, prediction and residual run, and
 * per-4-sample-unit results are written back for later neighbour contexts. State is shared through
 * the current node's FrameHeader, the ModelState tile and gridTable.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Avif;

/// <summary>
/// Holds the lookup tables for transform types, loop-restoration parameters and transform depth. It
/// also keeps the one symbolReader through which every entropy-coded element below is read. The
/// same instance decodes every tile of a group, so per-tile values are reset by DecodeTileData.
/// </summary>
internal sealed class AvifTileDecoder : TileDecodingContext
{
    /// <summary>
    /// Maps a transform-size index to a block-size index; UpdateTxContext uses that block's width
    /// and height in units to decide how many context entries a transform covers.
    /// </summary>
    private static readonly int[] txBlockSizes;
    /// <summary>
    /// Indexed by set number and by pass times two; ReadLoopRestorationUnit reads column i*2 as the
    /// radius of pass i, and a zero radius means that pass's value is not coded.
    /// </summary>
    private static readonly int[,] sgrParams;
    private readonly TruncatedBinaryDecoder symbolReader;
    private readonly AvifImage image;
    private readonly GridTable gridTable;
    /// <summary>
    /// Only BitPosition is used, to measure how many bytes the tile-group header took.
    /// </summary>
    private readonly BitStreamReader bitStream;
    private readonly AvifDecodeContext decodeContext;
    /// <summary>
    /// Indexed by block size; ReadTxSize copies the entry into actb.
    /// </summary>
    private readonly byte[] maxTxDepth;
    /// <summary>
    /// The three inter sets map the symbol from GetTxTypeContext to the stored transform-type
    /// flags; ComputeTxType picks the set from the TxType value that GetTxType returns.
    /// </summary>
    private readonly byte[] interTxTypeSet1;
    private readonly byte[] interTxTypeSet2;
    private readonly byte[] interTxTypeSet3;
    /// <summary>
    /// Intra counterparts of the inter sets, indexed by the symbol from GetIntraModeContext.
    /// </summary>
    private readonly byte[] intraTxTypeSet1;
    private readonly byte[] intraTxTypeSet2;
    /// <summary>
    /// Per-tap parameters for taps 0 to 2: K is the subexponential parameter, Min and Max bound the
    /// value, and Mid is the starting reference that DecodeTileData puts into the tile's Cube.
    /// </summary>
    private readonly byte[] wienerTapsK;
    private readonly byte[] wienerTapsMax;
    private readonly sbyte[] wienerTapsMid;
    private readonly sbyte[] wienerTapsMin;
    /// <summary>
    /// Two-entry ranges and starting references for the self-guided values. Mid seeds the tile's
    /// Grid, and Min and Max bound both DecodeSignedSubexpWithRef and the clamp on a derived second
    /// value.
    /// </summary>
    private byte[] sgrprojXqdMax;
    private sbyte[] sgrprojXqdMid;
    private sbyte[] sgrprojXqdMin;

    /// <summary>
    /// Декодирует один тайл AV1. Возвращает объект <see cref="GridTable"/>.
    /// </summary>
    public GridTable DecodeTile(int tileSize)
    {
        // All frame-wide state lives on the FrameHeader owned by the current node. On entry,
        // tileSize is the byte count of the whole group, header included.
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        // Total tile count of the frame. The tile loop below treats bizp as tiles per row:
        // dividing the index by it gives the row into bizn, and the remainder gives the column
        // into bizm.
        gridTable.Width = checked(frame.akly.bizp * frame.akly.bizs);
        // Remembered so that the bytes spent on the group header can be taken off the budget after
        // alignment.
        long startPosition = checked((long)bitStream.BitPosition());
        gridTable.awli = false;
        // The flag bit is present only when the frame has more than one tile; with a single tile
        // awli stays false and nothing is read.
        if (gridTable.Width > 1)
        {
            gridTable.awli = BitReader.biza(1) != 0u;
        }
        // Without the flag the group spans every tile, so Depth is the first index 0 and Height
        // the last, Width minus one.
        if (gridTable.Width == 1 || !gridTable.awli)
        {
            gridTable.Depth = 0;
            gridTable.Height = checked(gridTable.Width - 1);
        }
        else
        {
            // Start and end indices are each read with bizq plus bizt bits; for example, with 2
            // bits and 4 tiles, the values 1 and 3 select tiles 1 to 3.
            uint bits = checked(frame.akly.bizq + frame.akly.bizt);
            gridTable.Depth = checked((int)BitReader.biza((int)bits));
            gridTable.Height = checked((int)BitReader.biza((int)bits));
            // Requires start ≤ end < tile count; anything else stops decoding with
            // InvalidDataException before any array is allocated.
            if (gridTable.Depth < 0 || gridTable.Height < gridTable.Depth || gridTable.Height >= gridTable.Width)
            {
                throw new InvalidDataException("Tile group start or end index is out of range.");
            }
        }
        // Tile data starts on a byte boundary, so the header length is measured after alignment; a
        // 13-bit header counts as 2 bytes and tileSize drops by 2.
        AlignToByte();
        long headerBytes = checked((long)bitStream.BitPosition() - startPosition) / 8L;
        tileSize = checked(tileSize - (int)headerBytes);
        // Sized from the last row and column boundaries plus a 32-unit margin and one more entry,
        // because DecodeBlock writes a block's full bw4 by bh4 footprint without clipping it to
        // the frame.
        int rows = checked(frame.akly.bizn[frame.akly.bizn.Length - 1] + 32);
        int cols = checked(frame.akly.bizm[frame.akly.bizm.Length - 1] + 32);
        // Each call replaces these arrays, so mode info from an earlier tile group is gone. They
        // are indexed by row and column in 4-sample units, some with an extra leading or trailing
        // index.
        checked
        {
            frame.aksu(new int[rows + 1, cols + 1]);
            frame.akns = new int[rows + 1, cols + 1];
            frame.akso(new int[rows + 1, cols + 1, 2]);
            frame.aksy(new int[rows + 1, cols + 1]);
            frame.aksw(new int[rows + 1, cols + 1]);
            frame.akta(new int[rows + 1, cols + 1, 2]);
            frame.akss(new int[rows + 1][][][]);
            frame.aktq(new int[rows + 1, cols + 1]);
            frame.akto(new int[rows + 1, cols + 1]);
            frame.aktm(new byte[rows + 1, cols + 1]);
            frame.aktk(new int[rows + 1, cols + 1]);
            frame.akti(new int[rows + 1, cols + 1]);
            frame.aksq(new int[rows + 1, cols + 1]);
            frame.aktc(new int[2, rows + 1, cols + 1]);
            frame.akte(new short[2, rows + 1, cols + 1][]);
            frame.aktu(new int[3, rows + 1, cols + 1]);
            frame.aktw(new int[3, rows + 1, cols + 1, 2][]);
            frame.akty(new int[3, rows + 1, cols + 1, 2]);
            frame.akua(new int[3, rows + 1, cols + 1]);
            frame.aktg(new int[rows + 1, cols + 1, 4]);
            gridTable.Grid = new BlockContext[rows + 1, cols + 1];
            gridTable.awle = new sbyte[rows + 1, cols + 1];
        }
        // The jagged array from aksr() gets three three-element arrays per unit; DecodeBlock later
        // replaces entry 0, and entry 1 for compound blocks, with the block's vectors.
        for (int row = 0; row < checked(rows + 1); row++)
        {
            frame.aksr()[row] = new int[checked(cols + 1)][][];
            for (int col = 0; col < checked(cols + 1); col++)
            {
                frame.aksr()[row][col] = new int[3][];
                for (int i = 0; i < 3; i++)
                {
                    frame.aksr()[row][col][i] = new int[3];
                }
            }
        }
        checked
        {
            // Given 64 extra in each dimension and the plane count buea.Mode, which every plane
            // loop in this class uses as its bound.
            Options.anct().bpuy(frame.akln.pik + 64, frame.akln.pij + 64, image.GetImageInfo().ascg().buea.Mode);
        }
        // Holds the transform size of each reconstructed unit per plane; TransformBlock fills it
        // using subsampled row and column.
        frame.aknd = new int[(int)image.GetImageInfo().ascg().buea.Mode, frame.akln.pij, frame.akln.pik];
        // Indexed by absolute tile index, so slots before the group's start stay null.
        gridTable.Tables = new ModelState[checked(gridTable.Height + 1)];
        // These fields of the shared decoder state get fresh eight-slot arrays for each tile
        // group.
        DecoderState4 state = Options.andb();
        state.SetFlags(new bool[8]);
        state.SetColorTable(new uint[8]);
        state.SetIndexSetA(new OffsetBuffer<int>(8, 3, false));
        state.SetIndexSetB(new OffsetBuffer<int>(8, 3, false));
        state.SetIndexSetC(new OffsetBuffer<int>(8, 3, false));
        state.SetIndexSetD(new OffsetBuffer<int>(8, 3, false));
        state.SetIndexSetE(new OffsetBuffer<int>(8, 3, false));
        state.SetCodeLengths(new int[8]);
        state.SetSymbolOrder(new int[8]);
        state.SetRawBuffer(new byte[8]);
        state.SetScratchBuffer(new byte[8]);
        state.SetOutputBuffer(new byte[8]);
        state.SetWeights(new uint[8]);
        state.SetTailBuffer(new byte[8]);
        state.SetPixelGrid(new byte[8, 8]);
        state.SetTree(new VolumeTileCache<int>(8, 4, frame.akln.pij, frame.akln.pim, 1, false, false, true));
        state.SetVolumeA(new int[8, frame.aknh, frame.akng]);
        state.SetVolumeD(new int[8, frame.aknh, frame.akng]);
        state.SetVolumeB(new int[8, frame.aknh, frame.akng, 4]);
        state.SetVolumeC(new uint[8, 8, 6]);
        // The tile index is kept in the shared node's Depth rather than in a local, because both
        // frame mode-info readers use it to pick the above-context row. It must be advanced after
        // each tile.
        image.GetImageInfo().asch().Depth = gridTable.Depth;
        while (image.GetImageInfo().asch().Depth <= gridTable.Height)
        {
            int tileIndex = image.GetImageInfo().asch().Depth;
            ModelState tile = new ModelState();
            int tileRow = tileIndex / frame.akly.bizp;
            int tileCol = tileIndex % frame.akly.bizp;
            // The last tile of the group has no size field and takes whatever budget remains; the
            // others code their size minus one in bizu bytes. With 500 bytes left, bizu 4 and a
            // coded 99, Limit is 100 and 396 bytes remain.
            if (tileIndex == gridTable.Height)
            {
                tile.Limit = checked((uint)tileSize);
            }
            else
            {
                tile.clgo = BitReader.bizc(frame.akly.bizu);
                tile.Limit = checked(tile.clgo + 1u);
                tileSize = checked(tileSize - (int)(tile.Limit + frame.akly.bizu));
            }
            // Row bounds come from bizn and column bounds from bizm; DecodeTileData walks rows
            // from MinValue to MaxValue and columns from LowBound to HighBound. The cursor starts
            // at akls.cdpq and ReadDeltaQIndex moves it.
            tile.SetMinValue(frame.akly.bizn[tileRow]);
            tile.SetMaxValue(frame.akly.bizn[checked(tileRow + 1)]);
            tile.SetLowBound(frame.akly.bizm[tileCol]);
            tile.SetHighBound(frame.akly.bizm[checked(tileCol + 1)]);
            tile.SetCursor(frame.akls.cdpq);
            // apcy receives the tile's byte limit before the tile is decoded and apcz runs after
            // it, so the pair brackets exactly one tile.
            Options.ancb.apcy(checked((int)tile.Limit));
            gridTable.Tables[tileIndex] = DecodeTileData(tile);
            Options.ancb.apcz();
            LinkedNode node = image.GetImageInfo().asch();
            node.Depth = checked(node.Depth + 1);
        }
        // Runs only when this group ends with the frame's last tile, so these frame-level steps
        // follow the decoding of all tiles.
        if (gridTable.Height == checked(gridTable.Width - 1))
        {
            if (!frame.akmn)
            {
                Options.andh();
            }
            fh result = Options.andg(image.GetImageInfo().ascg(), gridTable, frame, Options.andb());
            gridTable.awld = result;
            image.GetImageInfo().asci().bhfp(0u);
        }
        return gridTable;
    }

    /// <summary>
    /// Builds the tile's ReadyFlags for one superblock of size units at (row, col). For each plane,
    /// row -1 and column -1 record whether samples above and to the left exist. The interior starts
    /// false so that TransformBlock can mark units as it reconstructs them. Indices run from -1 to
    /// one past the plane's superblock size, and the grid is sized by the largest plane.
    /// </summary>
    public void InitializeAvailability(int row, int col, int size, ModelState tile)
    {
        int planes = image.GetImageInfo().ascg().buea.Mode;
        // Units left to the tile's right and bottom edges; border samples beyond them are marked
        // unavailable. For example, a 16-unit superblock with 10 columns left marks above cells -1
        // to 9 true.
        long colsLeft = checked(tile.GetHighBound() - col);
        long rowsLeft = checked(tile.GetMaxValue() - row);
        int maxRows = 0;
        int maxCols = 0;
        for (int plane = 0; plane < planes; plane++)
        {
            // Only planes after the first are subsampled; throughout this class ColorDepth acts as
            // the horizontal shift and Flags as the vertical one.
            int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
            int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
            maxCols = Math.Max(maxCols, size >> subX);
            maxRows = Math.Max(maxRows, size >> subY);
        }
        tile.ReadyFlags = new Grid3D<bool>(planes, maxRows, maxCols, 1, false, false);
        for (int plane = 0; plane < planes; plane++)
        {
            int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
            int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
            int availableCols = checked((int)(colsLeft >> subX));
            int availableRows = checked((int)(rowsLeft >> subY));
            int planeRows = size >> subY;
            int planeCols = size >> subX;
            for (int y = -1; y <= planeRows; y++)
            {
                for (int x = -1; x <= planeCols; x++)
                {
                    // The top border row, including the corner at column -1, is available up to
                    // the tile's right edge; the left border column is available down to the
                    // tile's bottom edge.
                    if (y < 0 && x < availableCols)
                    {
                        tile.ReadyFlags[plane, y, x] = true;
                    }
                    else if (x < 0 && y < availableRows)
                    {
                        tile.ReadyFlags[plane, y, x] = true;
                    }
                    else
                    {
                        tile.ReadyFlags[plane, y, x] = false;
                    }
                }
            }
            // After the loop, the left border cell just below the superblock is forced false, so
            // the bottom-left corner below the superblock reads as unavailable.
            tile.ReadyFlags[plane, size >> subY, -1] = false;
        }
    }

    /// <summary>
    /// Decodes the partition tree of one square block at (row, col) in units, whose block-size
    /// index is size. It calls DecodeBlock on the leaves in coding order and recurses for four-way
    /// splits. It returns null and decodes nothing when the origin lies outside the frame, which is
    /// how the quadrants of edge superblocks are dropped.
    /// </summary>
    public GridNode DecodePartition(int row, int col, int size, ModelState tile, GridNode parent)
    {
        GridNode node = new GridNode();
        node.Grid = tile;
        node.ParentCell = parent;
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        if (row >= frame.aknh || col >= frame.akng)
        {
            return null;
        }
        // Above and left availability are stored on node, which the partition readers below
        // receive.
        node.IsVisible = tile.IsInWindow(checked(row - 1), col) > 0;
        node.bnta = tile.IsInWindow(row, checked(col - 1)) > 0;
        // half is half the block's width in units and quarter is half of that; for a 16-unit block
        // they are 8 and 4.
        int half = LookupTables.GetByteTable03()[size] >> 1;
        int quarter = half >> 1;
        // Whether the bottom half (hasRows) and the right half (hasCols) start inside the frame
        // decides which partition symbol, if any, is read.
        bool hasRows = checked(row + half) < frame.aknh;
        bool hasCols = checked(col + half) < frame.akng;
        // Block-size indices below 3 take Source 0 without reading a symbol.
        if (size < 3)
        {
            node.Source = (Surface)0;
        }
        else if (hasRows && hasCols)
        {
            node.Source = (Surface)symbolReader.GetDirectionalContextC(node, size, row, col);
        }
        else if (hasCols)
        {
            // When only the right half is inside, a single value picks a four-way split or Source
            // 1. Source 1 codes top and bottom halves, and only the top is decoded here because
            // hasRows is false.
            node.Rows = symbolReader.GetDirectionalContextB(node, size, row, col);
            node.Source = (Surface)(node.Rows > 0 ? 3 : 1);
        }
        else if (hasRows)
        {
            // When only the bottom half is inside, the value picks a four-way split or Source 2,
            // whose right half is then skipped because hasCols is false.
            node.Columns = symbolReader.GetDirectionalContextA(node, size, row, col);
            node.Source = (Surface)(node.Columns > 0 ? 3 : 2);
        }
        else
        {
            // When both halves lie outside the frame, a four-way split is forced so that the
            // recursion reaches blocks that fit.
            node.Source = (Surface)3;
        }
        // subSize is the piece size for this partition; splitSize is the four-way piece size, used
        // for the quarter pieces of the three-block shapes 4 to 7.
        int subSize = LookupTables.GetByteGrid01()[(int)node.Source, size];
        int splitSize = LookupTables.GetByteGrid01()[3, size];
        checked
        {
            // Each case decodes its blocks in coding order, and later blocks read context written
            // by earlier ones, so the calls within a case must keep this sequence.
            switch ((int)node.Source)
            {
                case 0:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    break;
                case 1:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    if (hasRows)
                    {
                        node.SetCellValue(DecodeBlock(row + half, col, subSize, node), row + half, col);
                    }
                    break;
                case 2:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    if (hasCols)
                    {
                        node.SetCellValue(DecodeBlock(row, col + half, subSize, node), row, col + half);
                    }
                    break;
                // The children of a four-way split are not stored on this node; they refer to it
                // only through ParentCell, and those starting outside the frame return null.
                case 3:
                    DecodePartition(row, col, subSize, tile, node);
                    DecodePartition(row, col + half, subSize, tile, node);
                    DecodePartition(row + half, col, subSize, tile, node);
                    DecodePartition(row + half, col + half, subSize, tile, node);
                    break;
                // Cases 4 to 7 each decode two quarter blocks and one half block: case 4 puts the
                // quarters on top, 5 on the bottom, 6 on the left and 7 on the right.
                case 4:
                    node.SetCellValue(DecodeBlock(row, col, splitSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row, col + half, splitSize, node), row, col + half);
                    node.SetCellValue(DecodeBlock(row + half, col, subSize, node), row + half, col);
                    break;
                case 5:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row + half, col, splitSize, node), row + half, col);
                    node.SetCellValue(DecodeBlock(row + half, col + half, splitSize, node), row + half, col + half);
                    break;
                case 6:
                    node.SetCellValue(DecodeBlock(row, col, splitSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row + half, col, splitSize, node), row + half, col);
                    node.SetCellValue(DecodeBlock(row, col + half, subSize, node), row, col + half);
                    break;
                case 7:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row, col + half, splitSize, node), row, col + half);
                    node.SetCellValue(DecodeBlock(row + half, col + half, splitSize, node), row + half, col + half);
                    break;
                // Case 8 decodes four strips stacked at quarter-height steps, and the default case
                // four strips side by side at quarter-width steps; the fourth strip is skipped
                // when it starts outside the frame.
                case 8:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row + quarter, col, subSize, node), row + quarter, col);
                    node.SetCellValue(DecodeBlock(row + quarter * 2, col, subSize, node), row + quarter * 2, col);
                    if (row + quarter * 3 < frame.aknh)
                    {
                        node.SetCellValue(DecodeBlock(row + quarter * 3, col, subSize, node), row + quarter * 3, col);
                    }
                    break;
                default:
                    node.SetCellValue(DecodeBlock(row, col, subSize, node), row, col);
                    node.SetCellValue(DecodeBlock(row, col + quarter, subSize, node), row, col + quarter);
                    node.SetCellValue(DecodeBlock(row, col + quarter * 2, subSize, node), row, col + quarter * 2);
                    if (col + quarter * 3 < frame.akng)
                    {
                        node.SetCellValue(DecodeBlock(row, col + quarter * 3, subSize, node), row, col + quarter * 3);
                    }
                    break;
            }
        }
        return node;
    }

    /// <summary>
    /// Decodes all superblocks of one tile in raster order and returns the same ModelState with its
    /// Cells filled. The tile's context tables and loop-restoration references are reset first so
    /// that nothing carries over from another tile.
    /// </summary>
    private ModelState DecodeTileData(ModelState tile)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        tile.SetSegment(gridTable);
        // InitializeLeftTables runs once per tile with the column count and aklz, while
        // InitializeRightTables runs at each superblock row with the row count and akna.
        tile.InitializeLeftTables(frame.akng, frame.aklz);
        // Four running offsets that ReadDeltaLf adjusts and DecodeBlock copies into aktf for every
        // unit.
        tile.Offsets = new int[4];
        int planes = (int)image.GetImageInfo().ascg().buea.Mode;
        tile.SetGrid(new int[planes, 2]);
        tile.SetCube(new int[planes, 2, 3]);
        // Every plane and pass starts from the mid values, which serve as the reference for the
        // tile's first restoration unit; each decoded unit then replaces them.
        for (int plane = 0; plane < planes; plane++)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                tile.GetGrid()[plane, pass] = sgrprojXqdMid[pass];
                for (int i = 0; i < 3; i++)
                {
                    tile.GetCube()[plane, pass, i] = wienerTapsMid[i];
                }
            }
        }
        // bufr chooses block-size index 15 or 12 as the superblock size. superblockMi is its width
        // in units and serves both as the loop step and as the size of the availability grid.
        int superblockSize = image.GetImageInfo().ascg().bufr ? 15 : 12;
        int superblockMi = LookupTables.GetByteTable03()[superblockSize];
        // Indexed by absolute row and column, so the array reaches the tile's far corner even
        // though only superblock origins are filled.
        tile.Cells = new ObjectRecord2[tile.GetMaxValue(), tile.GetHighBound()];
        // The arithmetic decoder's initialized flag is set false before the first superblock, and
        // the caller's value is restored after the last.
        bool wasInitialized = ArithmeticDecoder.GetInitialized();
        ArithmeticDecoder.SetInitialized(false);
        for (int row = tile.GetMinValue(); row < tile.GetMaxValue(); row = checked(row + superblockMi))
        {
            tile.InitializeRightTables(frame.aknh, frame.akna);
            for (int col = tile.GetLowBound(); col < tile.GetHighBound(); col = checked(col + superblockMi))
            {
                // Resetting IsEnabled per superblock lets the superblock's first block read delta
                // values; the mode-info readers clear it after that block.
                tile.IsEnabled = frame.aklk.bqwa;
                // CDEF indices are marked unread and availability is rebuilt before this
                // superblock's restoration units and partition tree are read.
                ClearCdefIndices(row, col);
                InitializeAvailability(row, col, superblockMi, tile);
                tile.Cells[row, col] = ReadLoopRestoration(row, col, superblockSize, tile, frame);
                DecodePartition(row, col, superblockSize, tile, null);
            }
        }
        ArithmeticDecoder.SetInitialized(wasInitialized);
        return tile;
    }

    /// <summary>
    /// Decodes one leaf block at (row, col) with block-size index size. It fills a BlockContext
    /// with position, chroma presence and neighbour availability, then reads mode info, palette
    /// indices and transform sizes. It publishes mode data per unit, predicts and reconstructs, and
    /// finally stores the remaining per-unit results that later blocks use as context.
    /// </summary>
    private BlockContext DecodeBlock(int row, int col, int size, GridNode node)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        EncodingState format = image.GetImageInfo().ascg().buea;
        BlockContext block = new BlockContext();
        block.header = node;
        // blueMask holds the row, greenMask the column and alphaMask the block size; the rest of
        // the class reads them under these names.
        block.blueMask = checked((uint)row);
        block.greenMask = checked((uint)col);
        block.alphaMask = checked((uint)size);
        int bw4 = LookupTables.GetByteTable03()[size];
        int bh4 = LookupTables.GetByteTable04()[size];
        // redMask says whether this block carries chroma. A block one unit tall under vertical
        // subsampling at an even row, or one unit wide under horizontal subsampling at an even
        // column, carries none; its odd-positioned neighbour does. With Flags 1 and bh4 1, row 6
        // gives 0 and row 7 gives 1 when there are several planes.
        if (bh4 == 1 && format.Flags > 0 && (block.blueMask & 1u) == 0u)
        {
            block.redMask = 0u;
        }
        else if (bw4 == 1 && format.ColorDepth > 0 && (block.greenMask & 1u) == 0u)
        {
            block.redMask = 0u;
        }
        else
        {
            block.redMask = (uint)(format.Mode > 1 ? 1 : 0);
        }
        // stride and width hold luma above and left availability; bitsPerPixel and height hold the
        // chroma versions.
        block.stride = (uint)(block.header.Grid.IsInWindow(checked(row - 1), col) > 0 ? 1 : 0);
        block.width = (uint)(block.header.Grid.IsInWindow(row, checked(col - 1)) > 0 ? 1 : 0);
        block.bitsPerPixel = block.stride;
        block.height = block.width;
        // A one-unit block that carries chroma also covers the unit before it, so chroma
        // availability is tested two units back; a block without chroma gets none.
        if (block.redMask > 0u)
        {
            if (format.Flags > 0 && bh4 == 1)
            {
                block.bitsPerPixel = (uint)(block.header.Grid.IsInWindow(checked(row - 2), col) > 0 ? 1 : 0);
            }
            if (format.ColorDepth > 0 && bw4 == 1)
            {
                block.height = (uint)(block.header.Grid.IsInWindow(row, checked(col - 2)) > 0 ? 1 : 0);
            }
        }
        else
        {
            block.bitsPerPixel = 0u;
            block.height = 0u;
        }
        // The reading order is fixed. Transform sizes depend on mode info, and ResetBlockContext
        // runs only when Quality, the value ReadSkip produced, is nonzero, clearing coefficient
        // contexts that no coefficients will update.
        block.colorSpace = ReadModeInfo(block);
        block.palette = ReadPaletteTokens(block.colorSpace);
        block.pixelReader = ReadBlockTxSize(block.colorSpace);
        if (block.colorSpace.Quality > 0)
        {
            ResetBlockContext(bw4, bh4, block);
        }
        CodecState mode = block.colorSpace;
        // A second reference above 0 means two vectors are stored per unit; entry 1 is written
        // only then.
        int isCompound = (int)mode.GetBuffer().agek[1] > 0 ? 1 : 0;
        // Mode data is stored over the whole footprint before prediction, because
        // ComputePrediction reads aksn for the block's own units.
        for (int y = 0; y < bh4; y++)
        {
            for (int x = 0; x < bw4; x++)
            {
                int r = checked(row + y);
                int c = checked(col + x);
                frame.akst()[r, c] = (int)mode.boac;
                // The chroma mode is stored only for blocks that carry chroma and whose first
                // reference is 0, the value the intra paths set.
                if ((int)mode.GetBuffer().agek[0] == 0 && block.redMask > 0u)
                {
                    frame.akns[r, c] = (int)mode.boab;
                }
                for (int i = 0; i < 2; i++)
                {
                    frame.aksn()[r, c, i] = (int)mode.GetBuffer().agek[i];
                }
                // For inter blocks (IsEnabled) the filter pair and vectors are stored; the
                // compound-type values from Encoder are skipped on the fast path.
                if (mode.IsEnabled)
                {
                    if (!mode.UseFastPath)
                    {
                        frame.aksx()[r, c] = mode.Encoder.csgc;
                        frame.aksv()[r, c] = mode.Encoder.csgd;
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        frame.aksz()[r, c, i] = mode.Pair[i];
                    }
                    for (int i = 0; i < checked(1 + isCompound); i++)
                    {
                        frame.aksr()[r][c][i] = mode.Scratch.GetSecondaryVectors()[i];
                    }
                }
            }
        }
        ComputePrediction(block, frame, Options.andb(), image.GetImageInfo().ascg());
        ReconstructResidual(block.colorSpace, block, frame, image.GetImageInfo().ascg());
        // After reconstruction each unit records the inter flag, skip values, transform size,
        // block size, segment id, delta offsets and its own copy of the palette colours;
        // GetPaletteCache and ReadSegmentId read these from later blocks.
        for (int y = 0; y < bh4; y++)
        {
            for (int x = 0; x < bw4; x++)
            {
                int r = checked(row + y);
                int c = checked(col + x);
                frame.aktp()[r, c] = mode.IsEnabled ? 1 : 0;
                frame.aktn()[r, c] = mode.Strength;
                frame.aktl()[r, c] = mode.Quality;
                frame.aktj()[r, c] = block.pixelReader.GetOptions().actd;
                frame.akth()[r, c] = (int)block.alphaMask;
                frame.aksp()[r, c] = mode.Options.bdmv;
                frame.aktb()[0, r, c] = mode.Mapper.clii;
                frame.aktb()[1, r, c] = mode.Mapper.clih;
                frame.aktd()[0, r, c] = new short[mode.Mapper.clii];
                frame.aktd()[1, r, c] = new short[mode.Mapper.clih];
                for (int i = 0; i < mode.Mapper.clii; i++)
                {
                    frame.aktd()[0, r, c][i] = mode.Mapper.clhx[i];
                }
                for (int i = 0; i < mode.Mapper.clih; i++)
                {
                    frame.aktd()[1, r, c][i] = mode.Mapper.clhv[i];
                }
                for (int i = 0; i < 4; i++)
                {
                    frame.aktf()[r, c, i] = block.header.Grid.Offsets[i];
                }
            }
        }
        return block;
    }

    /// <summary>
    /// Clears the above (per column) and left (per row) coefficient contexts over the block's
    /// footprint in each present plane; these are the arrays ReadCoefficients fills with level sums
    /// and DC categories. The range is shifted by subsampling: with subX 1, a block at column 6
    /// that is two units wide clears index 3 only.
    /// </summary>
    private void ResetBlockContext(int bw4, int bh4, BlockContext block)
    {
        for (int plane = 0; plane < checked(1u + 2u * block.redMask); plane++)
        {
            int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
            int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
            for (int x = checked((int)(block.greenMask >> subX)); x < checked((long)block.greenMask + bw4 >> subX); x++)
            {
                block.header.Grid.SecondCounts[plane, x] = 0u;
                block.header.Grid.clge[plane, x] = 0u;
            }
            for (int y = checked((int)(block.blueMask >> subY)); y < checked((long)block.blueMask + bh4 >> subY); y++)
            {
                block.header.Grid.RightCounts[plane, y] = 0u;
                block.header.Grid.LeftCounts[plane, y] = 0u;
            }
        }
    }

    /// <summary>
    /// akmw selects the intra-frame reader; other frames use the inter-frame reader, which can
    /// still produce intra blocks.
    /// </summary>
    private CodecState ReadModeInfo(BlockContext block)
    {
        if (image.GetImageInfo().asch().Owner.akmw)
        {
            return ReadIntraFrameModeInfo(block);
        }
        return ReadInterFrameModeInfo(block);
    }

    /// <summary>
    /// Reads mode info for a block in a frame taking the intra-frame path. First come the segment
    /// id and skip, in an order set by admf, then the CDEF index and delta values. Then either the
    /// fast path applies, with fixed inter-style values, or the intra modes, angles, CFL alphas,
    /// palette and filter-intra data are read.
    /// </summary>
    private CodecState ReadIntraFrameModeInfo(BlockContext block)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        CodecState mode = new CodecState();
        mode.SetContext(block);
        block.colorSpace = mode;
        // Quality must be 0 before the first segment read, because ReadSegmentId returns its
        // prediction without reading when Quality is nonzero.
        mode.Quality = 0;
        // With admf set, the segment id is read before skip so that ReadSkip can consult segment
        // feature 6; otherwise it is read after skip, and a skipped block takes the predicted id.
        if (frame.aklv.admf)
        {
            mode.Options = ReadIntraSegmentId(mode);
        }
        // Strength is the skip-mode value, and this reader leaves it at 0.
        mode.Strength = 0;
        mode.Quality = ReadSkip(mode);
        if (!frame.aklv.admf)
        {
            mode.Options = ReadIntraSegmentId(mode);
        }
        ReadCdef(mode);
        mode.Histogram = ReadDeltaQIndex(mode);
        mode.Decoder = ReadDeltaLf(mode);
        // Clearing IsEnabled stops later blocks of the same superblock from reading delta values
        // again.
        block.header.Grid.IsEnabled = false;
        // First reference 0 and second reference -1 are what neighbours and ComputePrediction see
        // for this block.
        mode.GetBuffer().agek[0] = (Argument)0;
        mode.GetBuffer().agek[1] = (Argument)(-1);
        // An all-zero 8 by 2 by 2 vector stack; the fast path reads entries 0 and 1 from it in
        // AssignMotionVectors.
        mode.SetVolume(new int[8][][]);
        for (int i = 0; i < 8; i++)
        {
            mode.GetVolume()[i] = new int[2][];
            for (int j = 0; j < 2; j++)
            {
                mode.GetVolume()[i][j] = new int[2];
            }
        }
        // Transform-size contexts for this block: the above array is the one for the tile row, the
        // column offset is the block column, and the row offset is the row within a 32-unit
        // window, as StoreTxContext and UpdateTxContext index them.
        int tileRow = image.GetImageInfo().asch().Depth / frame.akly.bizp;
        frame.akma = checked((int)block.greenMask);
        frame.aklz = frame.aknq[tileRow];
        frame.aknc = checked((int)(block.blueMask & 31u));
        // The fast path needs akmd and a coded flag. It marks the block as inter with fixed modes,
        // zero palette sizes and filter pair 3, and then derives its vector.
        mode.UseFastPath = frame.akmd && symbolReader.GetBaseContext() > 0;
        if (mode.UseFastPath)
        {
            mode.IsEnabled = true;
            mode.boac = (BlockSizeKind)0;
            mode.boab = (cjz)0;
            mode.Palette.bdnf = (FilterMode)0;
            mode.Encoder.csge = (InterpFilter)2;
            mode.Mapper.clii = 0;
            mode.Mapper.clih = 0;
            mode.Pair[0] = 3;
            mode.Pair[1] = 3;
            Options.ancz().bcpw(0, block, frame);
            mode.Scratch = AssignMotionVectors(0, mode);
        }
        else
        {
            mode.IsEnabled = false;
            mode.Level = symbolReader.GetOrderContext(mode);
            mode.boac = (BlockSizeKind)mode.Level;
            ReadAngleInfoY(mode);
            if (mode.GetContext().redMask > 0u)
            {
                // Chroma mode value 13 is the one TransformBlock treats as CFL, and only it reads
                // alphas.
                mode.PrimaryCodec = (cjz)symbolReader.GetSizeFlagContext(mode);
                mode.boab = mode.PrimaryCodec;
                if (mode.boab == (cjz)13)
                {
                    mode.SetTable(ReadCflAlphas());
                }
                ReadAngleInfoUv(mode);
            }
            mode.Mapper.clii = 0;
            mode.Mapper.clih = 0;
            int blockSize = (int)mode.GetContext().alphaMask;
            // A palette needs block-size index 3 or more, both dimensions at most 64, and akme.
            if (mode.GetContext().alphaMask >= 3u && LookupTables.GetIntTable01()[blockSize] <= 64 && LookupTables.GetIntTable02()[blockSize] <= 64 && frame.akme)
            {
                mode.Mapper = ReadPaletteModeInfo(mode);
            }
            mode.Filter = ReadFilterIntraModeInfo(mode);
        }
        return mode;
    }

    /// <summary>
    /// Reads the segment id, or sets it to 0, and sets the block's Ready flag from aksj for that
    /// segment; when Ready is set, ReadTxSize and ReconstructResidual use transform size 0.
    /// </summary>
    private SegmentInfo ReadIntraSegmentId(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        SegmentInfo segment = new SegmentInfo();
        if (frame.aklv.admg)
        {
            segment.bdmv = ReadSegmentId(mode);
        }
        else
        {
            segment.bdmv = 0;
        }
        mode.SetReady(frame.aksj()[segment.bdmv]);
        return segment;
    }

    /// <summary>
    /// Predicts a segment id from the stored ids of the above-left, above and left units, with -1
    /// for a missing neighbour. With no above, left or 0 is used; with no left, above; otherwise
    /// above when above-left equals above, else left. Above-left 1, above 2 and left 5 predict 5. A
    /// skipped block returns the prediction; others read a coded difference and map it back around
    /// the prediction.
    /// </summary>
    private int ReadSegmentId(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        BlockContext block = mode.GetContext();
        int aboveLeft = block.stride > 0u && block.width > 0u
            ? frame.aksp()[(int)checked(block.blueMask - 1u), (int)checked(block.greenMask - 1u)]
            : -1;
        int above = block.stride > 0u
            ? frame.aksp()[(int)checked(block.blueMask - 1u), (int)block.greenMask]
            : -1;
        int left = block.width > 0u
            ? frame.aksp()[(int)block.blueMask, (int)checked(block.greenMask - 1u)]
            : -1;
        int predicted;
        if (above == -1)
        {
            predicted = left == -1 ? 0 : left;
        }
        else if (left == -1)
        {
            predicted = above;
        }
        else
        {
            predicted = aboveLeft == above ? above : left;
        }
        if (mode.Quality > 0)
        {
            return predicted;
        }
        int coded = symbolReader.GetTriangleContext(aboveLeft, above, left);
        // The range passed is adme plus one.
        return NegDeinterleave(coded, predicted, checked(frame.aklv.adme + 1));
    }

    /// <summary>
    /// Inverts the interleaving of a coded value around reference within [0, max). Small diffs
    /// alternate above and below the reference: with reference 2 and max 8, diffs 0 to 4 give 2, 3,
    /// 1, 4, 0, and larger diffs pass through. In the upper half it mirrors: with reference 5,
    /// diffs 0 to 4 give 5, 6, 4, 7, 3, and 5 to 7 give 2, 1, 0.
    /// </summary>
    private int NegDeinterleave(int diff, int reference, int max)
    {
        // A reference of 0 or less passes the diff through; a reference at max minus one counts
        // down, so diff 2 with max 8 gives 5.
        if (reference <= 0)
        {
            return diff;
        }
        if (reference >= checked(max - 1))
        {
            return checked(max - diff - 1);
        }
        if (checked(2 * reference) < max)
        {
            if (diff <= checked(2 * reference))
            {
                if ((diff & 1) > 0)
                {
                    return checked(reference + (diff + 1 >> 1));
                }
                return checked(reference - (diff >> 1));
            }
            return diff;
        }
        if (diff <= checked(2 * (max - reference - 1)))
        {
            if ((diff & 1) > 0)
            {
                return checked(reference + (diff + 1 >> 1));
            }
            return checked(reference - (diff >> 1));
        }
        return checked(max - (diff + 1));
    }

    /// <summary>
    /// Returns 0 without reading when segment feature 6, 5 or 7 is active, when amlh is off, or
    /// when either block dimension is under 8; otherwise returns the coded value.
    /// </summary>
    private byte ReadSkipMode(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        int blockSize = (int)mode.GetContext().alphaMask;
        if (frame.akup(6, mode) || frame.akup(5, mode) || frame.akup(7, mode) || !frame.aklw.amlh
            || LookupTables.GetIntTable01()[blockSize] < 8 || LookupTables.GetIntTable02()[blockSize] < 8)
        {
            return 0;
        }
        return checked((byte)symbolReader.GetCompRefContextB(mode));
    }

    /// <summary>
    /// With admf set and segment feature 6 active, skip is forced to 1 without reading.
    /// </summary>
    private byte ReadSkip(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        if (frame.aklv.admf && frame.akup(6, mode))
        {
            return 1;
        }
        return checked((byte)symbolReader.GetCompRefContextA(mode));
    }

    /// <summary>
    /// Reads a quantizer delta only for the first block of a superblock (tile IsEnabled), and not
    /// for a skipped block that fills the whole superblock. A symbol of 3 escapes to a bit count
    /// plus a remainder; other symbols are the magnitude. Count bits of 1 give Kind 2, and a
    /// remainder of 3 then gives 3 + 4 + 1 = 8.
    /// </summary>
    private GlyphInfo ReadDeltaQIndex(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        GlyphInfo delta = new GlyphInfo();
        int superblockSize = image.GetImageInfo().ascg().bufr ? 15 : 12;
        if ((long)mode.GetContext().alphaMask == superblockSize && mode.Quality > 0)
        {
            return delta;
        }
        if (mode.GetContext().header.Grid.IsEnabled)
        {
            delta.Offset = symbolReader.GetFilterIntraContext();
            if (delta.Offset == 3)
            {
                delta.Kind = checked((byte)symbolReader.DecodeSymbol(3));
                delta.Kind = checked((byte)(delta.Kind + 1u));
                delta.anby = checked((byte)symbolReader.DecodeSymbol(delta.Kind));
                delta.Offset = checked(delta.anby + (1 << delta.Kind) + 1);
            }
            // A nonzero delta gets a sign, is shifted left by bqwb and added to the tile cursor,
            // which is clamped to 1 through 255; cursor 100 with delta -8 and shift 1 becomes 84.
            if (delta.Offset > 0)
            {
                delta.anca = symbolReader.DecodeSymbol(1) > 0;
                int reduced = delta.anca ? checked(0 - delta.Offset) : delta.Offset;
                ModelState tile = mode.GetContext().header.Grid;
                tile.SetCursor(checked((uint)BitMath.Clamp(1, 255, (int)((long)tile.GetCursor() + (reduced << frame.aklk.bqwb)))));
            }
        }
        return delta;
    }

    /// <summary>
    /// Reads loop-filter deltas with the same gate and escape coding as ReadDeltaQIndex. There is
    /// one delta by default; with bggm there are four when there are several planes and two
    /// otherwise. Each delta is shifted by bggo and added to the tile's matching offset, clamped to
    /// -63 through 63, so 60 plus 3 shifted by 1 stops at 63.
    /// </summary>
    private ColorValue2 ReadDeltaLf(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        ColorValue2 delta = new ColorValue2();
        uint superblockSize = (uint)(image.GetImageInfo().ascg().bufr ? 15 : 12);
        if (mode.GetContext().alphaMask == superblockSize && mode.Quality > 0)
        {
            return delta;
        }
        if (mode.GetContext().header.Grid.IsEnabled && frame.aklj.bggn)
        {
            int count = 1;
            if (frame.aklj.bggm)
            {
                count = image.GetImageInfo().ascg().buea.Mode > 1 ? 4 : 2;
            }
            for (int i = 0; i < count; i++)
            {
                int deltaAbs;
                delta.cdog = symbolReader.GetPaletteContext(i);
                if (delta.cdog == 3)
                {
                    delta.Green = checked((byte)symbolReader.DecodeSymbol(3));
                    int bits = checked(delta.Green + 1);
                    delta.Red = checked((byte)symbolReader.DecodeSymbol(bits));
                    deltaAbs = checked(delta.Red + (1 << bits) + 1);
                }
                else
                {
                    deltaAbs = delta.cdog;
                }
                if (deltaAbs > 0)
                {
                    delta.Blue = checked((byte)symbolReader.DecodeSymbol(1));
                    int reduced = delta.Blue > 0 ? checked(0 - deltaAbs) : deltaAbs;
                    int[] offsets = mode.GetContext().header.Grid.Offsets;
                    offsets[i] = BitMath.Clamp(-63, 63, checked(offsets[i] + (reduced << frame.aklj.bggo)));
                }
            }
        }
        return delta;
    }

    /// <summary>
    /// Builds the block's uniform transform size. Ready forces index 0. Otherwise the size is the
    /// largest for the block from table 06, stepped down once per coded depth through table 07 when
    /// selection is allowed, the block size is nonzero and bjyk is 2. The object is attached to
    /// pixelReader before any symbol is read.
    /// </summary>
    private ColorHeader ReadTxSize(bool allowSelect, CodecState mode)
    {
        ColorHeader txSize = new ColorHeader();
        mode.GetContext().pixelReader.SetOptions(txSize);
        if (mode.GetReady())
        {
            txSize.actd = 0;
            return txSize;
        }
        int blockSize = (int)mode.GetContext().alphaMask;
        txSize.acta = LookupTables.GetByteTable06()[blockSize];
        txSize.actb = maxTxDepth[blockSize];
        txSize.actd = txSize.acta;
        if (mode.GetContext().alphaMask != 0u && allowSelect
            && image.GetImageInfo().asch().Owner.aklt.bjyk == (ModeKind2)2)
        {
            txSize.actc = checked((uint)symbolReader.GetLastCoefContext(mode.GetContext()));
            for (int i = 0; i < txSize.actc; i++)
            {
                txSize.actd = LookupTables.GetByteTable07()[txSize.actd];
            }
        }
        return txSize;
    }

    /// <summary>
    /// Chooses between a recursive transform-size tree and one uniform size. The tree is read when
    /// bjyk is 2, the block is inter and not skipped, its size is nonzero and Ready is clear; it
    /// walks the block in steps of the largest transform, and ReadVarTxSize updates contexts per
    /// leaf. Otherwise one size fills Cells, which is indexed from the block origin, and
    /// StoreTxContext records it.
    /// </summary>
    private GridModel ReadBlockTxSize(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        BlockContext block = mode.GetContext();
        GridModel txModel = new GridModel();
        block.pixelReader = txModel;
        int bw4 = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int bh4 = LookupTables.GetByteTable04()[(int)block.alphaMask];
        txModel.Cells = new int[bh4, bw4];
        if (frame.aklt.bjyk == (ModeKind2)2 && block.alphaMask > 0u && mode.IsEnabled && mode.Quality <= 0 && !mode.GetReady())
        {
            int maxTxSize = LookupTables.GetByteTable06()[(int)block.alphaMask];
            int txWidth4 = LookupTables.GetByteTable18()[maxTxSize] / 4;
            int txHeight4 = LookupTables.GetByteTable19()[maxTxSize] / 4;
            for (int row = checked((int)block.blueMask); row < checked((long)block.blueMask + bh4); row = checked(row + txHeight4))
            {
                for (int col = checked((int)block.greenMask); col < checked((long)block.greenMask + bw4); col = checked(col + txWidth4))
                {
                    ReadVarTxSize(row, col, maxTxSize, 0, txModel, block);
                }
            }
            return txModel;
        }
        // Selection is allowed unless the block is both skipped and inter; in that case
        // StoreTxContext stores the full block dimensions instead.
        bool allowSelect = mode.Quality <= 0 || !mode.IsEnabled;
        txModel.SetOptions(ReadTxSize(allowSelect, mode));
        for (int y = 0; y < bh4; y++)
        {
            for (int x = 0; x < bw4; x++)
            {
                txModel.Cells[y, x] = txModel.GetOptions().actd;
            }
        }
        StoreTxContext(checked((byte)txModel.GetOptions().actd), bw4, bh4, allowSelect ? 0 : 1);
        return txModel;
    }

    /// <summary>
    /// Writes value into count consecutive slots starting at offset.
    /// </summary>
    private void FillBytes(byte[] target, byte value, int count, int offset)
    {
        for (int i = 0; i < count; i++)
        {
            target[checked(offset + i)] = value;
        }
    }

    /// <summary>
    /// Records the transform width in the above context per column and the height in the left
    /// context per row, both in samples. Skipped inter blocks store the block size itself, bw4
    /// times 4 by bh4 times 4, so a block 4 units wide and 2 tall stores 16 and 8.
    /// </summary>
    private void StoreTxContext(byte txSize, int bw4, int bh4, int skipAndInter)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        byte width = LookupTables.GetByteTable18()[(int)txSize];
        byte height = LookupTables.GetByteTable19()[(int)txSize];
        if (skipAndInter != 0)
        {
            width = checked((byte)(bw4 * 4));
            height = checked((byte)(bh4 * 4));
        }
        int rowOffset = frame.aknc;
        int colOffset = frame.akma;
        FillBytes(frame.aklz, width, bw4, colOffset);
        FillBytes(frame.akna, height, bh4, rowOffset);
    }

    /// <summary>
    /// Reads one node of the inter transform-size tree for a transform of size txSize at absolute
    /// (row, col). Depth 2 is a leaf with no flag; otherwise a split flag either fills the area or
    /// recurses into sub-transforms one level deeper. Cells are written relative to the block
    /// origin. A 16-sample transform that splits into 8-sample ones recurses four times, at unit
    /// offsets 0 and 2.
    /// </summary>
    private void ReadVarTxSize(int row, int col, int txSize, int depth, GridModel txModel, BlockContext block)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        ToggleFlag split = new ToggleFlag();
        // Nodes starting outside the frame are left unwritten.
        if (row >= frame.aknh || col >= frame.akng)
        {
            return;
        }
        int width4 = LookupTables.GetByteTable18()[txSize] / 4;
        int height4 = LookupTables.GetByteTable19()[txSize] / 4;
        if (depth == 2)
        {
            split.IsEnabled = false;
            for (int y = 0; y < height4; y++)
            {
                for (int x = 0; x < width4; x++)
                {
                    txModel.Cells[checked(row + y - (int)block.blueMask), checked(col + x - (int)block.greenMask)] = txSize;
                }
            }
            txModel.GetOptions().actd = txSize;
            UpdateTxContext(checked(col - frame.akma), checked(row - (int)block.blueMask), txSize, txSize);
            return;
        }
        split.IsEnabled = symbolReader.GetEdgeFlagContext(block, row, col, txSize) > 0;
        if (split.IsEnabled)
        {
            int subTxSize = LookupTables.GetByteTable07()[txSize];
            int stepX = LookupTables.GetByteTable18()[subTxSize] / 4;
            int stepY = LookupTables.GetByteTable19()[subTxSize] / 4;
            // When the split size is index 0, the area is filled at that size and the context is
            // updated once with the parent size as footprint, instead of recursing.
            if (subTxSize == 0)
            {
                for (int y = 0; y < height4; y++)
                {
                    for (int x = 0; x < width4; x++)
                    {
                        txModel.Cells[checked(row + y - (int)block.blueMask), checked(col + x - (int)block.greenMask)] = subTxSize;
                    }
                }
                txModel.GetOptions().actd = subTxSize;
                UpdateTxContext(checked(col - frame.akma), checked(row - (int)block.blueMask), subTxSize, txSize);
                return;
            }
            for (int y = 0; y < height4; y = checked(y + stepY))
            {
                for (int x = 0; x < width4; x = checked(x + stepX))
                {
                    ReadVarTxSize(checked(row + y), checked(col + x), subTxSize, checked(depth + 1), txModel, block);
                }
            }
            return;
        }
        for (int y = 0; y < height4; y++)
        {
            for (int x = 0; x < width4; x++)
            {
                txModel.Cells[checked(row + y - (int)block.blueMask), checked(col + x - (int)block.greenMask)] = txSize;
            }
        }
        txModel.GetOptions().actd = txSize;
        UpdateTxContext(checked(col - frame.akma), checked(row - (int)block.blueMask), txSize, txSize);
    }

    /// <summary>
    /// Writes the transform width into the above context and the height into the left context over
    /// the footprint of maxTxSize's block size. col is relative to the block column in akma, so the
    /// above index is absolute; row is relative to the block row and is added to the 32-unit window
    /// offset aknc. A block at row 37 has aknc 5, so a leaf two rows down writes index 7.
    /// </summary>
    private void UpdateTxContext(int col, int row, int txSize, int maxTxSize)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        int blockSize = txBlockSizes[maxTxSize];
        int bh4 = LookupTables.GetByteTable04()[blockSize];
        int bw4 = LookupTables.GetByteTable03()[blockSize];
        byte width = LookupTables.GetByteTable18()[txSize];
        byte height = LookupTables.GetByteTable19()[txSize];
        int rowOffset = frame.aknc;
        int colOffset = frame.akma;
        byte[] leftContext = frame.akna;
        byte[] aboveContext = frame.aklz;
        for (int i = 0; i < bh4; i++)
        {
            leftContext[checked(rowOffset + row + i)] = height;
        }
        for (int i = 0; i < bw4; i++)
        {
            aboveContext[checked(colOffset + col + i)] = width;
        }
    }

    /// <summary>
    /// Reads mode info in a frame taking the inter path. It reads neighbour reference contexts, the
    /// segment id before and after skip mode and skip, then CDEF and deltas, then the inter flag,
    /// and finally either inter or intra block data.
    /// </summary>
    private CodecState ReadInterFrameModeInfo(BlockContext block)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        CodecState mode = new CodecState();
        mode.SetContext(block);
        mode.UseFastPath = false;
        BlockContext context = mode.GetContext();
        // offsets holds the left unit's two references and lengths the above unit's; a missing
        // neighbour reads as first reference 0 and second reference -1.
        context.offsets[0] = context.width > 0u ? frame.aksn()[(int)block.blueMask, (int)checked(block.greenMask - 1u), 0] : 0;
        context.lengths[0] = context.stride > 0u ? frame.aksn()[(int)checked(block.blueMask - 1u), (int)block.greenMask, 0] : 0;
        context.offsets[1] = context.width > 0u ? frame.aksn()[(int)block.blueMask, (int)checked(block.greenMask - 1u), 1] : -1;
        context.lengths[1] = context.stride > 0u ? frame.aksn()[(int)checked(block.blueMask - 1u), (int)block.greenMask, 1] : -1;
        // Each flag is true when the neighbour's reference is 0 or less.
        context.hasAlpha = context.offsets[0] <= 0;
        context.isCompressed = context.lengths[0] <= 0;
        context.isTiled = context.offsets[1] <= 0;
        context.isPlanar = context.lengths[1] <= 0;
        mode.Quality = 0;
        // This pre-skip call returns 0 when admf is off and ids are coded; in that case the
        // post-skip call below replaces it.
        mode.Options = ReadInterSegmentId(1, mode);
        // A nonzero skip mode sets skip without reading it.
        mode.Strength = ReadSkipMode(mode);
        if (mode.Strength > 0)
        {
            mode.Quality = 1;
        }
        else
        {
            mode.Quality = ReadSkip(mode);
        }
        if (!frame.aklv.admf)
        {
            mode.Options = ReadInterSegmentId(0, mode);
        }
        // Ready is set from the final segment id, after any post-skip read.
        mode.SetReady(frame.aksj()[mode.Options.bdmv]);
        ReadCdef(mode);
        mode.Histogram = ReadDeltaQIndex(mode);
        mode.Decoder = ReadDeltaLf(mode);
        context.header.Grid.IsEnabled = false;
        mode.IsEnabled = ReadIsInter(mode);
        // The transform-size contexts are set up here, as in the intra-frame path, before either
        // block reader runs.
        int tileRow = image.GetImageInfo().asch().Depth / frame.akly.bizp;
        frame.akma = checked((int)block.greenMask);
        frame.aklz = frame.aknq[tileRow];
        frame.aknc = checked((int)(block.blueMask & 31u));
        if (mode.IsEnabled)
        {
            ReadInterBlockModeInfo(mode);
        }
        else
        {
            ReadIntraBlockModeInfo(mode);
        }
        return mode;
    }

    /// <summary>
    /// Returns the segment id in an inter frame. It is 0 with segmentation off, the id from
    /// GetPredictedSegmentId when admj is off, and a placeholder 0 in the pre-skip call when admf
    /// is off. A skipped block in the post-skip call clears its bdmu context entries and takes the
    /// spatial prediction, since ReadSegmentId does not read for skipped blocks. With admh, a flag
    /// chooses between the predicted id and a coded one, and the flag is stored per column and per
    /// row.
    /// </summary>
    private SegmentInfo ReadInterSegmentId(int preSkip, CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        SegmentInfo segment = new SegmentInfo();
        if (!frame.aklv.admg)
        {
            segment.bdmv = 0;
            return segment;
        }
        int predicted = GetPredictedSegmentId(mode);
        if (!frame.aklv.admj)
        {
            segment.bdmv = predicted;
            return segment;
        }
        if (preSkip > 0 && !frame.aklv.admf)
        {
            segment.bdmv = 0;
            return segment;
        }
        BlockContext block = mode.GetContext();
        int bw4 = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int bh4 = LookupTables.GetByteTable04()[(int)block.alphaMask];
        if (preSkip <= 0 && mode.Quality > 0)
        {
            segment.bdmu = 0;
            for (int i = 0; i < bw4; i++)
            {
                block.header.Grid.FirstIndices[checked((long)block.greenMask + i)] = segment.bdmu;
            }
            for (int i = 0; i < bh4; i++)
            {
                block.header.Grid.RightIndices[checked((long)block.blueMask + i)] = segment.bdmu;
            }
            segment.bdmv = ReadSegmentId(mode);
            return segment;
        }
        if (frame.aklv.admh)
        {
            segment.bdmu = symbolReader.GetBlockPositionContext(mode);
            if (segment.bdmu > 0)
            {
                segment.bdmv = predicted;
            }
            else
            {
                segment.bdmv = ReadSegmentId(mode);
            }
            for (int i = 0; i < bw4; i++)
            {
                block.header.Grid.FirstIndices[checked((long)block.greenMask + i)] = segment.bdmu;
            }
            for (int i = 0; i < bh4; i++)
            {
                block.header.Grid.RightIndices[checked((long)block.blueMask + i)] = segment.bdmu;
            }
        }
        else
        {
            segment.bdmv = ReadSegmentId(mode);
        }
        return segment;
    }

    /// <summary>
    /// Skip mode implies inter. Segment feature 5 decides from its stored value and feature 7
    /// forces inter; otherwise a flag is read.
    /// </summary>
    private bool ReadIsInter(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        if (mode.Strength > 0)
        {
            return true;
        }
        if (frame.akup(5, mode))
        {
            return frame.aklv.adma[mode.Options.bdmv, 5] != 0;
        }
        if (frame.akup(7, mode))
        {
            return true;
        }
        return symbolReader.GetSkipFlagContext(mode) > 0;
    }

    /// <summary>
    /// Returns the smallest id in aktr over the block's footprint clipped to the frame, starting
    /// from 7; ids 3 and 5 give 3.
    /// </summary>
    private int GetPredictedSegmentId(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        BlockContext block = mode.GetContext();
        int bw4 = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int bh4 = LookupTables.GetByteTable04()[(int)block.alphaMask];
        int columns = checked((int)Math.Min(frame.akng - (long)block.greenMask, (long)bw4));
        int rows = checked((int)Math.Min(frame.aknh - (long)block.blueMask, (long)bh4));
        int segment = 7;
        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < columns; x++)
            {
                segment = Math.Min(segment, frame.aktr()[(long)block.blueMask + y, (long)block.greenMask + x]);
            }
        }
        return segment;
    }

    /// <summary>
    /// Reads an intra block inside an inter frame, like the non-fast path of the intra-frame reader
    /// but with its own luma mode context; references are reset to 0 and -1.
    /// </summary>
    private void ReadIntraBlockModeInfo(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        ffj info = new ffj();
        mode.GetBuffer().agek[0] = (Argument)0;
        mode.GetBuffer().agek[1] = (Argument)(-1);
        info.azfj = symbolReader.GetDepthContext(mode);
        mode.boac = (BlockSizeKind)info.azfj;
        ReadAngleInfoY(mode);
        if (mode.GetContext().redMask > 0u)
        {
            info.azfi = symbolReader.GetSizeFlagContext(mode);
            mode.boab = (cjz)info.azfi;
            if (mode.boab == (cjz)13)
            {
                mode.SetTable(ReadCflAlphas());
            }
            ReadAngleInfoUv(mode);
        }
        mode.Mapper.clii = 0;
        mode.Mapper.clih = 0;
        int blockSize = (int)mode.GetContext().alphaMask;
        if (mode.GetContext().alphaMask >= 3u && LookupTables.GetIntTable01()[blockSize] <= 64 && LookupTables.GetIntTable02()[blockSize] <= 64 && frame.akme)
        {
            mode.Mapper = ReadPaletteModeInfo(mode);
        }
        mode.Filter = ReadFilterIntraModeInfo(mode);
    }

    /// <summary>
    /// Reads the inter part of a block in this order: references, mode, candidate index, vectors,
    /// inter-intra, motion mode, compound type and interpolation filter pair. Each later reader
    /// consults fields set by the earlier ones.
    /// </summary>
    private void ReadInterBlockModeInfo(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        BoundsRecord info = new BoundsRecord();
        // Palette sizes are cleared first; nothing later on this path sets them.
        mode.Mapper.clii = 0;
        mode.Mapper.clih = 0;
        mode.SetBuffer(ReadRefFrames(mode));
        info.ccid = (int)mode.GetBuffer().agek[1] > 0;
        int isCompound = info.ccid ? 1 : 0;
        // bcpw runs before any mode symbol is read; GetDepth and the vector stack are consulted
        // only after it.
        Options.ancz().bcpw(isCompound, mode.GetContext(), frame);
        // Skip mode fixes the mode at 18, and segment features 6 or 7 fix it at 16. Compound
        // blocks code an offset from 18. Single blocks read up to three flags choosing 17, 16, 14
        // or 15.
        if (mode.Strength > 0)
        {
            mode.boac = (BlockSizeKind)18;
        }
        else if (frame.akup(6, mode) || frame.akup(7, mode))
        {
            mode.boac = (BlockSizeKind)16;
        }
        else if (info.ccid)
        {
            info.ccib = symbolReader.GetYModeContext(mode);
            mode.boac = (BlockSizeKind)checked(18 + info.ccib);
        }
        else
        {
            info.ccie = symbolReader.GetBlockModeContext(mode);
            if (info.ccie == 0)
            {
                mode.boac = (BlockSizeKind)17;
            }
            else
            {
                info.ccig = symbolReader.GetPlaneHeightContext(mode);
                if (info.ccig == 0)
                {
                    mode.boac = (BlockSizeKind)16;
                }
                else
                {
                    info.ccif = symbolReader.GetPlaneWidthContext(mode);
                    mode.boac = (BlockSizeKind)(info.ccif == 0 ? 14 : 15);
                }
            }
        }
        // Checksum holds the candidate index. Modes 17 and 25 read up to two flags starting at
        // index 0, each only while GetDepth exceeds the index plus one, and stop at the first 0;
        // modes that pass HasNearMv start at 1. With GetDepth 3 and mode 17, flags 1 then 0 give
        // index 1.
        mode.Checksum = 0u;
        if (mode.boac == (BlockSizeKind)17 || mode.boac == (BlockSizeKind)25)
        {
            for (int i = 0; i < 2; i++)
            {
                if (mode.GetDepth() > checked(i + 1))
                {
                    info.ccic = symbolReader.GetTxSizeContext(mode, i);
                    if (info.ccic == 0)
                    {
                        mode.Checksum = checked((uint)i);
                        break;
                    }
                    mode.Checksum = checked((uint)(i + 1));
                }
            }
        }
        else if (HasNearMv(mode))
        {
            mode.Checksum = 1u;
            for (int i = 1; i < 3; i++)
            {
                if (mode.GetDepth() > checked(i + 1))
                {
                    info.ccic = symbolReader.GetTxSizeContext(mode, i);
                    if (info.ccic == 0)
                    {
                        mode.Checksum = checked((uint)i);
                        break;
                    }
                    mode.Checksum = checked((uint)(i + 1));
                }
            }
        }
        mode.Scratch = AssignMotionVectors(isCompound, mode);
        mode.Transform = ReadInterIntra(isCompound, mode);
        mode.Palette = ReadMotionMode(isCompound, mode);
        mode.Encoder = ReadCompoundType(isCompound, mode);
        // With afht 4 the filter is read per direction, for two directions when bueg is set,
        // otherwise one with the second copied; a direction that NeedsInterpFilter rejects gets 0.
        // Any other afht is used for both directions.
        if (frame.aklp.afht == (FilterKind2)4)
        {
            bool dualFilter = image.GetImageInfo().ascg().bueg;
            for (int direction = 0; direction < (dualFilter ? 2 : 1); direction++)
            {
                if (NeedsInterpFilter(mode))
                {
                    mode.Pair[direction] = symbolReader.GetCompoundRefContext(mode, direction);
                }
                else
                {
                    mode.Pair[direction] = 0;
                }
            }
            if (!dualFilter)
            {
                mode.Pair[1] = mode.Pair[0];
            }
        }
        else
        {
            for (int direction = 0; direction < 2; direction++)
            {
                mode.Pair[direction] = (int)frame.aklp.afht;
            }
        }
    }

    /// <summary>
    /// True for the four mode values whose candidate index starts at 1.
    /// </summary>
    private bool HasNearMv(CodecState mode)
    {
        return mode.boac == (BlockSizeKind)15
            || mode.boac == (BlockSizeKind)19
            || mode.boac == (BlockSizeKind)22
            || mode.boac == (BlockSizeKind)23;
    }

    /// <summary>
    /// No filter is read for skip-mode blocks or for motion mode 2. For blocks at least 8 in both
    /// dimensions, mode 16 reads one only when the first reference's bpeb is 1, and mode 24 only
    /// when either reference's bpeb is 1. Every other case reads one.
    /// </summary>
    private bool NeedsInterpFilter(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        int blockSize = (int)mode.GetContext().alphaMask;
        bool large = Math.Min(LookupTables.GetIntTable01()[blockSize], LookupTables.GetIntTable02()[blockSize]) >= 8;
        if (mode.Strength > 0 || mode.Palette.bdnf == (FilterMode)2)
        {
            return false;
        }
        if (large && mode.boac == (BlockSizeKind)16)
        {
            return frame.aklo.bpeb[(int)mode.GetBuffer().agek[0]] == 1;
        }
        return !large || mode.boac != (BlockSizeKind)24
            || frame.aklo.bpeb[(int)mode.GetBuffer().agek[0]] == 1
            || frame.aklo.bpeb[(int)mode.GetBuffer().agek[1]] == 1;
    }

    /// <summary>
    /// Filter intra is considered only with bueh, luma mode 0, no luma palette and neither
    /// dimension over 32; a flag then selects it, and a mode follows.
    /// </summary>
    private PaletteSlot ReadFilterIntraModeInfo(CodecState mode)
    {
        PaletteSlot filter = new PaletteSlot();
        filter.IsSelected = false;
        int blockSize = (int)mode.GetContext().alphaMask;
        if (image.GetImageInfo().ascg().bueh && (int)mode.boac == 0 && mode.Mapper.clii == 0
            && Math.Max(LookupTables.GetIntTable01()[blockSize], LookupTables.GetIntTable02()[blockSize]) <= 32)
        {
            filter.IsSelected = symbolReader.GetSegmentIdContext(mode) > 0;
            if (filter.IsSelected)
            {
                filter.akky = (hyi)symbolReader.GetUniformContext();
            }
        }
        return filter;
    }

    /// <summary>
    /// Picks the two references. Skip mode copies amlg; segment feature 5 uses its stored
    /// reference; features 6 and 7 use reference 1, and both of these set the second reference to
    /// -1. Otherwise a type symbol, read only with amli and both dimensions at least 2 units,
    /// chooses compound or single, and each then walks a tree of flags. A single reference ends in
    /// 1 to 7 with the second at -1.
    /// </summary>
    private buf ReadRefFrames(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        buf refs = new buf();
        if (mode.Strength > 0)
        {
            refs.agek[0] = frame.aklw.amlg[0];
            refs.agek[1] = frame.aklw.amlg[1];
        }
        else if (frame.akup(5, mode))
        {
            refs.agek[0] = (Argument)frame.aklv.adma[mode.Options.bdmv, 5];
            refs.agek[1] = (Argument)(-1);
        }
        else if (frame.akup(6, mode) || frame.akup(7, mode))
        {
            refs.agek[0] = (Argument)1;
            refs.agek[1] = (Argument)(-1);
        }
        else
        {
            int bw4 = LookupTables.GetByteTable03()[(int)mode.GetContext().alphaMask];
            int bh4 = LookupTables.GetByteTable04()[(int)mode.GetContext().alphaMask];
            if (frame.aklm.amli && Math.Min(bw4, bh4) >= 2)
            {
                refs.agef = (fxo)symbolReader.GetCompRefTypeContext(mode);
            }
            else
            {
                refs.agef = (fxo)0;
            }
            // Type 1 is compound. When agej is 0 the pair is (5,7), (1,4), (1,3) or (1,2);
            // otherwise the first reference comes from 1 to 4 and the second from 5 to 7.
            if (refs.agef == (fxo)1)
            {
                refs.agej = (kxn)symbolReader.GetRefFrameContext(mode);
                if ((int)refs.agej == 0)
                {
                    refs.ager = symbolReader.GetCompoundContextC(mode);
                    if (refs.ager > 0)
                    {
                        refs.agek[0] = (Argument)5;
                        refs.agek[1] = (Argument)7;
                    }
                    else
                    {
                        refs.ages = symbolReader.GetCompoundContextB(mode);
                        if (refs.ages > 0)
                        {
                            refs.aget = symbolReader.GetCompoundContextA(mode);
                            refs.agek[0] = (Argument)1;
                            refs.agek[1] = (Argument)(refs.aget > 0 ? 4 : 3);
                        }
                        else
                        {
                            refs.agek[0] = (Argument)1;
                            refs.agek[1] = (Argument)2;
                        }
                    }
                }
                else
                {
                    refs.ageg = symbolReader.GetRefContextC(mode);
                    if (refs.ageg == 0)
                    {
                        refs.ageh = symbolReader.GetRefContextB(mode);
                        refs.agek[0] = (Argument)(refs.ageh > 0 ? 2 : 1);
                    }
                    else
                    {
                        refs.agei = symbolReader.GetRefContextA(mode);
                        refs.agek[0] = (Argument)(refs.agei > 0 ? 4 : 3);
                    }
                    refs.aged = symbolReader.GetDrlContextH(mode);
                    if (refs.aged == 0)
                    {
                        refs.agee = symbolReader.GetDrlContextG(mode);
                        refs.agek[1] = (Argument)(refs.agee > 0 ? 6 : 5);
                    }
                    else
                    {
                        refs.agek[1] = (Argument)7;
                    }
                }
            }
            else
            {
                refs.agel = symbolReader.GetDrlContextF(mode);
                if (refs.agel > 0)
                {
                    refs.agem = symbolReader.GetDrlContextE(mode);
                    if (refs.agem == 0)
                    {
                        refs.ageq = symbolReader.GetDrlContextA(mode);
                        refs.agek[0] = (Argument)(refs.ageq > 0 ? 6 : 5);
                    }
                    else
                    {
                        refs.agek[0] = (Argument)7;
                    }
                }
                else
                {
                    refs.agen = symbolReader.GetDrlContextD(mode);
                    if (refs.agen > 0)
                    {
                        refs.agep = symbolReader.GetDrlContextB(mode);
                        refs.agek[0] = (Argument)(refs.agep > 0 ? 4 : 3);
                    }
                    else
                    {
                        refs.ageo = symbolReader.GetDrlContextC(mode);
                        refs.agek[0] = (Argument)(refs.ageo > 0 ? 2 : 1);
                    }
                }
                refs.agek[1] = (Argument)(-1);
            }
        }
        return refs;
    }

    /// <summary>
    /// Builds a block's predicted vectors (primary) and final vectors (secondary) for one or two
    /// references. The fast path takes stack entry 0, then 1, and if both are zero a default that
    /// depends on whether the superblock row above lies in the tile. Other blocks take the stack
    /// entry for their single mode and candidate index. Mode 17, which covers the fast path, then
    /// adds a coded difference.
    /// </summary>
    private MotionVectorSet AssignMotionVectors(int isCompound, CodecState mode)
    {
        MotionVectorSet vectors = new MotionVectorSet();
        vectors.SetPrimaryVectors(new int[2][]);
        vectors.SetSecondaryVectors(new int[2][]);
        for (int i = 0; i < 2; i++)
        {
            vectors.GetPrimaryVectors()[i] = new int[2];
            vectors.GetSecondaryVectors()[i] = new int[2];
        }
        vectors.SetFrameInfo(mode);
        for (int refIndex = 0; refIndex < checked(1 + isCompound); refIndex++)
        {
            BlockSizeKind singleMode;
            if (mode.UseFastPath)
            {
                singleMode = (BlockSizeKind)17;
            }
            else
            {
                singleMode = GetSingleMode(refIndex, mode);
            }
            int[][] predicted = vectors.GetPrimaryVectors();
            if (mode.UseFastPath)
            {
                predicted[0] = mode.GetVolume()[0][0];
                if (predicted[0][0] == 0 && predicted[0][1] == 0)
                {
                    predicted[0] = mode.GetVolume()[1][0];
                }
                if (predicted[0][0] == 0 && predicted[0][1] == 0)
                {
                    // If the superblock height were 16 units, a block whose superblock row above
                    // is outside the tile would get (0, -2560), and any other block (-512, 0).
                    int superblockSize = image.GetImageInfo().ascg().bufr ? 15 : 12;
                    int superblockHeight = LookupTables.GetByteTable04()[superblockSize];
                    if (checked((long)mode.GetContext().blueMask - superblockHeight) < mode.GetContext().header.Grid.GetMinValue())
                    {
                        predicted[0][0] = 0;
                        predicted[0][1] = checked((0 - (superblockHeight * 4 + 256)) * 8);
                    }
                    else
                    {
                        predicted[0][0] = checked(0 - superblockHeight * 4 * 8);
                        predicted[0][1] = 0;
                    }
                }
            }
            else if (singleMode == (BlockSizeKind)16)
            {
                // Mode 16 takes the per-reference vector from GetMatrix instead of from the stack.
                predicted[refIndex] = mode.GetMatrix()[refIndex];
            }
            else
            {
                // Mode 14 uses stack entry 0, mode 17 also uses 0 when GetDepth is 1 or less, and
                // every other mode uses Checksum.
                uint stackIndex = singleMode == (BlockSizeKind)14 ? 0u : mode.Checksum;
                if (singleMode == (BlockSizeKind)17 && mode.GetDepth() <= 1)
                {
                    stackIndex = 0u;
                }
                predicted[refIndex] = mode.GetVolume()[(int)stackIndex][refIndex];
            }
            if (singleMode == (BlockSizeKind)17)
            {
                vectors.Header = ReadMvDelta(refIndex, vectors);
            }
            else
            {
                // Without a coded difference, the final vector is the same array as the
                // prediction, not a copy.
                vectors.GetSecondaryVectors()[refIndex] = vectors.GetPrimaryVectors()[refIndex];
            }
        }
        return vectors;
    }

    /// <summary>
    /// Returns motion mode 0 without reading in several cases: skip mode, akmy off, a dimension
    /// under 8, or mode 16 or 24 with akmr off and a first-reference bpeb above 1. Compound blocks,
    /// a second reference of 0 (set by ReadInterIntra) and rejection by bcpx do the same. Otherwise
    /// bcpy runs, and either a flag giving 0 or 1 or a full symbol is read.
    /// </summary>
    private CoefficientCounter ReadMotionMode(int isCompound, CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        CoefficientCounter motion = new CoefficientCounter();
        if (mode.Strength > 0)
        {
            motion.bdnf = (FilterMode)0;
            return motion;
        }
        if (!frame.akmy)
        {
            motion.bdnf = (FilterMode)0;
            return motion;
        }
        int blockSize = (int)mode.GetContext().alphaMask;
        if (Math.Min(LookupTables.GetIntTable01()[blockSize], LookupTables.GetIntTable02()[blockSize]) < 8)
        {
            motion.bdnf = (FilterMode)0;
            return motion;
        }
        if (!frame.akmr && (mode.boac == (BlockSizeKind)16 || mode.boac == (BlockSizeKind)24)
            && frame.aklo.bpeb[(int)mode.GetBuffer().agek[0]] > 1)
        {
            motion.bdnf = (FilterMode)0;
            return motion;
        }
        if (isCompound > 0 || (int)mode.GetBuffer().agek[1] == 0 || !Options.ancz().bcpx(mode.GetContext(), frame))
        {
            motion.bdnf = (FilterMode)0;
            return motion;
        }
        Options.ancz().bcpy(mode.GetContext(), frame);
        if (frame.akmr || motion.bdni() == 0 || !frame.akmf
            || decodeContext.HasDifferentLimits((int)mode.GetBuffer().agek[0], Options.andb(), frame))
        {
            motion.bdng = checked((byte)symbolReader.GetLumaPlaneContext(mode));
            motion.bdnf = (FilterMode)(motion.bdng > 0 ? 1 : 0);
        }
        else
        {
            motion.bdnf = (FilterMode)symbolReader.GetSuperresContext(mode);
        }
        return motion;
    }

    /// <summary>
    /// Inter-intra is allowed only without skip mode, with buei, a single reference and block-size
    /// index 3 to 9. When used, it sets the second reference to 0, which ComputePrediction tests.
    /// It also clears both angle deltas and filter intra, and may read a wedge flag and index.
    /// </summary>
    private LayerRecord ReadInterIntra(int isCompound, CodecState mode)
    {
        LayerRecord interIntra = new LayerRecord();
        uint blockSize = mode.GetContext().alphaMask;
        if (mode.Strength <= 0 && image.GetImageInfo().ascg().buei && isCompound <= 0 && blockSize >= 3u && blockSize <= 9u)
        {
            interIntra.Index = symbolReader.GetBlockSizeAltContext(mode);
            if (interIntra.Index > 0)
            {
                interIntra.Layer = (GradientDirection)symbolReader.GetBlockSizeContext(mode);
                mode.GetBuffer().agek[1] = (Argument)0;
                mode.Lookup.cliz = 0;
                mode.Lookup.cliy = 0;
                mode.Filter.IsSelected = false;
                interIntra.Height = symbolReader.GetChromaPlaneContext(mode);
                if (interIntra.Height > 0)
                {
                    interIntra.Width = symbolReader.GetChromaAltContext(mode);
                    mode.Encoder.csgh = 0;
                }
            }
            return interIntra;
        }
        interIntra.Index = 0;
        return interIntra;
    }

    /// <summary>
    /// Returns compound-type values with defaults csgc 0 and csgd 1. Compound blocks read csgc when
    /// buel is set. With csgc 0, csgd (read under buek) selects csge 2 or 4; otherwise csge is 1
    /// when table 22 gives 0, else it is read. csge 0 then reads an index and a sign, and csge 1 a
    /// single bit. Single blocks get 0 or 3 from inter-intra, otherwise 2.
    /// </summary>
    private mpm ReadCompoundType(int isCompound, CodecState mode)
    {
        mpm compound = new mpm();
        compound.csgc = 0;
        compound.csgd = 1;
        if (mode.Strength > 0)
        {
            compound.csge = (InterpFilter)2;
            return compound;
        }
        if (isCompound > 0)
        {
            int wedgeAllowed = LookupTables.GetByteTable22()[(int)mode.GetContext().alphaMask];
            if (image.GetImageInfo().ascg().buel)
            {
                compound.csgc = symbolReader.GetSkipModeContext(mode);
            }
            if (compound.csgc == 0)
            {
                if (image.GetImageInfo().ascg().buek)
                {
                    compound.csgd = symbolReader.GetSplitContext(mode);
                    compound.csge = (InterpFilter)(compound.csgd > 0 ? 2 : 4);
                }
                else
                {
                    compound.csge = (InterpFilter)2;
                }
            }
            else if (wedgeAllowed == 0)
            {
                compound.csge = (InterpFilter)1;
            }
            else
            {
                compound.csge = (InterpFilter)symbolReader.GetEdgeContext(mode);
            }
            if ((int)compound.csge == 0)
            {
                compound.csgg = symbolReader.GetChromaAltContext(mode);
                compound.csgh = symbolReader.DecodeSymbol(1);
            }
            else if (compound.csge == (InterpFilter)1)
            {
                compound.csgf = (flj)symbolReader.DecodeSymbol(1);
            }
        }
        else if (mode.Transform.Index > 0)
        {
            compound.csge = (InterpFilter)(mode.Transform.Height > 0 ? 0 : 3);
        }
        else
        {
            compound.csge = (InterpFilter)2;
        }
        return compound;
    }

    /// <summary>
    /// Maps a compound mode to the single mode used for one reference. For reference 0, modes below
    /// 18 pass through; 25, 21 and 23 become 17; 18 and 20 become 14; 19 and 22 become 15. For
    /// reference 1, 25, 20 and 22 become 17; 18 and 21 become 14; 19 and 23 become 15. Anything
    /// left becomes 16.
    /// </summary>
    private BlockSizeKind GetSingleMode(int refIndex, CodecState mode)
    {
        BlockSizeKind compoundMode = mode.boac;
        if (refIndex == 0)
        {
            if ((int)compoundMode < 18)
            {
                return compoundMode;
            }
            if (compoundMode == (BlockSizeKind)25 || compoundMode == (BlockSizeKind)21 || compoundMode == (BlockSizeKind)23)
            {
                return (BlockSizeKind)17;
            }
            if (compoundMode == (BlockSizeKind)18 || compoundMode == (BlockSizeKind)20)
            {
                return (BlockSizeKind)14;
            }
            if (compoundMode == (BlockSizeKind)19 || compoundMode == (BlockSizeKind)22)
            {
                return (BlockSizeKind)15;
            }
            return (BlockSizeKind)16;
        }
        if (compoundMode == (BlockSizeKind)25 || compoundMode == (BlockSizeKind)20 || compoundMode == (BlockSizeKind)22)
        {
            return (BlockSizeKind)17;
        }
        if (compoundMode == (BlockSizeKind)18 || compoundMode == (BlockSizeKind)21)
        {
            return (BlockSizeKind)14;
        }
        if (compoundMode == (BlockSizeKind)19 || compoundMode == (BlockSizeKind)23)
        {
            return (BlockSizeKind)15;
        }
        return (BlockSizeKind)16;
    }

    /// <summary>
    /// Reads a vector difference and adds it to the prediction for refIndex. A joint value of 2 or
    /// 3 reads component 0, and 1 or 3 reads component 1; an unread component adds 0. bymo tells
    /// the readers whether this is the fast path.
    /// </summary>
    private ReferenceEntry ReadMvDelta(int refIndex, MotionVectorSet vectors)
    {
        ReferenceEntry mvContext = new ReferenceEntry();
        int[] diff = new int[2];
        if (vectors.GetFrameInfo().UseFastPath)
        {
            mvContext.bymo = 1;
        }
        else
        {
            mvContext.bymo = 0;
        }
        mvContext.bymn = (axo)symbolReader.GetCompoundTypeContextE(mvContext);
        if (mvContext.bymn == (axo)2 || mvContext.bymn == (axo)3)
        {
            diff[0] = ReadMvComponent(mvContext, 0);
        }
        if (mvContext.bymn == (axo)1 || mvContext.bymn == (axo)3)
        {
            diff[1] = ReadMvComponent(mvContext, 1);
        }
        vectors.GetSecondaryVectors()[refIndex][0] = checked(vectors.GetPrimaryVectors()[refIndex][0] + diff[0]);
        vectors.GetSecondaryVectors()[refIndex][1] = checked(vectors.GetPrimaryVectors()[refIndex][1] + diff[1]);
        return mvContext;
    }

    /// <summary>
    /// Reads one signed vector component. Class 0 packs tbr into bit 3, tbs into bits 1 and 2 and
    /// tbt into bit 0, then adds 1, so values 1, 2, 1 give 14. Class c reads c bits, starts from 2
    /// shifted left by c plus 2, and adds the same kind of packed value: class 1 with 1, 3, 1 gives
    /// 16 + 16 = 32. akmr fixes the middle field at 3, and a clear akmc fixes the low bit at 1.
    /// </summary>
    private int ReadMvComponent(ReferenceEntry mvContext, int component)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        tm info = new tm();
        info.tbo = component;
        info.tbw = checked((byte)symbolReader.GetCompoundTypeContextD(mvContext, component));
        info.tbq = (hqr)symbolReader.GetCompoundTypeContextC(mvContext, component);
        int magnitude;
        if ((int)info.tbq == 0)
        {
            info.tbr = checked((byte)symbolReader.GetCompoundTypeContextB(mvContext, component));
            if (frame.akmr)
            {
                info.tbs = 3;
            }
            else
            {
                info.tbs = checked((byte)symbolReader.GetCompoundTypeContextA(mvContext, component, info.tbr));
            }
            if (frame.akmc)
            {
                info.tbt = checked((byte)symbolReader.GetMvJointContextD(mvContext, component));
            }
            else
            {
                info.tbt = 1;
            }
            magnitude = checked((info.tbr << 3 | info.tbs << 1 | info.tbt) + 1);
        }
        else
        {
            int bits = 0;
            for (int i = 0; i < (int)info.tbq; i++)
            {
                info.tbp = checked((byte)symbolReader.GetMvJointContextA(mvContext, component, i));
                bits |= info.tbp << i;
            }
            magnitude = 2 << checked((int)info.tbq + 2);
            if (frame.akmr)
            {
                info.tbu = 3;
            }
            else
            {
                info.tbu = checked((byte)symbolReader.GetMvJointContextC(mvContext, component));
            }
            if (frame.akmc)
            {
                info.tbv = checked((byte)symbolReader.GetMvJointContextB(mvContext, component));
            }
            else
            {
                info.tbv = 1;
            }
            magnitude = checked(magnitude + ((bits << 3 | info.tbu << 1 | info.tbv) + 1));
        }
        // tbw is the sign; a nonzero value negates the magnitude.
        if (info.tbw <= 0)
        {
            return magnitude;
        }
        return checked(0 - magnitude);
    }

    /// <summary>
    /// Predicts every plane of the block. Inter-intra blocks first get an intra prediction whose
    /// mode is chosen from Transform.Layer. Inter blocks then call ReconstructBlock over the plane,
    /// normally in pieces of the block size divided by subsampling, each using the vectors of
    /// successive units. If any covered unit has first reference 0, the plane is predicted as one
    /// piece from the block's own position instead.
    /// </summary>
    private void ComputePrediction(BlockContext block, FrameHeader frame, DecoderState4 state, EncodedBlock sequence)
    {
        // The mask keeps the low bits of the unit position, giving the offset inside the
        // superblock by which ReadyFlags is indexed.
        int superblockMask = image.GetImageInfo().ascg().bufr ? 31 : 15;
        int rowInSuperblock = checked((int)((long)block.blueMask & superblockMask));
        int colInSuperblock = checked((int)((long)block.greenMask & superblockMask));
        for (int plane = 0; plane < checked(1u + block.redMask * 2u); plane++)
        {
            int planeSize = checked((int)decodeContext.GetPlaneSample((int)block.alphaMask, plane));
            int bw4 = LookupTables.GetByteTable03()[planeSize];
            int bh4 = LookupTables.GetByteTable04()[planeSize];
            int log2Width = checked(2 + LookupTables.GetByteTable01()[planeSize]);
            int log2Height = checked(2 + LookupTables.GetByteTable02()[planeSize]);
            int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
            int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
            int baseX = checked((int)((block.greenMask >> subX) * 4u));
            int baseY = checked((int)((block.blueMask >> subY) * 4u));
            // Rounded down to an even unit under subsampling, so a chroma block takes its vectors
            // from the units it covers.
            int candidateRow = checked((int)(block.blueMask >> subY << subY));
            int candidateCol = checked((int)(block.greenMask >> subX << subX));
            // isFlipped marks inter-intra: an inter block whose second reference is 0.
            block.isFlipped = block.colorSpace.IsEnabled && block.colorSpace.GetBuffer().agek[1] == (Argument)0;
            if (block.isFlipped)
            {
                BlockSizeKind intraMode;
                // Layer values 0, 1 and 2 map to the same intra mode numbers, and anything else
                // maps to 9.
                if ((int)block.colorSpace.Transform.Layer == 0)
                {
                    intraMode = (BlockSizeKind)0;
                }
                else if (block.colorSpace.Transform.Layer == (GradientDirection)1)
                {
                    intraMode = (BlockSizeKind)1;
                }
                else if (block.colorSpace.Transform.Layer == (GradientDirection)2)
                {
                    intraMode = (BlockSizeKind)2;
                }
                else
                {
                    intraMode = (BlockSizeKind)9;
                }
                checked
                {
                    // The top-right flag comes from the row above at one block width along, and
                    // the bottom-left flag from the column to the left at one block height down,
                    // both in the superblock's ReadyFlags.
                    Options.ancy().PredictBlock(
                        plane,
                        baseX,
                        baseY,
                        (int)(plane == 0 ? block.width : block.height),
                        (int)(plane == 0 ? block.stride : block.bitsPerPixel),
                        block.header.Grid.ReadyFlags[plane, (rowInSuperblock >> subY) - 1, (colInSuperblock >> subX) + bw4],
                        block.header.Grid.ReadyFlags[plane, (rowInSuperblock >> subY) + bh4, (colInSuperblock >> subX) - 1],
                        (int)intraMode,
                        log2Width,
                        log2Height,
                        sequence,
                        block,
                        frame);
                }
            }
            if (block.colorSpace.IsEnabled)
            {
                int predictionWidth = LookupTables.GetIntTable01()[(int)block.alphaMask] >> subX;
                int predictionHeight = LookupTables.GetIntTable02()[(int)block.alphaMask] >> subY;
                // Scans the luma units under this plane block; any unit with first reference 0
                // switches to one prediction of the whole block from the block's own position.
                bool someUseIntra = false;
                for (int y = 0; y < bh4 << subY; y++)
                {
                    for (int x = 0; x < bw4 << subX; x++)
                    {
                        if (frame.aksn()[checked(candidateRow + y), checked(candidateCol + x), 0] == 0)
                        {
                            someUseIntra = true;
                        }
                    }
                }
                if (someUseIntra)
                {
                    predictionWidth = checked(bw4 * 4);
                    predictionHeight = checked(bh4 * 4);
                    candidateRow = checked((int)block.blueMask);
                    candidateCol = checked((int)block.greenMask);
                }
                // rowStep and colStep advance the candidate unit once per piece; a piece width of
                // 2 in a plane block 4 samples wide gives calls at x 0 and 2 with candidate
                // columns candidateCol and candidateCol plus 1.
                int rowStep = 0;
                for (int y = 0; y < checked(bh4 * 4); y = checked(y + predictionHeight))
                {
                    int colStep = 0;
                    for (int x = 0; x < checked(bw4 * 4); x = checked(x + predictionWidth))
                    {
                        checked
                        {
                            Options.ancy().ReconstructBlock(plane, baseX + x, baseY + y, predictionWidth, predictionHeight, candidateRow + rowStep, candidateCol + colStep, frame, state, block, sequence);
                        }
                        colStep++;
                    }
                    rowStep++;
                }
            }
        }
    }

    /// <summary>
    /// Reconstructs the residual in chunks of at most 64 samples per side, 16 units apart, each
    /// using block size 12 when there is more than one chunk. In each chunk and plane, inter luma
    /// without Ready goes through TransformTree whether skipped or not. Everything else is tiled
    /// with TransformBlock at one transform size, which is 0 when Ready is set. A 128-sample block
    /// has four chunks, the second starting 16 units to the right.
    /// </summary>
    private void ReconstructResidual(CodecState mode, BlockContext block, FrameHeader frame, EncodedBlock sequence)
    {
        int chunksX = Math.Max(1, LookupTables.GetIntTable01()[(int)block.alphaMask] >> 6);
        int chunksY = Math.Max(1, LookupTables.GetIntTable02()[(int)block.alphaMask] >> 6);
        int chunkSize = checked((int)(chunksX > 1 || chunksY > 1 ? 12u : block.alphaMask));
        for (int chunkY = 0; chunkY < chunksY; chunkY++)
        {
            for (int chunkX = 0; chunkX < chunksX; chunkX++)
            {
                int rowMi = checked((int)((long)block.blueMask + (chunkY << 4)));
                int colMi = checked((int)((long)block.greenMask + (chunkX << 4)));
                for (int plane = 0; plane < checked(1u + block.redMask * 2u); plane++)
                {
                    int txSize = mode.GetReady() ? 0 : GetTxSize(plane, block.pixelReader.GetOptions().actd, block);
                    int stepX = LookupTables.GetByteTable18()[txSize] >> 2;
                    int stepY = LookupTables.GetByteTable19()[txSize] >> 2;
                    int planeSize = checked((int)decodeContext.GetPlaneSample(chunkSize, plane));
                    int num4x4Wide = LookupTables.GetByteTable03()[planeSize];
                    int num4x4High = LookupTables.GetByteTable04()[planeSize];
                    int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
                    int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
                    int baseX = checked((colMi >> subX) * 4);
                    int baseY = checked((rowMi >> subY) * 4);
                    if (mode.IsEnabled && !mode.GetReady() && plane <= 0)
                    {
                        checked
                        {
                            TransformTree(baseX, baseY, num4x4Wide * 4, num4x4High * 4, mode, block, frame, sequence);
                        }
                    }
                    else
                    {
                        int startX = checked((int)((block.greenMask >> subX) * 4u));
                        int startY = checked((int)((block.blueMask >> subY) * 4u));
                        for (int y = 0; y < num4x4High; y = checked(y + stepY))
                        {
                            for (int x = 0; x < num4x4Wide; x = checked(x + stepX))
                            {
                                checked
                                {
                                    // blockX and blockY count 4-sample steps from the block
                                    // origin, with the chunk offset, shifted for subsampling,
                                    // added.
                                    TransformBlock(plane, startX, startY, txSize, x + (chunkX << 4 >> subX), y + (chunkY << 4 >> subY), frame, mode, block, sequence);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles one transform unit. Intra blocks first predict it, from the palette or from the
    /// intra mode, where CFL uses mode 0 followed by ApplyDcCorrection. Blocks that are not skipped
    /// read coefficients and inverse-transform only when the end-of-block count is positive. The
    /// transform size and ReadyFlags are then recorded over the unit's area. A unit starting
    /// outside the frame does nothing.
    /// </summary>
    private void TransformBlock(int plane, int baseX, int baseY, int txSize, int blockX, int blockY, FrameHeader frame, CodecState mode, BlockContext block, EncodedBlock sequence)
    {
        int startX = checked(baseX + 4 * blockX);
        int startY = checked(baseY + 4 * blockY);
        int subX = plane > 0 ? image.GetImageInfo().ascg().buea.ColorDepth : 0;
        int subY = plane > 0 ? image.GetImageInfo().ascg().buea.Flags : 0;
        int row4 = startY << subY >> 2;
        int col4 = startX << subX >> 2;
        int superblockMask = image.GetImageInfo().ascg().bufr ? 31 : 15;
        int rowInSuperblock = row4 & superblockMask;
        int colInSuperblock = col4 & superblockMask;
        int stepX = LookupTables.GetByteTable18()[txSize] >> 2;
        int stepY = LookupTables.GetByteTable19()[txSize] >> 2;
        int maxX = checked(image.GetImageInfo().asch().Owner.akng * 4) >> subX;
        int maxY = checked(image.GetImageInfo().asch().Owner.aknh * 4) >> subY;
        if (startX >= maxX || startY >= maxY)
        {
            return;
        }
        if (!mode.IsEnabled)
        {
            if (plane == 0 && mode.Mapper.clii > 0 || plane != 0 && mode.Mapper.clih > 0)
            {
                Options.ancy().CopyPaletteBlock(plane, startX, startY, blockX, blockY, txSize, block);
            }
            else
            {
                bool isCfl = plane > 0 && block.colorSpace.boab == (cjz)13;
                int intraMode;
                if (plane == 0)
                {
                    intraMode = (int)block.colorSpace.boac;
                }
                else
                {
                    intraMode = (int)(isCfl ? (cjz)0 : block.colorSpace.boab);
                }
                int log2Width = LookupTables.GetByteTable20()[txSize];
                int log2Height = LookupTables.GetByteTable21()[txSize];
                // Left and above are unavailable only when the block's own flag is clear and the
                // unit sits on the block's left or top edge; units further in count as having
                // neighbours from earlier units.
                int haveLeft = (plane == 0 ? block.width : block.height) <= 0u && blockX <= 0 ? 0 : 1;
                int haveAbove = (plane == 0 ? block.stride : block.bitsPerPixel) <= 0u && blockY <= 0 ? 0 : 1;
                checked
                {
                    Options.ancy().PredictBlock(
                        plane,
                        startX,
                        startY,
                        haveLeft,
                        haveAbove,
                        block.header.Grid.ReadyFlags[plane, (rowInSuperblock >> subY) - 1, (colInSuperblock >> subX) + stepX],
                        block.header.Grid.ReadyFlags[plane, (rowInSuperblock >> subY) + stepY, (colInSuperblock >> subX) - 1],
                        intraMode,
                        log2Width,
                        log2Height,
                        sequence,
                        block,
                        frame);
                }
                if (isCfl)
                {
                    Options.ancy().ApplyDcCorrection(plane, startX, startY, txSize, sequence, frame, block);
                }
            }
            // For luma, aknf and akne keep the right and bottom sample edges of this unit.
            if (plane == 0)
            {
                frame.aknf = checked((uint)(startX + stepX * 4));
                frame.akne = checked((uint)(startY + stepY * 4));
            }
        }
        if (mode.Quality <= 0)
        {
            ImageHeader7 coefficients = ReadCoefficients(plane, startX, startY, txSize, block);
            if (coefficients.croj > 0)
            {
                Options.ancx().aish(plane, startX, startY, txSize, coefficients, frame, block, sequence);
            }
        }
        // Marking ReadyFlags after reconstruction is what lets later units see these samples as
        // available top-right or bottom-left neighbours.
        for (int y = 0; y < stepY; y++)
        {
            for (int x = 0; x < stepX; x++)
            {
                checked
                {
                    frame.aknd[plane, (row4 >> subY) + y, (col4 >> subX) + x] = txSize;
                    block.header.Grid.ReadyFlags[plane, (rowInSuperblock >> subY) + y, (colInSuperblock >> subX) + x] = true;
                }
            }
        }
    }

    /// <summary>
    /// Splits a luma region until it fits the transform size stored in Cells at its top-left unit,
    /// then decodes it as one unit of the size FindIndexByPair returns for its width and height.
    /// Wider regions split left and right, taller ones top and bottom, and square ones into
    /// quarters; a 32 by 16 region under a 16 by 16 size becomes two 16 by 16 units. Regions
    /// starting outside the frame are dropped.
    /// </summary>
    private void TransformTree(int startX, int startY, int width, int height, CodecState mode, BlockContext block, FrameHeader frame, EncodedBlock sequence)
    {
        int maxX = checked(image.GetImageInfo().asch().Owner.akng * 4);
        int maxY = checked(image.GetImageInfo().asch().Owner.aknh * 4);
        if (startX >= maxX || startY >= maxY)
        {
            return;
        }
        int row = startY >> 2;
        int col = startX >> 2;
        int txSize = block.pixelReader.Cells[checked(row - (int)block.blueMask), checked(col - (int)block.greenMask)];
        int txWidth = LookupTables.GetByteTable18()[txSize];
        int txHeight = LookupTables.GetByteTable19()[txSize];
        if (width <= txWidth && height <= txHeight)
        {
            int size = decodeContext.FindIndexByPair(width, height);
            TransformBlock(0, startX, startY, size, 0, 0, frame, mode, block, sequence);
            return;
        }
        if (width > height)
        {
            TransformTree(startX, startY, width / 2, height, mode, block, frame, sequence);
            TransformTree(checked(startX + width / 2), startY, width / 2, height, mode, block, frame, sequence);
            return;
        }
        if (width < height)
        {
            TransformTree(startX, startY, width, height / 2, mode, block, frame, sequence);
            TransformTree(startX, checked(startY + height / 2), width, height / 2, mode, block, frame, sequence);
            return;
        }
        TransformTree(startX, startY, width / 2, height / 2, mode, block, frame, sequence);
        TransformTree(checked(startX + width / 2), startY, width / 2, height / 2, mode, block, frame, sequence);
        TransformTree(startX, checked(startY + height / 2), width / 2, height / 2, mode, block, frame, sequence);
        TransformTree(checked(startX + width / 2), checked(startY + height / 2), width / 2, height / 2, mode, block, frame, sequence);
    }

    /// <summary>
    /// Luma keeps its size. Chroma uses the largest size for the plane block, except that a size
    /// with either side 64 is replaced by index 9 when its width is 16, by 10 when its height is
    /// 16, and by 3 otherwise.
    /// </summary>
    private int GetTxSize(int plane, int txSize, BlockContext block)
    {
        if (plane == 0)
        {
            return txSize;
        }
        uint planeSize = decodeContext.GetPlaneSample(checked((int)block.alphaMask), plane);
        int uvTxSize = LookupTables.GetByteTable06()[(int)planeSize];
        if (LookupTables.GetByteTable18()[uvTxSize] == 64 || LookupTables.GetByteTable19()[uvTxSize] == 64)
        {
            if (LookupTables.GetByteTable18()[uvTxSize] == 16)
            {
                return 9;
            }
            if (LookupTables.GetByteTable19()[uvTxSize] == 16)
            {
                return 10;
            }
            return 3;
        }
        return uvTxSize;
    }

    /// <summary>
    /// Reads one transform unit's coefficients and updates the coefficient contexts. After the
    /// all-zero flag, luma reads its transform type, a scan is chosen, and the end-of-block
    /// position is read as a class plus extra bits. Levels are read in reverse scan order, then
    /// signs and large remainders in forward order. The level sum, capped at 63, and the DC
    /// category go into the above and left contexts over the unit.
    /// </summary>
    private ImageHeader7 ReadCoefficients(int plane, int startX, int startY, int txSize, BlockContext block)
    {
        ImageHeader7 coefficients = new ImageHeader7();
        int col4 = startX >> 2;
        int row4 = startY >> 2;
        int width4 = LookupTables.GetByteTable18()[txSize] >> 2;
        int height4 = LookupTables.GetByteTable19()[txSize] >> 2;
        // croy is the rounded mean of the values from tables 16 and 17; crov is 0 for luma and 1
        // for chroma.
        coefficients.croy = checked(LookupTables.GetByteTable16()[txSize] + LookupTables.GetByteTable17()[txSize] + 1) >> 1;
        coefficients.crov = plane > 0 ? 1 : 0;
        // At most 1024 entries, and 512 for sizes 17 and 18; a 16 by 8 transform gets 128.
        int maxCoefficients = txSize == 17 || txSize == 18
            ? 512
            : Math.Min(1024, checked(LookupTables.GetByteTable18()[txSize] * LookupTables.GetByteTable19()[txSize]));
        coefficients.crow = new int[maxCoefficients];
        coefficients.SetWeights(new int[64, 64]);
        coefficients.croz = checked(new byte[row4 + height4, col4 + width4]);
        coefficients.croj = 0;
        int culLevel = 0;
        int dcCategory = 0;
        coefficients.croe = symbolReader.GetWedgeContext(block, plane, txSize, width4, col4, height4, row4, coefficients.croy) > 0;
        // An all-zero luma unit writes type 0 into its area of croz; no coefficients are read, and
        // the contexts receive 0 and 0.
        if (coefficients.croe)
        {
            if (plane == 0)
            {
                for (int x = 0; x < width4; x++)
                {
                    for (int y = 0; y < height4; y++)
                    {
                        coefficients.croz[checked(row4 + y), checked(col4 + x)] = 0;
                    }
                }
            }
        }
        else
        {
            if (plane == 0)
            {
                ComputeTxType(col4, row4, txSize, block.colorSpace, coefficients);
            }
            coefficients.SetMode(decodeContext.GetPredictedSample(plane, txSize, col4, row4, coefficients, block.colorSpace));
            int[] scan = GetScan((clo)txSize, coefficients);
            // The end-of-block symbol set depends on area: each side's log2 is capped at 5, the
            // two are summed, and 4 is subtracted. A 4 by 4 unit gives 0; 32 by 32 and 64 by 64
            // both give 6.
            int eobMultisize = checked(Math.Min(LookupTables.GetByteTable20()[txSize], (byte)5) + Math.Min(LookupTables.GetByteTable21()[txSize], (byte)5) - 4);
            int eobPt;
            switch (eobMultisize)
            {
                case 0:
                    coefficients.croo = symbolReader.GetInterpFilterContextE(block.colorSpace, plane, txSize, col4, row4, coefficients, coefficients.crov);
                    eobPt = checked(coefficients.croo + 1);
                    break;
                case 1:
                    coefficients.croq = symbolReader.GetInterpFilterContextD(block.colorSpace, plane, txSize, col4, row4, coefficients, coefficients.crov);
                    eobPt = checked(coefficients.croq + 1);
                    break;
                case 2:
                    coefficients.cros = symbolReader.GetInterpFilterContextC(block.colorSpace, plane, txSize, col4, row4, coefficients, coefficients.crov);
                    eobPt = checked(coefficients.cros + 1);
                    break;
                case 3:
                    coefficients.cron = symbolReader.GetInterpFilterContextB(block.colorSpace, plane, txSize, col4, row4, coefficients, coefficients.crov);
                    eobPt = checked(coefficients.cron + 1);
                    break;
                case 4:
                    coefficients.crop = symbolReader.GetInterpFilterContextA(block.colorSpace, plane, txSize, col4, row4, coefficients, coefficients.crov);
                    eobPt = checked(coefficients.crop + 1);
                    break;
                case 5:
                    coefficients.cror = symbolReader.GetSegmentContextB(coefficients.crov);
                    eobPt = checked(coefficients.cror + 1);
                    break;
                default:
                    coefficients.crom = symbolReader.GetSegmentContextA(coefficients.crov);
                    eobPt = checked(coefficients.crom + 1);
                    break;
            }
            // An eobPt of 0 or 1 is the count itself. Larger values give a base of 2 to the power
            // eobPt minus 2, plus 1, and extra flags add the lower bits. eobPt 5 gives base 9; the
            // context-coded flag adds 4, and two plain flags add 2 and 1, covering 9 to 16.
            coefficients.croj = eobPt < 2 ? eobPt : checked((1 << eobPt - 2) + 1);
            int eobShift = Math.Max(-1, checked(eobPt - 3));
            if (eobShift >= 0)
            {
                coefficients.crok = symbolReader.GetLoopRestorationContext(coefficients.croy, coefficients.crov, eobPt);
                if (coefficients.crok > 0)
                {
                    coefficients.croj = checked(coefficients.croj + (1 << eobShift));
                }
                for (int i = 1; i < Math.Max(0, checked(eobPt - 2)); i++)
                {
                    eobShift = checked(Math.Max(0, eobPt - 2) - 1 - i);
                    coefficients.crol = symbolReader.DecodeSymbol(1);
                    if (coefficients.crol > 0)
                    {
                        coefficients.croj = checked(coefficients.croj + (1 << eobShift));
                    }
                }
            }
            // The last coefficient is known to be nonzero, so its symbol is offset by 1. Levels
            // above 2 add up to four further symbols, stopping once one is below 3, so a level
            // reaches at most 15.
            for (int c = checked(coefficients.croj - 1); c >= 0; c--)
            {
                int position = scan[c];
                int level;
                if (c == checked(coefficients.croj - 1))
                {
                    coefficients.crog = symbolReader.GetDeltaLfContextA(block.colorSpace, txSize, plane, col4, row4, scan, c, coefficients.croy, coefficients.crov, coefficients);
                    level = checked(coefficients.crog + 1);
                }
                else
                {
                    coefficients.crof = symbolReader.GetDeltaLfContextB(block.colorSpace, txSize, plane, col4, row4, scan, c, coefficients.croy, coefficients.crov, coefficients);
                    level = coefficients.crof;
                }
                if (level > 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        coefficients.croh = symbolReader.GetPartitionContext(block.colorSpace, txSize, position, plane, col4, row4, coefficients, coefficients.croy, coefficients.crov);
                        level = checked(level + coefficients.croh);
                        if (coefficients.croh < 3)
                        {
                            break;
                        }
                    }
                }
                coefficients.crow[position] = level;
            }
            for (int c = 0; c < coefficients.croj; c++)
            {
                int position = scan[c];
                bool negative;
                if (coefficients.crow[position] != 0)
                {
                    if (c == 0)
                    {
                        // The sign at scan position 0 has its own context; every other nonzero
                        // sign is a single DecodeSymbol(1).
                        coefficients.croi = symbolReader.GetCflContext(block.colorSpace, plane, width4, col4, height4, row4, coefficients.crov) > 0;
                        negative = coefficients.croi;
                    }
                    else
                    {
                        coefficients.crox = symbolReader.DecodeSymbol(1) > 0;
                        negative = coefficients.crox;
                    }
                }
                else
                {
                    negative = false;
                }
                // Levels above 14 are replaced by an Exp-Golomb value plus 14: bits are counted up
                // to the first 1, then one fewer bits are read. A first bit of 1 gives 15; a 0,
                // then a 1, then a 1 gives 17.
                if (coefficients.crow[position] > 14)
                {
                    int length = 0;
                    do
                    {
                        length = checked(length + 1);
                        coefficients.crou = symbolReader.DecodeSymbol(1);
                    }
                    while (coefficients.crou <= 0);
                    int golomb = 1;
                    for (int i = checked(length - 2); i >= 0; i--)
                    {
                        coefficients.crot = symbolReader.DecodeSymbol(1);
                        golomb = golomb << 1 | coefficients.crot;
                    }
                    coefficients.crow[position] = checked(golomb + 12 + 2);
                }
                // The DC category is 1 for a negative DC, 2 for a positive one, and stays 0 when
                // the DC is zero.
                if (position == 0 && coefficients.crow[position] > 0)
                {
                    dcCategory = negative ? 1 : 2;
                }
                // Only the low 20 bits of each level are kept before it joins the level sum.
                coefficients.crow[position] = coefficients.crow[position] & 1048575;
                culLevel = checked(culLevel + coefficients.crow[position]);
                if (negative)
                {
                    coefficients.crow[position] = checked(0 - coefficients.crow[position]);
                }
            }
            culLevel = Math.Min(63, culLevel);
        }
        for (int x = 0; x < width4; x++)
        {
            block.header.Grid.SecondCounts[plane, checked(col4 + x)] = (uint)culLevel;
            block.header.Grid.clge[plane, checked(col4 + x)] = (uint)dcCategory;
        }
        for (int y = 0; y < height4; y++)
        {
            block.header.Grid.RightCounts[plane, checked(row4 + y)] = (uint)culLevel;
            block.header.Grid.LeftCounts[plane, checked(row4 + y)] = (uint)dcCategory;
        }
        return coefficients;
    }

    /// <summary>
    /// Scan for the row class of transform types, chosen by transform size; sizes not listed get
    /// aeas.
    /// </summary>
    private int[] GetMrowScan(clo txSize)
    {
        switch ((int)txSize)
        {
            case 0:
                return ScanTables.Table03;
            case 5:
                return ScanTables.Table06;
            case 6:
                return ScanTables.Table09;
            case 1:
                return ScanTables.Table12;
            case 7:
                return ScanTables.aead;
            case 8:
                return ScanTables.aeag;
            case 2:
                return ScanTables.Table21;
            case 13:
                return ScanTables.Table27;
            default:
                return ScanTables.aeas;
        }
    }

    /// <summary>
    /// Column-class counterpart of GetMrowScan; sizes not listed get aear.
    /// </summary>
    private int[] GetMcolScan(clo txSize)
    {
        switch ((int)txSize)
        {
            case 0:
                return ScanTables.Table02;
            case 5:
                return ScanTables.Table05;
            case 6:
                return ScanTables.Table08;
            case 1:
                return ScanTables.Table11;
            case 7:
                return ScanTables.aeac;
            case 8:
                return ScanTables.Table17;
            case 2:
                return ScanTables.Table20;
            case 13:
                return ScanTables.Table26;
            default:
                return ScanTables.aear;
        }
    }

    /// <summary>
    /// Default scan per transform size; sizes not listed get Table24.
    /// </summary>
    private int[] GetDefaultScan(clo txSize)
    {
        switch ((int)txSize)
        {
            case 0:
                return ScanTables.Table01;
            case 5:
                return ScanTables.Table04;
            case 6:
                return ScanTables.Table07;
            case 1:
                return ScanTables.adzy;
            case 7:
                return ScanTables.Table13;
            case 8:
                return ScanTables.Table16;
            case 2:
                return ScanTables.Table19;
            case 9:
                return ScanTables.Table22;
            case 10:
                return ScanTables.aeal;
            case 13:
                return ScanTables.aean;
            case 14:
                return ScanTables.Table28;
            case 15:
                return ScanTables.aeat;
            case 16:
                return ScanTables.Table32;
            default:
                return ScanTables.Table24;
        }
    }

    /// <summary>
    /// Sizes 17 and 18, and sizes whose table-17 value is 4, have fixed scans. Otherwise the value
    /// from GetMode decides: 9 gives the default scan, 10, 12 and 14 the row scan, 11, 13 and 15
    /// the column scan, and anything else the default.
    /// </summary>
    private int[] GetScan(clo txSize, ImageHeader7 coefficients)
    {
        if (txSize == (clo)17)
        {
            return ScanTables.Table22;
        }
        if (txSize == (clo)18)
        {
            return ScanTables.aeal;
        }
        if (LookupTables.GetByteTable17()[(int)txSize] == 4)
        {
            return ScanTables.Table24;
        }
        if (coefficients.GetMode() == 9)
        {
            return GetDefaultScan(txSize);
        }
        bool rowScan = coefficients.GetMode() == 10 || coefficients.GetMode() == 12 || coefficients.GetMode() == 14;
        bool columnScan = coefficients.GetMode() == 11 || coefficients.GetMode() == 13 || coefficients.GetMode() == 15;
        if (rowScan)
        {
            return GetMrowScan(txSize);
        }
        if (columnScan)
        {
            return GetMcolScan(txSize);
        }
        return GetDefaultScan(txSize);
    }

    /// <summary>
    /// Luma angle delta, read only for block-size index 3 or more and a mode that akuq accepts; the
    /// coded value is centred on 3, so 0 gives -3. Otherwise the delta is 0.
    /// </summary>
    private void ReadAngleInfoY(CodecState mode)
    {
        mode.Lookup.cliz = 0;
        if (mode.GetContext().alphaMask >= 3u && image.GetImageInfo().asch().Owner.akuq((int)mode.boac) > 0)
        {
            mode.Lookup.clix = symbolReader.GetColIndexContext(mode);
            mode.Lookup.cliz = checked(mode.Lookup.clix - 3);
        }
    }

    /// <summary>
    /// Chroma counterpart, tested with the chroma mode.
    /// </summary>
    private void ReadAngleInfoUv(CodecState mode)
    {
        mode.Lookup.cliy = 0;
        if (mode.GetContext().alphaMask >= 3u && image.GetImageInfo().asch().Owner.akuq((int)mode.boab) > 0)
        {
            mode.Lookup.cliw = symbolReader.GetRowIndexContext(mode);
            mode.Lookup.cliy = checked(mode.Lookup.cliw - 3);
        }
    }

    /// <summary>
    /// Reads the CFL signs as one joint value s: the U sign is (s+1)/3 and the V sign (s+1)%3, so s
    /// 4 gives 1 and 2. A sign of 0 makes that alpha 0; otherwise the magnitude is a symbol plus 1,
    /// negated when the sign is 1.
    /// </summary>
    private SegmentSet ReadCflAlphas()
    {
        SegmentSet alphas = new SegmentSet();
        alphas.Header = (jla)symbolReader.GetQuadContext();
        int signU = checked((int)alphas.Header + 1) / 3;
        int signV = checked((int)alphas.Header + 1) % 3;
        if (signU != 0)
        {
            alphas.Segment1 = (dce)symbolReader.GetGridContextMirror(signU, signV);
            alphas.ccik = (dce)checked(1 + (int)alphas.Segment1);
            if (signU == 1)
            {
                alphas.ccik = (dce)checked(0 - (int)alphas.ccik);
            }
        }
        else
        {
            alphas.ccik = (dce)0;
        }
        if (signV != 0)
        {
            alphas.Segment2 = (dce)symbolReader.GetGridContext(signV, signU);
            alphas.ccil = (dce)checked(1 + (int)alphas.Segment2);
            if (signV == 1)
            {
                alphas.ccil = (dce)checked(0 - (int)alphas.ccil);
            }
        }
        else
        {
            alphas.ccil = (dce)0;
        }
        return alphas;
    }

    /// <summary>
    /// Reads the palettes into mode.Mapper in place. Luma (for mode 0) and chroma (for chroma mode
    /// 0 with chroma present) each read a flag and a size of symbol plus 2. Reuse flags over the
    /// neighbour cache follow, then new colours coded as deltas with a shrinking bit width, then a
    /// sort. V follows U either as wrapping signed deltas or as literals.
    /// </summary>
    private ImageHeader6 ReadPaletteModeInfo(CodecState mode)
    {
        ImageHeader6 palette = mode.Mapper;
        EncodingState format = image.GetImageInfo().ascg().buea;
        BlockContext block = mode.GetContext();
        int paletteBits = 0;
        palette.clhr = checked(LookupTables.GetByteTable01()[(int)block.alphaMask] + LookupTables.GetByteTable02()[(int)block.alphaMask] - 2);
        if ((int)mode.boac == 0)
        {
            palette.clhu = symbolReader.GetRefMvContext(mode) > 0;
            if (palette.clhu)
            {
                palette.clig = symbolReader.GetAngleContextB(mode);
                palette.clii = checked(palette.clig + 2);
                palette.clhx = new short[palette.clii];
                if (block.rawSamples == null)
                {
                    block.rawSamples = new short[16];
                }
                // The cache is built in block.rawSamples, allocated with 16 entries on first use;
                // one reuse flag per cache entry is read until the palette is full.
                int cacheSize = GetPaletteCache(0, mode);
                int index = 0;
                for (int i = 0; i < cacheSize && index < palette.clii; i++)
                {
                    palette.clik = symbolReader.DecodeSymbol(1) > 0;
                    if (palette.clik)
                    {
                        palette.clhx[index] = block.rawSamples[i];
                        index++;
                    }
                }
                // The first new colour is a literal of bit-depth bits; the following ones use a
                // width of bit depth minus 3 plus a value from DecodeSymbol(2).
                if (index < palette.clii)
                {
                    palette.clhx[index] = checked((short)symbolReader.DecodeSymbol(format.GetCount()));
                    index++;
                }
                if (index < palette.clii)
                {
                    palette.clie = symbolReader.DecodeSymbol(2);
                    paletteBits = checked(format.GetCount() - 3 + palette.clie);
                }
                // Each luma colour is the previous one plus the delta plus 1, so colours strictly
                // increase; the width then shrinks to the bits needed for what remains. At 8 bits,
                // 200 plus 4 plus 1 gives 205, and the remaining range of 50 needs 6 bits.
                while (index < palette.clii)
                {
                    palette.clib = symbolReader.DecodeSymbol(paletteBits);
                    palette.clib = checked(palette.clib + 1);
                    palette.clhx[index] = checked((short)BitMath.ClampToBitDepth(palette.clhx[index - 1] + palette.clib, format.GetCount()));
                    int range = checked((1 << format.GetCount()) - palette.clhx[index] - 1);
                    paletteBits = Math.Min(paletteBits, BitMath.CeilLog2(range));
                    index++;
                }
                SortColors(palette.clhx, 0, checked(palette.clii - 1));
            }
        }
        if (block.redMask > 0u && (int)mode.boab == 0)
        {
            palette.clht = symbolReader.GetTileContext(mode) > 0;
            if (palette.clht)
            {
                palette.clif = symbolReader.GetAngleContextA(mode);
                palette.clih = checked(palette.clif + 2);
                palette.clhv = new short[palette.clih];
                palette.clhw = new short[palette.clih];
                if (block.rawSamples == null)
                {
                    block.rawSamples = new short[16];
                }
                int cacheSize = GetPaletteCache(1, mode);
                int index = 0;
                for (int i = 0; i < cacheSize && index < palette.clih; i++)
                {
                    palette.clij = symbolReader.DecodeSymbol(1) > 0;
                    if (palette.clij)
                    {
                        palette.clhv[index] = block.rawSamples[i];
                        index++;
                    }
                }
                if (index < palette.clih)
                {
                    palette.clhv[index] = checked((short)symbolReader.DecodeSymbol(format.GetCount()));
                    index++;
                }
                if (index < palette.clih)
                {
                    palette.clic = symbolReader.DecodeSymbol(2);
                    paletteBits = checked(format.GetCount() - 3 + palette.clic);
                }
                // U deltas add no 1, so equal colours are possible, and the remaining range counts
                // one more value than for luma.
                while (index < palette.clih)
                {
                    palette.clhz = symbolReader.DecodeSymbol(paletteBits);
                    palette.clhv[index] = checked((short)BitMath.ClampToBitDepth(palette.clhv[index - 1] + palette.clhz, format.GetCount()));
                    int range = checked((1 << format.GetCount()) - palette.clhv[index]);
                    paletteBits = Math.Min(paletteBits, BitMath.CeilLog2(range));
                    index++;
                }
                SortColors(palette.clhv, 0, checked(palette.clih - 1));
                palette.clhs = symbolReader.DecodeSymbol(1) > 0;
                // V deltas are signed and wrap modulo 2 to the bit depth: at 8 bits, 250 plus 10
                // becomes 4.
                if (palette.clhs)
                {
                    int maxValue = 1 << format.GetCount();
                    palette.clid = symbolReader.DecodeSymbol(2);
                    paletteBits = checked(format.GetCount() - 4 + palette.clid);
                    palette.clhw[0] = checked((short)symbolReader.DecodeSymbol(format.GetCount()));
                    for (index = 1; index < palette.clih; index++)
                    {
                        palette.clia = symbolReader.DecodeSymbol(paletteBits);
                        if (palette.clia > 0)
                        {
                            palette.clhy = symbolReader.DecodeSymbol(1);
                            if (palette.clhy > 0)
                            {
                                palette.clia = checked(0 - palette.clia);
                            }
                        }
                        int value = checked(palette.clhw[index - 1] + palette.clia);
                        if (value < 0)
                        {
                            value = checked(value + maxValue);
                        }
                        if (value >= maxValue)
                        {
                            value = checked(value - maxValue);
                        }
                        palette.clhw[index] = checked((short)BitMath.ClampToBitDepth(value, format.GetCount()));
                    }
                }
                else
                {
                    for (index = 0; index < palette.clih; index++)
                    {
                        palette.clhw[index] = checked((short)symbolReader.DecodeSymbol(format.GetCount()));
                    }
                }
            }
        }
        return palette;
    }

    /// <summary>
    /// Sorts the inclusive range from start to end in place; GetPaletteCache relies on stored
    /// palettes being ascending.
    /// </summary>
    private void SortColors(short[] colors, int start, int end)
    {
        Array.Sort(colors, start, checked(end - start + 1));
    }

    /// <summary>
    /// Merges the above and left neighbours' stored palettes, both ascending, into the block's
    /// cache as one ascending list with adjacent repeats dropped, and returns its length. Above is
    /// used only when the block does not start on a 64-sample row, and left only when available.
    /// Above 10, 40 and left 10, 20, 40 give 10, 20, 40.
    /// </summary>
    private int GetPaletteCache(int plane, CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        BlockContext block = mode.GetContext();
        short[] cache = block.rawSamples;
        int aboveCount = 0;
        if ((checked(block.blueMask * 4u) & 63u) > 0u)
        {
            aboveCount = frame.aktb()[plane, (int)checked(block.blueMask - 1u), (int)block.greenMask];
        }
        int leftCount = 0;
        if (block.width > 0u)
        {
            leftCount = frame.aktb()[plane, (int)block.blueMask, (int)checked(block.greenMask - 1u)];
        }
        short[] aboveColors = aboveCount > 0 ? frame.aktd()[plane, (int)checked(block.blueMask - 1u), (int)block.greenMask] : null;
        short[] leftColors = leftCount > 0 ? frame.aktd()[plane, (int)block.blueMask, (int)checked(block.greenMask - 1u)] : null;
        int aboveIndex = 0;
        int leftIndex = 0;
        int count = 0;
        while (aboveIndex < aboveCount && leftIndex < leftCount)
        {
            short aboveColor = aboveColors[aboveIndex];
            short leftColor = leftColors[leftIndex];
            if (leftColor < aboveColor)
            {
                if (count == 0 || leftColor != cache[checked(count - 1)])
                {
                    cache[count] = leftColor;
                    count++;
                }
                leftIndex++;
            }
            else
            {
                if (count == 0 || aboveColor != cache[checked(count - 1)])
                {
                    cache[count] = aboveColor;
                    count++;
                }
                aboveIndex++;
                // Equal heads are taken once and both lists advance.
                if (leftColor == aboveColor)
                {
                    leftIndex++;
                }
            }
        }
        while (aboveIndex < aboveCount)
        {
            short color = aboveColors[aboveIndex];
            aboveIndex++;
            if (count == 0 || color != cache[checked(count - 1)])
            {
                cache[count] = color;
                count++;
            }
        }
        while (leftIndex < leftCount)
        {
            short color = leftColors[leftIndex];
            leftIndex++;
            if (count == 0 || color != cache[checked(count - 1)])
            {
                cache[count] = color;
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Fills croz over the luma unit's area with its transform type. A type is read only when
    /// GetTxType returns a nonzero set and the quantizer (from aisg with segmentation, from cdpq
    /// otherwise) is positive. Inter blocks map the symbol through one of three inter sets and
    /// intra blocks through one of two; otherwise the type is 0.
    /// </summary>
    private void ComputeTxType(int col4, int row4, int txSize, CodecState mode, ImageHeader7 coefficients)
    {
        SlotState txType = new SlotState();
        txType.budr = decodeContext.GetTxType(txSize, mode);
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        bool segmentationEnabled = frame.aklv.admg;
        if ((int)txType.budr > 0
            && (segmentationEnabled ? Options.ancx().aisg(1, mode.Options.bdmv, frame, mode.GetContext()) : frame.akls.cdpq) > 0)
        {
            if (mode.IsEnabled)
            {
                txType.budp = symbolReader.GetTxTypeContext((int)txType.budr, txSize);
                if (txType.budr == (TxType)1)
                {
                    txType.SetFlags(interTxTypeSet1[txType.budp]);
                }
                else if (txType.budr == (TxType)2)
                {
                    txType.SetFlags(interTxTypeSet2[txType.budp]);
                }
                else
                {
                    txType.SetFlags(interTxTypeSet3[txType.budp]);
                }
            }
            else
            {
                txType.length = symbolReader.GetIntraModeContext(mode, (int)txType.budr, txSize);
                if (txType.budr == (TxType)1)
                {
                    txType.SetFlags(intraTxTypeSet1[txType.length]);
                }
                else
                {
                    txType.SetFlags(intraTxTypeSet2[txType.length]);
                }
            }
        }
        else
        {
            txType.SetFlags(0);
        }
        // The type is copied to every unit of the transform, so lookups by any unit of it find the
        // same value.
        for (int x = 0; x < LookupTables.GetByteTable18()[txSize] >> 2; x++)
        {
            for (int y = 0; y < LookupTables.GetByteTable19()[txSize] >> 2; y++)
            {
                coefficients.croz[checked(row4 + y), checked(col4 + x)] = txType.GetFlags();
            }
        }
    }

    /// <summary>
    /// Reads palette colour indices for the block. The first index comes from DecodeTruncated; the
    /// rest follow anti-diagonal order over the part inside the frame, each mapped through the
    /// colour order from GetPaletteColorContext. Cells outside the frame copy the last visible
    /// column, then the last visible row. Chroma shifts the dimensions by subsampling and widens
    /// sides under 4 by 2.
    /// </summary>
    private gzn ReadPaletteTokens(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        gzn tokens = new gzn();
        BlockContext block = mode.GetContext();
        block.palette = tokens;
        int blockHeight = LookupTables.GetIntTable02()[(int)block.alphaMask];
        int blockWidth = LookupTables.GetIntTable01()[(int)block.alphaMask];
        // Clipped to the frame: the frame units left, times 4, capped at the block size.
        long onscreenHeight = Math.Min((long)blockHeight, checked((frame.aknh - (long)block.blueMask) * 4L));
        long onscreenWidth = Math.Min((long)blockWidth, checked((frame.akng - (long)block.greenMask) * 4L));
        if (mode.Mapper.clii > 0)
        {
            tokens.bizz = checked((short)symbolReader.DecodeTruncated(mode.Mapper.clii));
            tokens.bjac = checked(new short[Math.Max(onscreenHeight + onscreenWidth, onscreenHeight + blockHeight), Math.Max(onscreenWidth + blockWidth, onscreenWidth + onscreenHeight)]);
            tokens.bjac[0, 0] = tokens.bizz;
            // Diagonal i holds the cells whose row plus column equals i, visited from the highest
            // column down; a 2 by 2 area visits (0,1), (1,0), then (1,1).
            for (int i = 1; i < checked(onscreenHeight + onscreenWidth - 1L); i++)
            {
                for (int j = checked((int)Math.Min((long)i, onscreenWidth - 1L)); j >= Math.Max(0L, checked(i - onscreenHeight + 1L)); j--)
                {
                    // bjae is stored on tokens before each read, and tokens is reachable from mode
                    // through block.palette, which is set above.
                    tokens.bjae = GetPaletteColorContext(tokens.bjac, checked(i - j), j, mode.Mapper.clii);
                    tokens.bjab = symbolReader.GetMotionVectorContext(mode);
                    tokens.bjac[checked(i - j), j] = tokens.bjae.azeb[tokens.bjab];
                }
            }
            for (int y = 0; y < onscreenHeight; y++)
            {
                for (int x = checked((int)onscreenWidth); x < blockWidth; x++)
                {
                    tokens.bjac[y, x] = tokens.bjac[y, checked(onscreenWidth - 1L)];
                }
            }
            for (int y = checked((int)onscreenHeight); y < blockHeight; y++)
            {
                for (int x = 0; x < blockWidth; x++)
                {
                    tokens.bjac[y, x] = tokens.bjac[checked(onscreenHeight - 1L), x];
                }
            }
        }
        if (mode.Mapper.clih > 0)
        {
            tokens.bizy = checked((short)symbolReader.DecodeTruncated(mode.Mapper.clih));
            blockHeight >>= image.GetImageInfo().ascg().buea.Flags;
            blockWidth >>= image.GetImageInfo().ascg().buea.ColorDepth;
            onscreenHeight >>= image.GetImageInfo().ascg().buea.Flags;
            onscreenWidth >>= image.GetImageInfo().ascg().buea.ColorDepth;
            // A chroma side that shrinks below 4 under subsampling, such as 4 becoming 2, is
            // widened by 2, and the visible size with it.
            if (blockWidth < 4)
            {
                blockWidth = checked(blockWidth + 2);
                onscreenWidth = checked(onscreenWidth + 2L);
            }
            if (blockHeight < 4)
            {
                blockHeight = checked(blockHeight + 2);
                onscreenHeight = checked(onscreenHeight + 2L);
            }
            tokens.bjad = checked(new short[Math.Max(onscreenHeight + onscreenWidth, onscreenHeight + blockHeight), Math.Max(onscreenWidth + blockWidth, onscreenWidth + onscreenHeight)]);
            tokens.bjad[0, 0] = tokens.bizy;
            for (int i = 1; i < checked(onscreenHeight + onscreenWidth - 1L); i++)
            {
                for (int j = checked((int)Math.Min((long)i, onscreenWidth - 1L)); j >= Math.Max(0L, checked(i - onscreenHeight + 1L)); j--)
                {
                    tokens.bjae = GetPaletteColorContext(tokens.bjad, checked(i - j), j, mode.Mapper.clih);
                    tokens.bjaa = symbolReader.GetMotionModeContext(mode);
                    tokens.bjad[checked(i - j), j] = tokens.bjae.azeb[tokens.bjaa];
                }
            }
            for (int y = 0; y < onscreenHeight; y++)
            {
                for (int x = checked((int)onscreenWidth); x < blockWidth; x++)
                {
                    tokens.bjad[y, x] = tokens.bjad[y, checked(onscreenWidth - 1L)];
                }
            }
            for (int y = checked((int)onscreenHeight); y < blockHeight; y++)
            {
                for (int x = 0; x < blockWidth; x++)
                {
                    tokens.bjad[y, x] = tokens.bjad[checked(onscreenHeight - 1L), x];
                }
            }
        }
        return tokens;
    }

    /// <summary>
    /// Ranks colours by their use at the left (weight 2), above-left (1) and above (2) positions
    /// and moves the top three to the front, with the earlier colour winning ties. It then hashes
    /// the top three scores with table 09. Left 3, above 3 and above-left 1 give the order 3, 1, 0,
    /// 2.
    /// </summary>
    private fev GetPaletteColorContext(short[,] colors, int row, int col, int paletteSize)
    {
        int[] scores = new int[8];
        fev context = new fev();
        context.azeb = new short[8];
        for (int i = 0; i < 8; i++)
        {
            scores[i] = 0;
            context.azeb[i] = (short)i;
        }
        if (col > 0)
        {
            scores[colors[row, checked(col - 1)]] = checked(scores[colors[row, col - 1]] + 2);
        }
        if (row > 0 && col > 0)
        {
            scores[colors[checked(row - 1), checked(col - 1)]] = checked(scores[colors[row - 1, col - 1]] + 1);
        }
        if (row > 0)
        {
            scores[colors[checked(row - 1), col]] = checked(scores[colors[row - 1, col]] + 2);
        }
        for (int i = 0; i < 3; i++)
        {
            int maxScore = scores[i];
            int maxIndex = i;
            // Only colours below paletteSize compete for each place.
            for (int j = checked(i + 1); j < paletteSize; j++)
            {
                if (scores[j] > maxScore)
                {
                    maxScore = scores[j];
                    maxIndex = j;
                }
            }
            if (maxIndex != i)
            {
                maxScore = scores[maxIndex];
                short maxColorOrder = context.azeb[maxIndex];
                for (int k = maxIndex; k > i; k--)
                {
                    scores[k] = scores[k - 1];
                    context.azeb[k] = context.azeb[k - 1];
                }
                scores[i] = maxScore;
                context.azeb[i] = maxColorOrder;
            }
        }
        context.azea = 0u;
        for (int i = 0; i < 3; i++)
        {
            context.azea = checked(context.azea + (uint)(scores[i] * LookupTables.GetByteTable09()[i]));
        }
        return context;
    }

    /// <summary>
    /// Marks the superblock's CDEF index unread with -1; with bufr set, the entries half a 12-size
    /// block right, down and diagonally are marked too.
    /// </summary>
    private void ClearCdefIndices(int row, int col)
    {
        gridTable.awle[row, col] = -1;
        if (image.GetImageInfo().ascg().bufr)
        {
            int half = LookupTables.GetByteTable03()[12];
            gridTable.awle[row, checked(col + half)] = -1;
            gridTable.awle[checked(row + half), col] = -1;
            gridTable.awle[checked(row + half), checked(col + half)] = -1;
        }
    }

    /// <summary>
    /// Reads a CDEF index once per CDEF unit: the first block that is not skipped finds -1 and
    /// reads it, and later blocks see the value. Skipped blocks, akmi, buef off and akmd read
    /// nothing. A block larger than the unit copies the index to every unit it covers. If the unit
    /// were 16, a block at (20, 36) would use (16, 32).
    /// </summary>
    private void ReadCdef(CodecState mode)
    {
        FrameHeader frame = image.GetImageInfo().asch().Owner;
        if (mode.Quality > 0 || frame.akmi || !image.GetImageInfo().ascg().buef || frame.akmd)
        {
            return;
        }
        int cdefSize = LookupTables.GetByteTable03()[12];
        int cdefMask = ~checked(cdefSize - 1);
        int row = checked((int)((long)mode.GetContext().blueMask & cdefMask));
        int col = checked((int)((long)mode.GetContext().greenMask & cdefMask));
        if (gridTable.awle[row, col] == -1)
        {
            gridTable.awle[row, col] = checked((sbyte)symbolReader.DecodeSymbol(frame.akli.bpeh));
            int bw4 = LookupTables.GetByteTable03()[(int)mode.GetContext().alphaMask];
            int bh4 = LookupTables.GetByteTable04()[(int)mode.GetContext().alphaMask];
            for (int y = row; y < checked(row + bh4); y = checked(y + cdefSize))
            {
                for (int x = col; x < checked(col + bw4); x = checked(x + cdefSize))
                {
                    gridTable.awle[y, x] = gridTable.awle[row, col];
                }
            }
        }
    }

    /// <summary>
    /// Reads the loop-restoration units that overlap one superblock, for each plane whose
    /// restoration type is nonzero, and returns frame.aklr with Data set to the tile; nothing is
    /// read when akmd is set. Unit rows follow from unit size and subsampling; unit columns are
    /// scaled by ciek over 8 when ciel is set.
    /// </summary>
    private ObjectRecord2 ReadLoopRestoration(int row, int col, int superblockSize, ModelState tile, FrameHeader frame)
    {
        ObjectRecord2 restoration = frame.aklr;
        restoration.Data = tile;
        if (frame.akmd)
        {
            return restoration;
        }
        EncodingState format = image.GetImageInfo().ascg().buea;
        int bw4 = LookupTables.GetByteTable03()[superblockSize];
        int bh4 = LookupTables.GetByteTable04()[superblockSize];
        for (int plane = 0; plane < format.Mode; plane++)
        {
            if ((int)restoration.Nodes[plane] != 0)
            {
                uint subX = (uint)(plane != 0 ? format.ColorDepth : 0);
                uint subY = (uint)(plane != 0 ? format.Flags : 0);
                short unitSize = restoration.Offsets[plane];
                uint unitRows = checked((uint)frame.akun(unitSize, BitMath.RoundedShiftRight(frame.akln.pij, (int)subY)));
                uint unitCols = checked((uint)frame.akun(unitSize, BitMath.RoundedShiftRight(frame.akln.pim, (int)subX)));
                // Start is rounded up and end is capped at the unit count: with unit size 64, a
                // superblock at row 16 that is 16 units tall covers unit row 1 only.
                uint rowStart = checked((uint)((row * (4 >> (int)subY) + unitSize - 1) / unitSize));
                uint rowEnd = checked((uint)Math.Min((long)unitRows, (long)(((row + bh4) * (4 >> (int)subY) + unitSize - 1) / unitSize)));
                int numerator;
                int denominator;
                if (frame.akln.pil.ciel)
                {
                    numerator = checked((4 >> (int)subX) * frame.akln.pil.ciek);
                    denominator = checked(unitSize * 8);
                }
                else
                {
                    numerator = 4 >> checked((int)subX);
                    denominator = unitSize;
                }
                int colStart = checked(col * numerator + denominator - 1) / denominator;
                int colEnd = checked((int)Math.Min((long)unitCols, (long)(((col + bw4) * numerator + denominator - 1) / denominator)));
                for (int unitRow = checked((int)rowStart); unitRow < rowEnd; unitRow++)
                {
                    for (int unitCol = colStart; unitCol < colEnd; unitCol++)
                    {
                        // Header keeps only the last unit read.
                        restoration.Header = ReadLoopRestorationUnit(plane, unitRow, unitCol, restoration, frame);
                    }
                }
            }
        }
        return restoration;
    }

    /// <summary>
    /// Reads one unit's restoration type and parameters. A per-plane type of 1 or 2 reads a flag
    /// for that type or none; otherwise the type is a symbol. Type 1 reads three taps per pass,
    /// with chroma forcing tap 0 to 0; type 2 reads a set index and two values. Each value is coded
    /// against the previous unit's value held in the tile and then becomes the next reference.
    /// </summary>
    private FrameState2 ReadLoopRestorationUnit(int plane, int unitRow, int unitCol, ObjectRecord2 restoration, FrameHeader frame)
    {
        FrameState2 unit = new FrameState2();
        unit.Context = restoration;
        if (restoration.Nodes[plane] == (StreamState2)1)
        {
            unit.Stride = symbolReader.GetTertiaryContext();
            unit.Stream = (StreamState2)(unit.Stride > 0 ? 1 : 0);
        }
        else if (restoration.Nodes[plane] == (StreamState2)2)
        {
            unit.Height = symbolReader.GetSecondaryContext();
            unit.Stream = (StreamState2)(unit.Height > 0 ? 2 : 0);
        }
        else
        {
            unit.Stream = (StreamState2)symbolReader.GetPrimaryContext();
        }
        // The type is stored per unit in aktt, 0 included.
        frame.aktt()[plane, unitRow, unitCol] = (int)unit.Stream;
        if (unit.Stream == (StreamState2)1)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                int[] taps = new int[3];
                frame.aktv()[plane, unitRow, unitCol, pass] = taps;
                int firstTap;
                if (plane > 0)
                {
                    firstTap = 1;
                    taps[0] = 0;
                }
                else
                {
                    firstTap = 0;
                }
                for (int i = firstTap; i < 3; i++)
                {
                    int min = wienerTapsMin[i];
                    int max = wienerTapsMax[i];
                    int k = wienerTapsK[i];
                    // Tap ranges are inclusive, so max plus one is passed as the exclusive bound.
                    int value = DecodeSignedSubexpWithRef(min, checked(max + 1), k, restoration.Data.GetCube()[plane, pass, i], unit);
                    taps[i] = value;
                    restoration.Data.GetCube()[plane, pass, i] = value;
                }
            }
        }
        else if (unit.Stream == (StreamState2)2)
        {
            // The set index is stored in aktz and picks each pass's radius from sgrParams.
            unit.Flags = checked((byte)symbolReader.DecodeSymbol(4));
            frame.aktz()[plane, unitRow, unitCol] = unit.Flags;
            for (int i = 0; i < 2; i++)
            {
                int radius = sgrParams[(int)unit.Flags, checked(i * 2)];
                int min = sgrprojXqdMin[i];
                int max = sgrprojXqdMax[i];
                int value;
                if (radius > 0)
                {
                    // Coded with k of 4 against the previous unit's value.
                    value = DecodeSignedSubexpWithRef(min, checked(max + 1), 4, restoration.Data.GetGrid()[plane, i], unit);
                }
                else
                {
                    value = 0;
                    // When the second pass's radius is 0, its value is 128 minus the first value
                    // just stored, clamped to the range; a first value of 0 gives 128 before
                    // clamping.
                    if (i == 1)
                    {
                        value = BitMath.Clamp(min, max, checked(128 - restoration.Data.GetGrid()[plane, 0]));
                    }
                }
                frame.aktx()[plane, unitRow, unitCol, i] = value;
                restoration.Data.GetGrid()[plane, i] = value;
            }
        }
        return unit;
    }

    /// <summary>
    /// Shifts the range and reference to start at 0, decodes, and shifts back: low -5 and high 11
    /// give a 16-value range, and reference 3 becomes 8.
    /// </summary>
    private int DecodeSignedSubexpWithRef(int low, int high, int k, int reference, FrameState2 unit)
    {
        return checked(DecodeUnsignedSubexpWithRef(high - low, k, reference - low, unit) + low);
    }

    /// <summary>
    /// A reference in the lower half is unmapped directly; one in the upper half is mirrored first
    /// and the result mirrored back, so max 16 and reference 12 use 3 and return 15 minus the
    /// unmapped value.
    /// </summary>
    private int DecodeUnsignedSubexpWithRef(int max, int k, int reference, FrameState2 unit)
    {
        int value = DecodeSubexp(max, k, unit);
        if (reference << 1 <= max)
        {
            return decodeContext.UnmapSignedValue(reference, value);
        }
        return checked(max - 1 - decodeContext.UnmapSignedValue(max - 1 - reference, value));
    }

    /// <summary>
    /// Decodes a subexponential value below symbolCount. Buckets have k bits twice, then k plus 1,
    /// k plus 2 and so on; once three buckets' worth covers what is left, the rest is one truncated
    /// value. With k 4 and 64 symbols, a 0 flag reads 4 bits for 0 to 15, and a 1 flag reads a
    /// truncated value for 16 to 63.
    /// </summary>
    private int DecodeSubexp(int symbolCount, int k, FrameState2 unit)
    {
        int i = 0;
        int mk = 0;
        int bits;
        while (true)
        {
            bits = i > 0 ? checked(k + i - 1) : k;
            int range = 1 << bits;
            if (symbolCount <= checked(mk + 3 * range))
            {
                unit.Width = symbolReader.DecodeTruncated(checked(symbolCount - mk));
                return checked(unit.Width + mk);
            }
            unit.IsComplete = symbolReader.DecodeSymbol(1) > 0;
            if (!unit.IsComplete)
            {
                break;
            }
            i = checked(i + 1);
            mk = checked(mk + range);
        }
        unit.Position = symbolReader.DecodeSymbol(bits);
        return checked(unit.Position + mk);
    }
}
