/*
 * Turns the values a cell cursor visits into per-block statistics of where each value occurs.
 * EncodeCore normalises the first value, walks the cursor once, counts cells the cursor skips as
 * equal to that first value, and records every position in the encoder's shared fields:
 * first-value match ranges, per-kind special groups, integer, fraction and string keys, and runs
 * of positions sharing a key. A finished block becomes a LeafBlock when one value fills it and
 * otherwise a CompactBlock snapshotting those fields; tall grids give several blocks inside a
 * CompositeBlock. The nested cursors, writers and collectors read such position arrays and runs
 * within bounds or windows.
 */
using System;
using System.Collections;

internal sealed partial class ColumnEncoder {
    /// <summary>the amount of different integer values</summary>
    internal int intCount;
    /// <summary>the sorted integer values</summary>
    internal int[] intKeys;
    /// <summary>the cell index of each integer value, or the negated run index minus one</summary>
    internal int[] intValues;
    /// <summary>the amount of different non-integer numbers</summary>
    internal int doubleCount;
    /// <summary>the sorted non-integer numbers</summary>
    internal double[] doubleKeys;
    /// <summary>the cell index of each number, or the negated run index minus one</summary>
    internal int[] doubleValues;
    /// <summary>the amount of different string values</summary>
    internal int stringCount;
    /// <summary>the sorted string values</summary>
    internal string[] stringKeys;
    /// <summary>the indices of the cells that have the respective values</summary>
    internal int[] stringValues;
    /// <summary>counted cell indices per error, empty and boolean kind; entries 10 and 11 hold the starts and ends of ranges that match the first value</summary>
    internal int[][] groups;
    /// <summary>the value of the first cell</summary>
    internal Cell2 currentValue;
    /// <summary>the amount of cells left in the current block</summary>
    internal int remaining;
    /// <summary>runs of cell indices that share a value; the first entry of each run is its length</summary>
    internal int[][] runTable;
    /// <summary>the amount of used runs</summary>
    internal int runCount;

    /// <summary>Splits the cells of the cursor into blocks of value statistics.</summary>
    /// <returns>the statistics object</returns>
    internal static ArrayFetcher Encode(ICursor cursor, EvalContext context, int row, int column, CellRange6 range, bool keepText, bool caseSensitive) {
        // A fresh encoder is made per call because every statistics field is working state of one
        // encoding pass, and a CompactBlock built from it may take over its arrays.
        ColumnEncoder encoder = new ColumnEncoder();
        return encoder.EncodeCore(cursor, context, row, column, range, keepText, caseSensitive);
    }

    /// <summary>
    /// Walks the cursor once and returns one block or a CompositeBlock of blocks. Positions count
    /// from the start of the current block, row by row with columns cells per row; position is the
    /// next position not yet recorded and remaining the cells of the block still unrecorded, so any
    /// gap before a visited cell is filled with first-value matches before that cell itself is
    /// recorded.
    /// </summary>
    private ArrayFetcher EncodeCore(ICursor cursor, EvalContext context, int row, int column, CellRange6 range, bool keepText, bool caseSensitive) {
        int position;
        int searchIndex;
        int columns;
        System.Collections.ArrayList blocks;
        Cell2 cell;
        int blockRows;
        int blockStart;
        bool isInt;
        // firstIsInt and firstIsFraction say how a numeric first value is compared with later
        // cells: by its integer through axdw(), or by its double through DoubleComparer.olc.
        bool firstIsInt = false;
        // A CircularReferenceException from resolving the first value is kept in error and thrown
        // later, at the points where a gap is about to be filled with that value or a leaf of it
        // is about to be added.
        bool hasError = false;
        bool anyConverted;
        int intValue;
        int blockEnd;
        // totalCells is the cell count of one full block: blockRows times columns, or CellCount()
        // for a row-wise or column-wise cursor.
        int totalCells;
        string text;
        // singleBlock means the whole cursor is one block and positions come straight from
        // CurrentIndex(); otherwise rows are split into blocks of at most blockRows rows.
        bool singleBlock;
        bool sameAsFirst;
        CircularReferenceException error = null;

        // The first value is taken from MinValue() and, unless xag() holds, resolved through the
        // context: with akqp when pee(context, false) holds, with pvj otherwise.
        currentValue = cursor.MinValue();
        if (!currentValue.xag()) {
            if (currentValue.pee(context, false)) {
                try {
                    currentValue = context.akqp(currentValue);
                } catch (CircularReferenceException ex) {
                    error = ex;
                    hasError = true;
                }
            } else {
                currentValue = currentValue.pvj(context);
            }
        }

        // These record what the first value became after normalisation; they decide how later
        // cells are compared with it and which flags each block gets.
        bool firstIsNumber = false;
        bool firstIsText = false;
        bool firstIsFraction = false;

        // Reset rewinds the cursor after MinValue() so the walk starts at the first cell; the
        // MoveNext calls below place it on that cell.
        cursor.Reset();
        if (hasError) {
            // With an unresolved first value, an empty cursor or one whose first visited cell lies
            // past row 0 would need that value at once, so the error is thrown immediately; the
            // first value is then left without normalisation.
            if (!cursor.MoveNext() || 0 < cursor.CurrentRow()) {
                throw error;
            }
        } else {
            hasError = false;
            // A text first value stays text when keepText is set; otherwise it becomes a number
            // whenever ValueFactory2.ResolveNamedValue finds one for the text.
            if (currentValue.shg()) {
                string firstText = ((SortKey)currentValue).Text();
                if (keepText) {
                    firstIsText = true;
                    // With keepText the text stays the comparison key even when it names a number;
                    // firstIsNumber then only changes the flags.
                    if (null != ValueFactory2.ResolveNamedValue(firstText, context)) {
                        firstIsNumber = true;
                    } else if (!caseSensitive) {
                        // Case-insensitive comparison works on upper-case keys; the SortKey is
                        // replaced only when upper-casing changes the text, and later text cells
                        // are upper-cased the same way so equal texts meet on the same key.
                        string upperText = firstText.ToUpper();
                        if (upperText != firstText) {
                            currentValue = new SortKey(upperText);
                        }
                    }
                } else {
                    // Without keepText a text that resolves to a number is compared as that number
                    // from here on, so a later numeric cell of the same value can match it.
                    NumberValue firstNumber = ValueFactory2.ResolveNamedValue(firstText, context);
                    if (null == firstNumber) {
                        firstIsText = true;
                        if (!caseSensitive) {
                            string upperText = firstText.ToUpper();
                            if (upperText != firstText) {
                                currentValue = new SortKey(upperText);
                            }
                        }
                    } else {
                        firstIsNumber = true;
                        currentValue = firstNumber;
                    }
                }
            }
            // Numbers inside the Int32 range are normalised to an integer where possible: the cast
            // truncates toward zero, then olc is tried against that integer and, failing that,
            // against the integer one above; the first one it accepts replaces the value. Anything
            // else, including values outside the Int32 range, stays a fraction.
            if (currentValue.shd()) {
                double firstDouble = ((NumberValue)currentValue).axdv();
                if (NumericText.IsInt32Range(firstDouble)) {
                    intValue = (int)firstDouble;
                    if (DoubleComparer.olc(firstDouble, intValue)) {
                        currentValue = new NumberValue(intValue);
                        firstIsInt = true;
                    } else {
                        // Second try with the integer one above the truncated value.
                        intValue++;
                        if (DoubleComparer.olc(firstDouble, intValue)) {
                            currentValue = new NumberValue(intValue);
                            firstIsInt = true;
                        } else {
                            firstIsFraction = true;
                        }
                    }
                } else {
                    firstIsFraction = true;
                }
            }
            // When the cursor has no cells at all, it is flagged through SetFlag(true) and a
            // single LeafBlock of the first value covers all RowCount() rows.
            if (!cursor.MoveNext()) {
                ((ComponentBase)cursor).SetFlag(true);

                return new LeafBlock(currentValue, cursor.RowCount(), row, column, range, ComputeFlags(keepText, firstIsNumber, caseSensitive));
            }
        }

        columns = cursor.ColumnCount();
        blocks = null;

        // Row-wise and column-wise cursors always form one block; for other shapes the block
        // height is capped so that blockRows * columns stays within int.
        if (cursor.IsRowWise() || cursor.IsColumnWise()) {
            blockRows = cursor.RowCount();
            singleBlock = true;
            totalCells = cursor.CellCount();
        } else {
            // Example: with 1000 columns the cap is 2147483647 / 1000 = 2147483 rows; a cursor
            // with more rows than that is split into several blocks.
            blockRows = int.MaxValue / columns;
            if (blockRows < cursor.RowCount()) {
                singleBlock = false;
                blocks = new ArrayList(3);
            } else {
                singleBlock = true;
                blockRows = cursor.RowCount();
            }

            // In multi-block mode totalCells is the size of a full block, not of the whole cursor.
            totalCells = blockRows * columns;
        }

        // remaining counts down as positions are recorded; it also sizes each new key, run and
        // group array, so small blocks get small arrays.
        remaining = totalCells;
        intCount = 0;
        doubleCount = 0;
        stringCount = 0;

        // groups holds one array per kind: 0 to 9 are filled by AddSpecial, 10 and 11 by
        // AddMatchRange. Slot 0 of groups[11] and of each special array holds its count;
        // groups[10] leaves slot 0 unused so starts and ends share indices.
        groups = new int[12][];
        // Capacity includes the count slot. Example: 3 remaining cells give arrays of 4; more than
        // 16 give 16, grown later as needed.
        groups[10] = new int[remaining > 16 ? 16 : System.Math.Min(remaining + 1, 4)];
        groups[11] = new int[groups[10].Length];

        // In multi-block mode nothing is recorded until a cell differs from the first value, so a
        // grid that is the first value throughout ends as one LeafBlock.
        bool firstPending = !singleBlock;
        blockStart = 0;
        blockEnd = blockRows;
        position = 0;
        anyConverted = false;
        // One iteration per visited cell: classify it, fill any gap before it with first-value
        // matches, then record it and advance.
        while (true) {
            // Per-cell classification: isInt with intValue for integral numbers, text for string
            // keys, converted when a text cell was read as a number.
            isInt = false;
            intValue = 0;
            text = null;
            bool converted = false;

            // Every cell is resolved through context.akqp before classification; exceptions from
            // this call are not caught here.
            cell = context.akqp(cursor.Current());
            if (cell.shg()) {
                // keepText keeps every text cell as a string key, upper-cased when the comparison
                // is not case-sensitive.
                if (keepText) {
                    text = ((SortKey)cell).Text();
                    if (!caseSensitive) {
                        text = text.ToUpper();
                    }
                } else {
                    // Otherwise a text that resolves to a number replaces the cell, and its
                    // integral form is derived the same way as for the first value.
                    NumberValue parsed = ValueFactory2.ResolveNamedValue(((SortKey)cell).Text(), context);
                    if (null == parsed) {
                        text = ((SortKey)cell).Text();
                        if (!caseSensitive) {
                            text = text.ToUpper();
                        }
                    } else {
                        converted = true;
                        cell = parsed;
                        double parsedValue = parsed.axdv();

                        if (NumericText.IsInt32Range(parsedValue)) {
                            intValue = (int)parsedValue;
                            if (DoubleComparer.olc(parsedValue, intValue)) {
                                isInt = true;
                            } else {
                                intValue++;
                                if (DoubleComparer.olc(parsedValue, intValue)) {
                                    isInt = true;
                                }
                            }
                        }
                    }
                }
            } else if (cell.shd()) {
                // Numeric cells go through the same truncate-then-next-integer test, so an
                // integral cell and an integral first value compare on the same integer.
                double cellValue = ((NumberValue)cell).axdv();
                if (NumericText.IsInt32Range(cellValue)) {
                    intValue = (int)cellValue;
                    if (DoubleComparer.olc(cellValue, intValue)) {
                        isInt = true;
                    } else {
                        intValue++;
                        if (DoubleComparer.olc(cellValue, intValue)) {
                            isInt = true;
                        }
                    }
                }
            }

            // In single-block mode the cursor's own index is the position; a jump past position
            // means cells the cursor did not visit, which are recorded as first-value matches.
            if (singleBlock) {
                int index = cursor.CurrentIndex();
                if (index > position) {
                    if (hasError) {
                        throw error;
                    }
                    AddMatchRange(position, index);
                    remaining -= index - position;
                    position = index;
                }
            } else {
                // In multi-block mode cells equal to the first value are not recorded one by one;
                // they are skipped and later covered by the gap fill before the next differing
                // cell or after the loop.
                sameAsFirst = false;

                switch (cell.ped()) {
                    case ValueKind4.Boolean:
                    case ValueKind4.Error:
                    case ValueKind4.Null:
                        // Boolean, error and Null-kind cells match only by reference identity with
                        // the first value.
                        if (object.ReferenceEquals(currentValue, cell)) {
                            sameAsFirst = true;
                        }

                        break;
                    case ValueKind4.String:
                        // Strings match only when the first value was kept as text and its text,
                        // upper-cased where applicable, equals this cell's key.
                        if (firstIsText
                            &&
                            ((SortKey)currentValue).Text().Equals(text)) {
                            sameAsFirst = true;
                        }

                        break;
                    case ValueKind4.Double:
                        // Integral cells match an integral first value by axdw(); fractional cells
                        // match a fractional first value through olc. An integral cell never
                        // matches a fractional first value, nor the reverse.
                        if (firstIsInt) {
                            if (isInt && ((NumberValue)currentValue).axdw() == intValue) {
                                sameAsFirst = true;
                            }
                        } else if (firstIsFraction && !isInt && DoubleComparer.olc(((NumberValue)currentValue).axdv(), ((NumberValue)cell).axdv())) {
                            sameAsFirst = true;
                        }
                        break;
                }

                // A matching cell is left for the gap fill; if the cursor ends on it, the tail is
                // filled after the loop.
                if (sameAsFirst) {
                    if (!cursor.MoveNext()) {
                        break;
                    }

                    continue;
                } else if (firstPending) {
                    firstPending = false;

                    // Here remaining is counted in rows, from the current row to the last one.
                    remaining = cursor.RowCount() - cursor.CurrentRow();
                    // Case 1, the rest fits one block: rows before the current one become a
                    // LeafBlock of the first value, whose row count is blockStart, and one block
                    // runs from the current row to the last.
                    if (remaining <= blockRows) {
                        if (hasError) {
                            throw error;
                        }

                        blockStart = cursor.CurrentRow();
                        blocks.Add(
                            new LeafBlock(currentValue, blockStart, row, column, range, ComputeFlags(keepText, firstIsNumber, caseSensitive))
                        );
                        blockEnd = cursor.RowCount();
                        // Converted from rows to cells now that the block's extent is known.
                        remaining *= columns;
                        // Only the cells before this one in its row are left to fill, from
                        // position 0.
                        position = cursor.CurrentColumn();
                    } else if (cursor.CurrentRow() << 2 > blockRows) {
                        if (hasError) {
                            throw error;
                        }

                        blockStart = cursor.CurrentRow();
                        blocks.Add(
                            new LeafBlock(currentValue, blockStart, row, column, range, ComputeFlags(keepText, firstIsNumber, caseSensitive))
                        );
                        blockEnd = blockStart + blockRows;
                        remaining = totalCells;
                        position = cursor.CurrentColumn();
                    } else {
                        // Case 3, an early mismatch: the block starts at row 0 and everything
                        // before the current cell is filled as matches.
                        position = cursor.CurrentRow() * columns + cursor.CurrentColumn();
                        remaining = totalCells;
                    }

                    // Positions 0 up to the current cell are the skipped first-value cells of this
                    // block.
                    if (0 < position) {
                        if (hasError) {
                            throw error;
                        }

                        AddMatchRange(0, position);
                        remaining -= position;
                    }
                } else if (cursor.CurrentRow() >= blockEnd) {
                    // The rows from the current one to the end fit one block, so the next block is
                    // the last.
                    if (cursor.RowCount() - cursor.CurrentRow() <= blockRows) {
                        // The rows from the old block end to the last row would not fit one block,
                        // so the old block stops early and the rows between it and the current row
                        // go to a LeafBlock of the first value.
                        if (cursor.RowCount() - blockEnd > blockRows) {
                            if (hasError) {
                                throw error;
                            }

                            // split rounds position up to the end of its row, filling that row's
                            // rest as matches. Example: 10 columns and position 23 give 23 % 10 =
                            // 3, so split = 10 - 3 + 23 = 30 and the block keeps 30 / 10 = 3 rows.
                            int split = position % columns;
                            if (0 < split) {
                                split = columns - split + position;
                                AddMatchRange(position, split);
                            } else {
                                split = position;
                            }

                            // Checked before split becomes a row count, because GetUniformValue
                            // works on cell positions.
                            Cell2 uniform = GetUniformValue(split);
                            split /= columns;

                            // A block filled by one value becomes a LeafBlock, else a CompactBlock
                            // built from the encoder's fields.
                            if (uniform != null) {
                                blocks.Add(
                                    new LeafBlock(uniform, split, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
                                );
                            } else {
                                blocks.Add(
                                    new CompactBlock(this, split, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive))
                                );
                            }

                            // The rows between the shortened block and the current row, all
                            // first-value cells: current row minus blockStart minus split.
                            blocks.Add(
                                new LeafBlock(currentValue, cursor.CurrentRow() - blockStart - split, row, column, range, ComputeFlags(keepText, firstIsNumber, caseSensitive))
                            );

                            // The new block starts at the current row, so the current cell's
                            // position is its column.
                            blockStart = cursor.CurrentRow();
                            position = cursor.CurrentColumn();
                        } else {
                            // Otherwise the old block is filled to its end and kept at its full
                            // blockRows rows; the next block starts right after it.
                            if (0 < remaining) {
                                if (hasError) {
                                    throw error;
                                }

                                AddMatchRange(position, position + remaining);
                            }
                            Cell2 uniform = GetUniformValue(totalCells);

                            if (uniform != null) {
                                blocks.Add(
                                    new LeafBlock(uniform, blockRows, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
                                );
                            } else {
                                blocks.Add(
                                    new CompactBlock(this, blockRows, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive))
                                );
                            }

                            blockStart = blockEnd;
                            // Position of the current cell relative to the new block's first row.
                            position = (cursor.CurrentRow() - blockStart) * columns + cursor.CurrentColumn();
                        }

                        // Both branches make this the last block, ending at RowCount().
                        blockEnd = cursor.RowCount();
                        remaining = (blockEnd - blockStart) * columns;
                    } else {
                        // More rows remain than fit one block: the old block is filled and closed,
                        // and the next one covers the following blockRows rows.
                        if (0 < remaining) {
                            if (hasError) {
                                throw error;
                            }

                            AddMatchRange(position, position + remaining);
                        }
                        Cell2 uniform = GetUniformValue(totalCells);

                        if (uniform != null) {
                            blocks.Add(
                                new LeafBlock(uniform, blockRows, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
                            );
                        } else {
                            blocks.Add(
                                new CompactBlock(this, blockRows, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive))
                            );
                        }

                        blockStart = blockEnd;
                        blockEnd += blockRows;
                        remaining = totalCells;
                        position = (cursor.CurrentRow() - blockStart) * columns + cursor.CurrentColumn();
                    }

                    // Match ranges start afresh for the new block; the CompactBlock constructor
                    // nulls the old range arrays when they held no ranges, so new ones are needed.
                    groups[11] = new int[remaining > 16 ? 16 : System.Math.Min(remaining + 1, 4)];
                    groups[10] = new int[groups[11].Length];

                    // Key counts are reset so the new block's keys start empty; key arrays are
                    // reallocated when their count is 0 on first use.
                    intCount = 0;
                    doubleCount = 0;
                    stringCount = 0;

                    // Cells of the new block before the current one are first-value matches.
                    if (0 < position) {
                        if (hasError) {
                            throw error;
                        }

                        AddMatchRange(0, position);
                        remaining -= position;
                    }
                } else {
                    // Inside the same block: the gap between the last recorded position and this
                    // cell is filled with matches.
                    int index = (cursor.CurrentRow() - blockStart) * columns + cursor.CurrentColumn();
                    if (index > position) {
                        if (hasError) {
                            throw error;
                        }

                        AddMatchRange(position, index);
                        remaining -= index - position;
                    }
                    position = index;
                }
            }

            // anyConverted records that some text cell was read as a number; it feeds the flags of
            // blocks closed from here on.
            if (converted) {
                anyConverted = true;
            }

            // Each cell is recorded at position: first-value matches as ranges, Null-kind, boolean
            // and error cells in their kind's group, other values under their key.
            switch (cell.ped()) {
                case ValueKind4.Null:
                    if (object.ReferenceEquals(currentValue, cell)) {
                        AddMatchRange(position, position + 1);
                    } else {
                        // Null-kind cells go to group 7.
                        AddSpecial(position, 7);
                    }

                    break;
                case ValueKind4.Boolean:
                    if (object.ReferenceEquals(currentValue, cell)) {
                        AddMatchRange(position, position + 1);
                    } else {
                        // Booleans go to group 8 when ayra() holds and to group 9 otherwise;
                        // GetUniformValue maps these back to BoolValue.ayqx and BoolValue.ayqy.
                        AddSpecial(position, ((BoolValue)cell).ayra() ? 8 : 9);
                    }

                    break;
                case ValueKind4.Error:
                    if (object.ReferenceEquals(currentValue, cell)) {
                        AddMatchRange(position, position + 1);
                    } else {
                        // Error cells are grouped by ErrorValue.Index(), which GetUniformValue
                        // turns back with ErrorValue.FromIndex.
                        AddSpecial(position, ((ErrorValue)cell).Index());
                    }

                    break;
                case ValueKind4.String:
                    if (firstIsText
                        &&
                        ((SortKey)currentValue).Text().Equals(text)) {
                        AddMatchRange(position, position + 1);
                    } else if (0 == stringCount) {
                        stringKeys = new string[
                            remaining > 16 ? 16 : System.Math.Min(remaining, 4)
                        ];
                        stringValues = new int[stringKeys.Length];

                        stringKeys[0] = text;
                        stringValues[0] = position;
                        stringCount = 1;
                    } else {
                        // A key seen before: its single position becomes a two-entry run, or the
                        // cell is appended to its existing run.
                        searchIndex = System.Array.BinarySearch(stringKeys, 0, stringCount, text);
                        if (-1 < searchIndex) {
                            // A negative value v refers to run -v - 1; example: -3 means
                            // runTable[2].
                            if (0 > stringValues[searchIndex]) {
                                AppendToRun(-stringValues[searchIndex] - 1, position);
                            } else {
                                // AddRun increments runCount, so -runCount is the new run's index
                                // plus one, negated. Example: the first run sits at index 0 and is
                                // stored as -1.
                                AddRun(stringValues[searchIndex], position);
                                stringValues[searchIndex] = -runCount;
                            }
                        } else {
                            // New key: the insertion point comes from the BinarySearch complement,
                            // keeping keys sorted for later binary searches.
                            searchIndex = -searchIndex - 1;
                            // Full arrays grow by up to their own size but by no more than the
                            // cells remaining, copying around the gap at searchIndex in the same
                            // step. Example: 16 keys with 5 cells remaining grow to 21.
                            if (stringCount == stringKeys.Length) {
                                string[] grownKeys = new string[
                                    stringCount + System.Math.Min(stringCount, remaining)
                                ];
                                int[] grownValues = new int[grownKeys.Length];

                                if (0 < searchIndex) {
                                    System.Array.Copy(stringKeys, 0, grownKeys, 0, searchIndex);
                                    System.Array.Copy(stringValues, 0, grownValues, 0, searchIndex);
                                }
                                if (searchIndex < stringCount) {
                                    System.Array.Copy(
                                        stringKeys, searchIndex,
                                        grownKeys, searchIndex + 1, stringCount - searchIndex
                                    );
                                    System.Array.Copy(
                                        stringValues, searchIndex,
                                        grownValues, searchIndex + 1, stringCount - searchIndex
                                    );
                                }

                                stringKeys = grownKeys;
                                stringValues = grownValues;
                            } else if (searchIndex < stringCount) {
                                System.Array.Copy(
                                    stringKeys, searchIndex,
                                    stringKeys, searchIndex + 1, stringCount - searchIndex
                                );
                                System.Array.Copy(
                                    stringValues, searchIndex,
                                    stringValues, searchIndex + 1, stringCount - searchIndex
                                );
                            }

                            stringKeys[searchIndex] = text;
                            stringValues[searchIndex] = position;
                            stringCount++;
                        }
                    }

                    break;
                case ValueKind4.Double:
                    // Integral numbers use intKeys; fractional ones use doubleKeys below.
                    if (isInt) {
                        if (firstIsInt
                            &&
                            ((NumberValue)currentValue).axdw() == intValue) {
                            AddMatchRange(position, position + 1);
                        } else if (intCount == 0) {
                            intKeys = new int[remaining > 16 ? 16 : System.Math.Min(remaining, 4)];
                            intValues = new int[intKeys.Length];

                            intKeys[0] = intValue;
                            intValues[0] = position;
                            intCount = 1;
                        } else {
                            searchIndex = System.Array.BinarySearch(intKeys, 0, intCount, intValue);
                            if (-1 < searchIndex) {
                                if (0 > intValues[searchIndex]) {
                                    AppendToRun(-intValues[searchIndex] - 1, position);
                                } else {
                                    AddRun(intValues[searchIndex], position);
                                    intValues[searchIndex] = -runCount;
                                }
                            } else {
                                searchIndex = -searchIndex - 1;
                                if (intCount == intKeys.Length) {
                                    int[] grownKeys = new int[intCount + System.Math.Min(intCount, remaining)];
                                    int[] grownValues = new int[grownKeys.Length];

                                    if (0 < searchIndex) {
                                        System.Array.Copy(intKeys, 0, grownKeys, 0, searchIndex);
                                        System.Array.Copy(intValues, 0, grownValues, 0, searchIndex);
                                    }
                                    if (searchIndex < intCount) {
                                        System.Array.Copy(
                                            intKeys, searchIndex,
                                            grownKeys, searchIndex + 1, intCount - searchIndex
                                        );
                                        System.Array.Copy(
                                            intValues, searchIndex,
                                            grownValues, searchIndex + 1, intCount - searchIndex
                                        );
                                    }

                                    intKeys = grownKeys;
                                    intValues = grownValues;
                                } else if (searchIndex < intCount) {
                                    System.Array.Copy(
                                        intKeys, searchIndex,
                                        intKeys, searchIndex + 1, intCount - searchIndex
                                    );
                                    System.Array.Copy(
                                        intValues, searchIndex,
                                        intValues, searchIndex + 1, intCount - searchIndex
                                    );
                                }

                                intKeys[searchIndex] = intValue;
                                intValues[searchIndex] = position;
                                intCount++;
                            }
                        }
                    } else {
                        // Fractional numbers are compared through olc rather than exact equality,
                        // both against the first value and against existing keys.
                        double number = ((NumberValue)cell).axdv();
                        if (firstIsFraction
                            &&
                            DoubleComparer.olc(((NumberValue)currentValue).axdv(), number)) {
                            AddMatchRange(position, position + 1);
                        } else if (doubleCount == 0) {
                            doubleKeys = new double[
                                remaining > 16 ? 16 : System.Math.Min(remaining, 4)
                            ];
                            doubleValues = new int[doubleKeys.Length];

                            doubleKeys[0] = number;
                            doubleValues[0] = position;
                            doubleCount = 1;
                        } else {
                            // When the exact double is absent, the keys on both sides of the
                            // insertion point are tested with olc, and an accepted neighbour is
                            // used as this cell's key instead of inserting a new one.
                            searchIndex = System.Array.BinarySearch(doubleKeys, 0, doubleCount, number);
                            if (searchIndex < 0) {
                                searchIndex = -searchIndex - 1;
                                bool insert = true;
                                if (searchIndex < doubleCount && DoubleComparer.olc(doubleKeys[searchIndex], number)) {
                                    insert = false;
                                } else if (searchIndex > 0 && DoubleComparer.olc(doubleKeys[searchIndex - 1], number)) {
                                    searchIndex--;
                                    insert = false;
                                }

                                if (insert) {
                                    if (doubleCount == doubleKeys.Length) {
                                        double[] grownKeys = new double[
                                            doubleCount + System.Math.Min(doubleCount, remaining)
                                        ];
                                        int[] grownValues = new int[grownKeys.Length];

                                        if (0 < searchIndex) {
                                            System.Array.Copy(doubleKeys, 0, grownKeys, 0, searchIndex);
                                            System.Array.Copy(doubleValues, 0, grownValues, 0, searchIndex);
                                        }
                                        if (searchIndex < doubleCount) {
                                            System.Array.Copy(
                                                doubleKeys, searchIndex,
                                                grownKeys, searchIndex + 1, doubleCount - searchIndex
                                            );
                                            System.Array.Copy(
                                                doubleValues, searchIndex,
                                                grownValues, searchIndex + 1, doubleCount - searchIndex
                                            );
                                        }

                                        doubleKeys = grownKeys;
                                        doubleValues = grownValues;
                                    } else if (searchIndex < doubleCount) {
                                        System.Array.Copy(
                                            doubleKeys, searchIndex,
                                            doubleKeys, searchIndex + 1, doubleCount - searchIndex
                                        );
                                        System.Array.Copy(
                                            doubleValues, searchIndex,
                                            doubleValues, searchIndex + 1, doubleCount - searchIndex
                                        );
                                    }

                                    doubleKeys[searchIndex] = number;
                                    doubleValues[searchIndex] = position;
                                    doubleCount++;
                                    // A new key ends the case here so the run handling below is
                                    // skipped.
                                    break;
                                }
                            }

                            // An existing key, found exactly or through a neighbour, gets this
                            // cell added to its run.
                            if (0 > doubleValues[searchIndex]) {
                                AppendToRun(-doubleValues[searchIndex] - 1, position);
                            } else {
                                AddRun(doubleValues[searchIndex], position);
                                doubleValues[searchIndex] = -runCount;
                            }
                        }
                    }

                    break;
            }

            // The current cell is recorded; position and remaining move past it.
            position++;
            remaining--;

            if (!cursor.MoveNext()) {
                break;
            }
        }

        // Single block: cells after the last visited one are first-value matches, then the block
        // is a LeafBlock when one value covers it, otherwise a CompactBlock.
        if (singleBlock) {
            if (0 < remaining) {
                if (hasError) {
                    throw error;
                }

                AddMatchRange(position, position + remaining);
            }
            Cell2 uniform = GetUniformValue(totalCells);

            if (uniform != null) {
                return new LeafBlock(uniform, cursor.RowCount(), row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive));
            }

            return new CompactBlock(this, blockRows, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive));
        }

        // No cell ever differed from the first value, so the whole cursor is one LeafBlock.
        if (firstPending) {
            return new LeafBlock(currentValue, cursor.RowCount(), row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive));
        }

        // The open block ends before the last row: it is cut at the end of the row holding
        // position, and a LeafBlock of the first value covers the remaining rows.
        if (blockEnd < cursor.RowCount()) {
            if (hasError) {
                throw error;
            }

            int split = position % columns;
            if (0 < split) {
                split = columns - split + position;
                AddMatchRange(position, split);
            } else {
                split = position;
            }

            Cell2 uniform = GetUniformValue(split);
            split /= columns;

            if (uniform != null) {
                blocks.Add(
                    new LeafBlock(uniform, split, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
                );
            } else {
                blocks.Add(
                    new CompactBlock(this, split, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive))
                );
            }

            blocks.Add(
                new LeafBlock(currentValue, cursor.RowCount() - blockStart - split, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
            );
        } else {
            // The open block reaches the last row: it is filled to its end and added at its own
            // height.
            if (0 < remaining) {
                if (hasError) {
                    throw error;
                }

                AddMatchRange(position, position + remaining);
                // position now equals the block's cell count, the end passed to GetUniformValue.
                position += remaining;
            }
            Cell2 uniform = GetUniformValue(position);

            if (uniform != null) {
                blocks.Add(
                    new LeafBlock(uniform, blockEnd - blockStart, row, column, range, ComputeFlags(keepText, anyConverted, caseSensitive))
                );
            } else {
                blocks.Add(
                    new CompactBlock(this, blockEnd - blockStart, columns, row, column, range, ComputeGroupFlags(keepText, anyConverted, firstIsNumber, caseSensitive))
                );
            }
        }

        // The composite's flags start at 3 and are replaced by a part's flags whenever that part
        // lacks one of the bits held so far. Example: parts with 15 then 13 keep 3 after the first
        // (15 & 3 = 3) and switch to 13 after the second (13 & 3 = 1).
        ArrayFetcher[] parts = new ArrayFetcher[blocks.Count];
        int flags = 3;
        for (int i = 0; i < parts.Length; i++) {
            parts[i] = (ArrayFetcher)blocks[i];
            if ((parts[i].bhkc & flags) != flags) {
                flags = parts[i].bhkc;
            }
        }

        return new CompositeBlock(parts, cursor.RowCount(), row, column, range, flags);
    }

    /// <summary>
    /// Returns the one value filling positions 0 to end of the current block, or null when more
    /// than one value occurs. It checks, in order, the first-value ranges, the special groups from
    /// kind 9 down to 0, and then a single run.
    /// </summary>
    private Cell2 GetUniformValue(int end) {
        int[] ends = groups[11];

        // One match range starting at 0 and ending at end means every cell matched the first
        // value.
        if (1 == ends[0]) {
            if (ends[1] == end && 0 == groups[10][1]) {
                return currentValue;
            }
        }
        // Any other match range means the first value shares the block with something else.
        if (0 < ends[0]) {
            return null;
        }

        // With no matches, the first special group found decides: its count equals end only when
        // all cells are of that kind, since each position is recorded once.
        for (int kind = groups.Length - 3; kind > -1; kind--) {
            if (groups[kind] != null) {
                int first = groups[kind][0];
                if (first == end) {
                    if (kind == 7) {
                        return ArgumentSentinels.Empty2;
                    }
                    if (kind == 8) {
                        return BoolValue.ayqx;
                    }
                    if (kind == 9) {
                        return BoolValue.ayqy;
                    }

                    return ErrorValue.FromIndex(kind);
                } else if (0 < first) {
                    return null;
                }
            }
        }

        // Otherwise exactly one run covering all end positions is needed, and the key holding it
        // must refer to run 0, stored as -1.
        if (runCount != 1
            ||
            runTable[0][0] != end) {
            return null;
        } else if (1 == intCount
                   &&
                   -1 == intValues[0]) {
            return ValueFactory2.CreateIntValue(intKeys[0]);
        } else if (1 == doubleCount
                   &&
                   -1 == doubleValues[0]) {
            return ValueFactory2.CreateDoubleValue(doubleKeys[0]);
        } else if (1 == stringCount
                   &&
                   -1 == stringValues[0]) {
            if (stringKeys[0] == string.Empty) {
                return SortKey.Empty;
            }

            return new SortKey(stringKeys[0]);
        }

        return null;
    }

    /// <summary>
    /// Starts a run for a key seen a second time; first is the key's earlier position and second
    /// the current one. The table starts at a quarter of the remaining cells, between 2 and 16
    /// slots, and grows by the smaller of its size and that quarter, at least 2.
    /// </summary>
    private void AddRun(int first, int second) {
        if (0 == runCount) {
            runTable = new int[System.Math.Min(16, System.Math.Max(2, remaining >> 2))][];
        } else if (runCount == runTable.Length) {
            int[][] grown = new int[runCount + System.Math.Min(runCount, System.Math.Max(2, remaining >> 2))][];

            System.Array.Copy(runTable, 0, grown, 0, runCount);
            runTable = grown;
        }
        // Slot 0 holds the run length, here 2; capacity is at most 4, and remaining still counts
        // the current cell so it is at least 3.
        int[] run = new int[
            System.Math.Min(remaining + 2, 4)
        ];
        run[0] = 2;
        run[1] = first;
        run[2] = second;
        runTable[runCount++] = run;
    }

    /// <summary>
    /// Appends value to run index. A full run holds length - 1 entries, so the grown copy's count
    /// becomes exactly the old length and the new value goes at that index. Example: a run of
    /// length 4 holding 3 entries grows, gets count 4 and the value at index 4.
    /// </summary>
    private void AppendToRun(int index, int value) {
        int[] run = runTable[index];
        // run[0] + 1 >= run.Length means there is no free slot after the last entry.
        if (run[0] + 1 >= run.Length) {
            int[] grown = new int[run.Length + System.Math.Min(remaining + 1, run.Length)];
            System.Array.Copy(run, 1, grown, 1, run.Length - 1);
            grown[0] = run.Length;
            grown[run.Length] = value;
            runTable[index] = grown;
        } else {
            run[0]++;
            run[run[0]] = value;
        }
    }

    /// <summary>
    /// Flags for a LeafBlock from the encoder's stringCount and three switches: without string keys
    /// the result is 13, plus 2 when keepText is set or no number was found; with strings it is 4
    /// when case-sensitive or 8 otherwise, plus 2 with a number and keepText, 1 with a number and
    /// no keepText, or 3 without a number. Example: strings, case-insensitive, number, no keepText
    /// gives 9.
    /// </summary>
    private int ComputeFlags(bool keepText, bool numberFound, bool caseSensitive) {
        if (stringCount < 1) {
            return 13 | ((keepText || !numberFound) ? 2 : 0);
        }

        int kind = caseSensitive ? 4 : 8;
        if (numberFound) {
            return kind | (keepText ? 2 : 1);
        }

        return kind | 1 | 2;
    }

    /// <summary>
    /// Flags for a CompactBlock, built like ComputeFlags. Without string keys a number counts as
    /// found when the first value is a number or a text was converted; with strings and no keepText
    /// it counts when a text was converted, or when the first value is a number and this block
    /// still has match ranges. Example: strings, case-sensitive, firstIsNumber and one range gives
    /// 4 | 1 = 5.
    /// </summary>
    private int ComputeGroupFlags(bool keepText, bool anyConverted, bool firstIsNumber, bool caseSensitive) {
        if (stringCount < 1) {
            return 13 | ((keepText || (!firstIsNumber && !anyConverted)) ? 2 : 0);
        }

        int kind = caseSensitive ? 4 : 8;

        return keepText ? kind |
            2 : anyConverted || firstIsNumber && groups[11][0] > 0 ? kind | 1 : kind | 1 | 2;
    }

    /// <summary>
    /// Records positions start to end as first-value matches. Range ends live in groups[11] from
    /// index 1 with the count at index 0, starts in groups[10] at the same index, and a range
    /// beginning where the last ended is merged into it. Example: adding 0-3 then 3-5 leaves one
    /// range 0 to 5; adding 7-8 next opens range 2.
    /// </summary>
    private void AddMatchRange(int start, int end) {
        int[] ends = groups[11];
        int[] grown;
        int used = ends[0];

        if (0 == used) {
            ends[0] = 1;
            ends[1] = end;
            groups[10][1] = start;
        } else if (ends[used] == start) {
            ends[used] = end;
        } else if (++used >= ends.Length) {
            grown = groups[11] = new int[
                ends.Length + System.Math.Min(remaining + 1, ends.Length)
            ];
            System.Array.Copy(ends, 1, grown, 1, used - 1);
            grown[0] = used;
            grown[used] = end;

            grown = new int[grown.Length];
            System.Array.Copy(groups[10], 1, grown, 1, used - 1);
            groups[10] = grown;
            grown[used] = start;
        } else {
            ends[0]++;
            ends[used] = end;
            ends = groups[10];
            ends[used] = start;
        }
    }

    /// <summary>
    /// Appends position to group kind, creating the array on first use with slot 0 as the count; it
    /// grows by at most the remaining cells plus one.
    /// </summary>
    private void AddSpecial(int position, int kind) {
        int[] entries = groups[kind];
        if (null == entries) {
            entries = groups[kind] = new int[
                System.Math.Min(remaining + 1, 4)
            ];
            entries[0] = 1;
            entries[1] = position;
        } else {
            int next = entries[0] + 1;
            // next == entries.Length means slot next lies past the end, so the grown copy receives
            // the position.
            if (next == entries.Length) {
                int[] grown = new int[entries.Length + System.Math.Min(remaining + 1, entries.Length)];

                System.Array.Copy(entries, 1, grown, 1, next - 1);
                grown[0] = next;
                groups[kind] = grown;
                grown[next] = position;
            } else {
                entries[0]++;
                entries[next] = position;
            }
        }
    }

    /// <summary>
    /// The result when a cursor spans several blocks: the parts in row order and the total row
    /// count.
    /// </summary>
    private sealed class CompositeBlock : ArrayFetcher {
        private readonly int rowCount;
        private readonly ArrayFetcher[] parts;

        internal CompositeBlock(ArrayFetcher[] parts, int rowCount, int row, int column, CellRange6 range, int flags) : base(row, column, range, flags) {
            this.rowCount = rowCount;
            this.parts = parts;
        }
    }

    /// <summary>
    /// Finds the highest cell position among those offered, across the whole grid, starting before
    /// position 0. Each Advance only ever raises current and reports whether it did; reaching rows
    /// * columns - 1 ends the search because nothing can be higher.
    /// </summary>
    private sealed class StrideCursor : CursorBase {
        private readonly int lastIndex;

        internal StrideCursor(int[][] runs, int rows, int columns) : base(runs, -1, columns) {
            lastIndex = (rows * columns) - 1;
        }

        internal override bool HasReachedEnd() {
            return current == lastIndex;
        }

        /// <summary>
        /// An untouched cursor reports 0; otherwise current is split into row current / stepSize
        /// and column current % stepSize for CellEditor.toq.
        /// </summary>
        internal override long GetPosition() {
            if (current == startValue) {
                return 0;
            }

            return CellEditor.toq(current / stepSize, current % stepSize, 1);
        }

        /// <summary>
        /// The arrays are sorted ascending, so their last element is the highest candidate.
        /// </summary>
        internal override bool Advance(int[] values) {
            int last = values[values.Length - 1];
            if (last > current) {
                current = last;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Ranges are half-open, so the highest position of the last range is its end minus one.
        /// </summary>
        internal override bool Advance(int[] starts, int[] ends) {
            int last = ends[ends.Length - 1] - 1;
            if (last > current) {
                current = last;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Negative values refer to runs; a run's last entry is its highest position.
        /// </summary>
        internal override bool Advance(int value) {
            if (0 > value) {
                int[] run = runs[-value - 1];
                value = run[run.Length - 1];
            }
            if (value > current) {
                current = value;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the entry that last raised current, or -1. Example: entries 5, 9, 3
        /// with current -1 end with current 9 and return 1.
        /// </summary>
        internal override int Advance(int[] values, int from, int to) {
            int found = -1;
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (0 > value) {
                    int[] run = runs[-value - 1];
                    value = run[run.Length - 1];
                }

                // Reaching the grid's last cell returns at once; no later entry can beat it.
                if (value == lastIndex) {
                    current = value;
                    return i;
                } else if (value > current) {
                    found = i;
                    current = value;
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Finds the lowest cell position inside a window of rows rows and width columns starting at
    /// row, column, in a grid of stride columns. current starts one past the window's last cell and
    /// only moves down; reaching origin, the window's first cell, ends the search.
    /// </summary>
    private sealed class WindowCursor : CursorBase {
        private readonly int firstRow;
        private readonly int firstColumn;
        private readonly int width;
        private readonly int origin;

        /// <summary>
        /// Example: row 2, column 3, 4 rows, width 5, stride 10 give a start of 5 * 10 + 3 + 5 = 58
        /// and an origin of 23.
        /// </summary>
        internal WindowCursor(int[][] runs, int row, int column, int rows, int width, int stride) : base(runs, (row + rows - 1) * stride + column + width, stride) {
            firstRow = row;
            firstColumn = column;
            this.width = width;
            origin = (row * stride) + column;
        }

        internal override bool HasReachedEnd() {
            return current == origin;
        }

        /// <summary>
        /// origin is reported directly as relative cell 0, 0; other positions are made relative to
        /// the window's first row and column.
        /// </summary>
        internal override long GetPosition() {
            if (current == origin) {
                return CellEditor.toq(0, 0, 1);
            } else if (current == startValue) {
                return 0;
            }

            return CellEditor.toq((current / stepSize) - firstRow, (current % stepSize) - firstColumn, 1);
        }

        /// <summary>
        /// Takes the lowest window cell of a sorted array that is below current: origin if present,
        /// else scanning upward from the first value above origin until one lies in the window's
        /// columns or current is reached.
        /// </summary>
        internal override bool Advance(int[] values) {
            int value = values[0];
            if (value >= current) {
                return false;
            }

            // Values below origin are skipped by starting at origin's insertion point.
            int index = System.Array.BinarySearch(values, origin);
            if (index > -1) {
                current = origin;
                return true;
            }

            index = -index - 1;
            if (index >= values.Length) {
                return false;
            }

            value = values[index];
            if (value >= current) {
                return false;
            }

            // Column offset within the window; values outside the width columns, such as cells to
            // the right of the window in the same row, are passed over.
            int offset = value % stepSize - firstColumn;
            if (offset >= 0 && offset < width) {
                current = value;
                return true;
            }

            for (index++; index < values.Length; index++) {
                value = values[index];
                if (value >= current) {
                    return false;
                }

                offset = value % stepSize - firstColumn;
                if (offset >= 0 && offset < width) {
                    current = value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same search over half-open ranges: origin wins if some range contains it; otherwise
        /// ranges starting above origin are tried in order, each through its earliest cell inside
        /// the window's columns on that range's first row.
        /// </summary>
        internal override bool Advance(int[] starts, int[] ends) {
            int value = starts[0];
            if (value >= current) {
                return false;
            }

            int index = System.Array.BinarySearch(starts, origin);
            if (index > -1) {
                current = origin;
                return true;
            }

            // index is the first range starting above origin; the range before it may still
            // contain origin.
            index = -index - 1;
            if (index == starts.Length) {
                if (ends[index - 1] > origin) {
                    current = origin;
                    return true;
                }

                return false;
            }

            if (index > 0 && ends[index - 1] > origin) {
                current = origin;
                return true;
            }

            value = starts[index];
            if (value >= current) {
                return false;
            }

            // lineStart is the window's first column on the row of value. Example: stride 10,
            // column 3, width 5 and value 41 give lineStart 43; if the range reaches past 43 the
            // candidate becomes 43.
            int lineStart = value - value % stepSize + firstColumn;
            if (lineStart + width > value && lineStart < ends[index]) {
                value = System.Math.Max(value, lineStart);
                if (value < current) {
                    current = value;
                    return true;
                }

                return false;
            }

            for (index++; index < starts.Length; index++) {
                value = starts[index];
                if (value >= current) {
                    return false;
                }

                lineStart = value - value % stepSize + firstColumn;
                if (lineStart + width > value && lineStart < ends[index]) {
                    value = System.Math.Max(value, lineStart);
                    if (value < current) {
                        current = value;
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Single values: origin is taken at once; other values count only between origin and
        /// current and inside the window's columns.
        /// </summary>
        internal override bool Advance(int value) {
            if (0 > value) {
                return Advance(
                    runs[-value - 1]
                );
            }
            if (value == origin) {
                current = origin;

                return true;
            } else if (value > origin
                       &&
                       value < current) {
                int offset = value % stepSize - firstColumn;
                if (0 <= offset
                    &&
                    offset < width) {
                    current = value;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the entry that last lowered current, or -1, stopping as soon as
        /// origin is reached.
        /// </summary>
        internal override int Advance(int[] values, int from, int to) {
            int found = -1;
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (0 > value) {
                    if (Advance(runs[-value - 1])) {
                        if (current == origin) {
                            return i;
                        }

                        found = i;
                    }
                } else if (value == origin) {
                    current = origin;

                    return i;
                } else if (value > origin
                           &&
                           value < current) {
                    int offset = value % stepSize - firstColumn;
                    if (0 <= offset
                        &&
                        offset < width) {
                        found = i;
                        current = value;
                    }
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Copies cell positions in low to high (half-open) into buffer, shifted so low becomes 0, and
    /// records in bitWriter an offset and a count for each multi-value stretch it writes.
    /// </summary>
    private sealed class RangeWriter : ValueWriter {
        private readonly int low;
        private readonly int high;

        internal RangeWriter(int[][] runTable, int[] buffer, IntList bitWriter, int low, int high) : base(runTable, buffer, bitWriter) {
            this.low = low;
            this.high = high;
        }

        /// <summary>
        /// Negative values are run references written through the array overload.
        /// </summary>
        internal override void Write(int value) {
            if (value > -1) {
                if (value >= low && value < high) {
                    buffer[bufferCount++] = value - low;
                }

                return;
            }

            Write(runTable[-value - 1]);
        }

        /// <summary>
        /// values is sorted: it is skipped when it starts at or after high or ends before low.
        /// Example: low 10, high 20, values 4, 12, 15, 25 keep 12 and 15, written as 2 and 5 with
        /// one segment of 2.
        /// </summary>
        internal override void Write(int[] values) {
            if (values[0] >= high) {
                return;
            }

            int last = values[values.Length - 1];
            if (last < low) {
                return;
            }
            // A last value equal to low is the only one in range, the values being ascending.
            if (last == low) {
                buffer[bufferCount++] = last - low;
                return;
            }

            int start = System.Array.BinarySearch(values, low);
            if (start < 0) {
                start = -start - 1;
            }
            // Only the last value lies at or above low.
            if (start == values.Length - 1) {
                buffer[bufferCount++] = last - low;
                return;
            }

            int end = System.Array.BinarySearch(values, start, values.Length - start, high);
            if (end < 0) {
                end = -end - 1;
            }
            if (start + 1 == end) {
                buffer[bufferCount++] = values[start] - low;
                return;
            }

            // Two or more values: one segment entry of buffer offset and count.
            bitWriter.Add(bufferCount);
            bitWriter.Add(end - start);
            for (; start < end; start++) {
                buffer[bufferCount++] = values[start] - low;
            }
        }

        /// <summary>
        /// Clamps the half-open range to low and high before writing; a single cell is written
        /// without a segment.
        /// </summary>
        internal override void Write(int start, int end) {
            if (start >= high || end <= low) {
                return;
            }
            if (start < low) {
                start = low;
            }
            if (end > high) {
                end = high;
            }
            if (start + 1 == end) {
                buffer[bufferCount++] = start - low;
                return;
            }

            bitWriter.Add(bufferCount);
            bitWriter.Add(end - start);
            for (; start < end; start++) {
                buffer[bufferCount++] = start - low;
            }
        }

        /// <summary>
        /// Several ranges are written as one segment of their total clamped length; the loop stops
        /// at the first range starting at or past high, and a total of one cell gets no segment.
        /// </summary>
        internal override void Write(int[] starts, int[] ends) {
            if (starts.Length == 1) {
                Write(starts[0], ends[0]);
                return;
            }

            int total = 0;
            for (int i = 0; i < starts.Length; i++) {
                int start = starts[i];
                if (start >= high) {
                    break;
                }

                int end = ends[i];
                if (end > low) {
                    if (start < low) {
                        start = low;
                    }
                    if (end > high) {
                        end = high;
                    }

                    total += end - start;
                    for (; start < end; start++) {
                        buffer[bufferCount++] = start - low;
                    }
                }
            }

            if (total > 1) {
                bitWriter.Add(bufferCount - total);
                bitWriter.Add(total);
            }
        }
    }

    private sealed partial class ConstantCursor : CursorBase {
        /// <summary>
        /// Starts at value; the recorded start value is value when ascending and its negation
        /// otherwise.
        /// </summary>
        internal ConstantCursor(int[][] runs, int stride, int value, bool ascending) : base(runs, ascending ? value : -value, stride) {
            current = value;
        }
    }

    /// <summary>
    /// Keeps positions whose column, value % period, lies in lowBound to highBound, renumbering
    /// them into a grid gap columns wide; a segment is recorded for each write that adds more than
    /// one value.
    /// </summary>
    private class StridedWriter : ValueWriter {
        protected readonly int period;
        protected readonly int lowBound;
        protected readonly int highBound;
        protected readonly int gap;

        internal StridedWriter(int[][] runTable, int[] buffer, IntList bitWriter, int period, int lowBound, int highBound) : base(runTable, buffer, bitWriter) {
            this.period = period;
            this.lowBound = lowBound;
            this.highBound = highBound;
            gap = highBound - lowBound;
        }

        internal override void Write(int value) {
            if (-1 < value) {
                AddOne(value);
            } else {
                Write(runTable[-value - 1]);
            }
        }

        /// <summary>
        /// Array entries are taken as plain positions; filtering can drop some, so the segment uses
        /// the number actually added.
        /// </summary>
        internal override void Write(int[] values) {
            int added = bufferCount;
            foreach (int value in values) {
                AddOne(value);
            }
            // added becomes the count this call wrote, and the segment starts that many slots
            // before the new end.
            if (1 < (added = bufferCount - added)) {
                bitWriter.Add(bufferCount - added);
                bitWriter.Add(added);
            }
        }

        internal override void Write(int start, int end) {
            int added = bufferCount;
            while (start < end) {
                AddOne(start++);
            }
            if (1 < (added = bufferCount - added)) {
                bitWriter.Add(bufferCount - added);
                bitWriter.Add(added);
            }
        }

        internal override void Write(int[] starts, int[] ends) {
            if (1 == starts.Length) {
                Write(starts[0], ends[0]);
            } else {
                int added = bufferCount;

                for (int i = 0; i < starts.Length; i++) {
                    int end = ends[i];
                    for (int value = starts[i]; value < end; value++) {
                        AddOne(value);
                    }
                }
                if (1 < (added = bufferCount - added)) {
                    bitWriter.Add(bufferCount - added);
                    bitWriter.Add(added);
                }
            }
        }

        protected virtual void AddOne(int value) {
            int offset = value % period;
            if (offset >= lowBound
                &&
                offset < highBound) {
                int line = value / period;
                buffer[bufferCount++] = line * gap + offset - lowBound;
            }
        }
    }

    /// <summary>
    /// Collects positions below limit, expanding run references, into a growing buffer capped at
    /// limit.
    /// </summary>
    private sealed class SpanCollector : CollectorBase {
        private readonly int limit;

        internal SpanCollector(int[][] sources, int limit) : base(sources) {
            this.limit = limit;
        }

        /// <summary>
        /// Next size: the need plus 4 or double the count, whichever is larger, never above limit.
        /// Example: count 10, need 3, limit 100 give max(17, 20) = 20.
        /// </summary>
        protected override int NextCapacity(int needed) {
            return System.Math.Min(System.Math.Max(count + needed + 4, count << 1), limit);
        }

        internal override void Add(int value) {
            if (0 > value) {
                int[] run = sources[-value - 1];

                AddRange(run, 0, run.Length);
            } else if (value < limit) {
                AppendValue(value);
            }
        }

        /// <summary>
        /// values is sorted between from and to; when its last entry reaches limit, the copy stops
        /// at limit's insertion point, searched without that last entry.
        /// </summary>
        internal override void AddRange(int[] values, int from, int to) {
            if (values[from] >= limit) {
                return;
            }
            if (values[to - 1] >= limit) {
                to = System.Array.BinarySearch(values, from, to - from - 1, limit);
                if (0 > to) {
                    to = -to - 1;
                }
            }

            AppendValues(values, from, to);
        }

        /// <summary>
        /// A single entry goes through Add; otherwise the buffer is sized for the whole slice once,
        /// and plain stretches are copied in bulk while run references and values at or above limit
        /// break them.
        /// </summary>
        internal override void AddSegments(int[] values, int from, int to) {
            if (from + 1 == to) {
                Add(values[from]);
                return;
            }

            // An empty collector starts a new buffer sized to the slice plus 4; count - from + to
            // is the count plus the slice length.
            if (1 > count) {
                buffer = new int[
                    (to - from) + 4
                ];
            } else if (count
                       -
                       from
                       +
                       to
                       >
                       buffer.Length) {
                int[] grown = new int[NextCapacity(to - from)];

                System.Array.Copy(buffer, 0, grown, 0, count);
                buffer = grown;
            }
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (value <= -1 || value >= limit) {
                    if (from < i) {
                        AppendValues(values, from, i);
                        from = i + 1;
                    } else {
                        from++;
                    }
                    if (0 > value) {
                        int[] run = sources[-value - 1];

                        AddRange(run, 0, run.Length);
                    }
                }
            }
            if (from < to) {
                AppendValues(values, from, to);
            }
        }
    }

    /// <summary>
    /// Snapshot of the encoder's statistics for one block. Key arrays that are exactly full are
    /// taken over as they are; partly used ones are copied to their exact length and the encoder's
    /// copies released. presentFlags gets 1 &lt;&lt; kind for each special group, 1024 for match
    /// ranges, 16384 for integer keys, 32768 for fraction keys and 65536 for string keys.
    /// </summary>
    private sealed class CompactBlock : ArrayFetcher {
        private readonly int rowCount;
        private readonly int columnCount;
        private readonly Cell2 singleValue;
        private readonly int presentFlags;
        private readonly int[] intKeys;
        private readonly int[] intIndices;
        private readonly double[] doubleKeys;
        private readonly int[] doubleIndices;
        private readonly string[] stringKeys;
        private readonly int[] stringIndices;
        private readonly int[][] groups;
        private readonly int[][] runs;

        internal CompactBlock(ColumnEncoder encoder, int rowCount, int columnCount, int row, int column, CellRange6 range, int flags) : base(row, column, range, flags) {
            this.rowCount = rowCount;
            this.columnCount = columnCount;
            int present = 0;

            if (encoder.intCount < 1) {
                intKeys = null;
                intIndices = null;
            } else if (encoder.intCount < encoder.intKeys.Length) {
                present |= 16384;
                intKeys = new int[encoder.intCount];
                System.Array.Copy(encoder.intKeys, 0, intKeys, 0, intKeys.Length);
                encoder.intKeys = null;
                intIndices = new int[intKeys.Length];
                System.Array.Copy(encoder.intValues, 0, intIndices, 0, intIndices.Length);
                encoder.intValues = null;
                encoder.intCount = 0;
            } else {
                // Exactly full: the arrays are shared; EncodeCore resets the count for a new block
                // and then allocates new arrays before writing.
                present |= 16384;
                intKeys = encoder.intKeys;
                intIndices = encoder.intValues;
            }

            if (encoder.doubleCount < 1) {
                doubleKeys = null;
                doubleIndices = null;
            } else if (encoder.doubleCount < encoder.doubleKeys.Length) {
                present |= 32768;
                doubleKeys = new double[encoder.doubleCount];
                System.Array.Copy(encoder.doubleKeys, 0, doubleKeys, 0, doubleKeys.Length);
                encoder.doubleKeys = null;
                doubleIndices = new int[doubleKeys.Length];
                System.Array.Copy(encoder.doubleValues, 0, doubleIndices, 0, doubleIndices.Length);
                encoder.doubleValues = null;
                encoder.doubleCount = 0;
            } else {
                present |= 32768;
                doubleKeys = encoder.doubleKeys;
                doubleIndices = encoder.doubleValues;
            }

            if (encoder.stringCount < 1) {
                stringKeys = null;
                stringIndices = null;
            } else if (encoder.stringCount < encoder.stringKeys.Length) {
                present |= 65536;
                stringKeys = new string[encoder.stringCount];
                System.Array.Copy(encoder.stringKeys, 0, stringKeys, 0, stringKeys.Length);
                encoder.stringKeys = null;
                stringIndices = new int[stringKeys.Length];
                System.Array.Copy(encoder.stringValues, 0, stringIndices, 0, stringIndices.Length);
                encoder.stringValues = null;
                encoder.stringCount = 0;
            } else {
                present |= 65536;
                stringKeys = encoder.stringKeys;
                stringIndices = encoder.stringValues;
            }

            // Match ranges are copied without the count slot, ends to index 11 and starts to index
            // 10, both starting at index 0; the first value is kept as singleValue because those
            // ranges refer to it.
            int[][] groupsCopy = null;
            int[] source = encoder.groups[11];
            if (source[0] > 0) {
                present |= 1024;
                groupsCopy = new int[encoder.groups.Length][];
                int[] bounds = new int[source[0]];
                groupsCopy[11] = bounds;
                System.Array.Copy(source, 1, bounds, 0, bounds.Length);
                bounds = new int[bounds.Length];
                groupsCopy[10] = bounds;
                System.Array.Copy(encoder.groups[10], 1, bounds, 0, bounds.Length);
                singleValue = encoder.currentValue;
            } else {
                // Without match ranges the encoder's range arrays are dropped.
                encoder.groups[11] = null;
                encoder.groups[10] = null;
                singleValue = null;
            }

            // Special groups 9 down to 0 are copied without their count slot; groupsCopy is
            // created on the first one when no ranges were present.
            for (int kind = encoder.groups.Length - 3; kind > -1; kind--) {
                if (encoder.groups[kind] != null) {
                    present |= 1 << kind;
                    if (groupsCopy == null) {
                        groupsCopy = new int[encoder.groups.Length][];
                    }
                    source = encoder.groups[kind];
                    int[] entries = new int[source[0]];
                    groupsCopy[kind] = entries;
                    System.Array.Copy(source, 1, entries, 0, entries.Length);
                }
            }
            groups = groupsCopy;

            // Runs are copied without their length slot. When the table is exactly full its outer
            // array is reused and each slot overwritten with the trimmed copy, so the encoder's
            // table then holds trimmed runs too.
            if (encoder.runCount > 0) {
                if (encoder.runTable.Length == encoder.runCount) {
                    runs = encoder.runTable;
                } else {
                    runs = new int[encoder.runCount][];
                }
                for (int i = runs.Length - 1; i > -1; i--) {
                    int[] run = encoder.runTable[i];
                    int[] entries = new int[run[0]];
                    System.Array.Copy(run, 1, entries, 0, entries.Length);
                    runs[i] = entries;
                }
            } else {
                runs = null;
            }

            presentFlags = present;
        }
    }

    /// <summary>
    /// Finds the highest position inside a window, starting one before the window's first cell and
    /// moving up toward last, its bottom-right cell; reaching last ends the search.
    /// </summary>
    private sealed class OffsetCursor : CursorBase {
        private readonly int last;
        private readonly int firstRow;
        private readonly int firstColumn;
        private readonly int width;

        /// <summary>
        /// Example: row 2, column 3, 4 rows, width 5, stride 10 give a start of 22 and last = 5 *
        /// 10 + 3 + 5 - 1 = 57.
        /// </summary>
        internal OffsetCursor(int[][] runs, int row, int column, int rows, int width, int stride) : base(runs, (row * stride) + column - 1, stride) {
            firstRow = row;
            firstColumn = column;
            this.width = width;
            last = ((row + rows - 1) * stride) + column + width - 1;
        }

        internal override bool HasReachedEnd() {
            return last == current;
        }

        internal override long GetPosition() {
            if (current == startValue) {
                return 0;
            }

            return CellEditor.toq((current / stepSize) - firstRow, (current %
                stepSize) - firstColumn, 1);
        }

        /// <summary>
        /// Takes last if present, else scans downward from the largest value below last, stopping
        /// at current, for the first value inside the window's columns.
        /// </summary>
        internal override bool Advance(int[] values) {
            int value = values[values.Length - 1];
            if (value <= current) {
                return false;
            }

            int index = System.Array.BinarySearch(values, last);
            if (index > -1) {
                current = last;
                return true;
            }

            // -index - 2 is the index of the largest value below last.
            index = -index - 2;
            if (index < 0) {
                return false;
            }

            value = values[index];
            if (value <= current) {
                return false;
            }

            int offset = value % stepSize - firstColumn;
            if (offset >= 0 && offset < width) {
                current = value;
                return true;
            }

            if (index > 0) {
                for (index--; index > -1; index--) {
                    value = values[index];
                    if (value <= current) {
                        return false;
                    }

                    offset = value % stepSize - firstColumn;
                    if (offset >= 0 && offset < width) {
                        current = value;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Over half-open ranges: last wins when a range starts exactly there; otherwise ranges are
        /// tried downward from the one with the largest start below last, each through its final
        /// cell clipped to the window's right edge on that row.
        /// </summary>
        internal override bool Advance(int[] starts, int[] ends) {
            int value = ends[ends.Length - 1] - 1;
            if (value <= current) {
                return false;
            }

            int index = System.Array.BinarySearch(starts, last);
            if (index > -1) {
                current = last;
                return true;
            }

            index = -index - 2;
            if (index < 0) {
                return false;
            }

            value = ends[index] - 1;
            if (value <= current) {
                return false;
            }

            // lineStart is the window's left edge on the row of the range's final cell. Example:
            // stride 10, column 3, width 5, range 40 to 50: value 49, lineStart 43, candidate
            // min(49, 47) = 47.
            int lineStart = value - value % stepSize + firstColumn;
            if (lineStart <= value && lineStart + width > starts[index]) {
                value = System.Math.Min(value, lineStart + width - 1);
                if (value > current) {
                    current = value;
                    return true;
                }

                return false;
            }

            if (index > 0) {
                for (index--; index > -1; index--) {
                    value = ends[index] - 1;
                    if (value <= current) {
                        return false;
                    }

                    lineStart = value - value % stepSize + firstColumn;
                    if (lineStart <= value && lineStart + width > starts[index]) {
                        value = System.Math.Min(value, lineStart + width - 1);
                        if (value > current) {
                            current = value;
                            return true;
                        }

                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Single values count when they equal last, or lie above current and below last inside the
        /// window's columns.
        /// </summary>
        internal override bool Advance(int value) {
            if (0 > value) {
                return Advance(
                    runs[-value - 1]
                );
            }
            if (value == last) {
                current = last;

                return true;
            } else if (value > current
                       &&
                       value < last) {
                int offset = value % stepSize - firstColumn;
                if (0 <= offset
                    &&
                    offset < width) {
                    current = value;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the entry that last raised current, or -1, stopping at once when
        /// last is reached.
        /// </summary>
        internal override int Advance(int[] values, int from, int to) {
            int found = -1;
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (0 > value) {
                    if (Advance(runs[-value - 1])) {
                        if (current == last) {
                            return i;
                        }

                        found = i;
                    }
                } else if (value == last) {
                    current = value;

                    return i;
                } else if (value > current
                           &&
                           value < last) {
                    int offset = value % stepSize - firstColumn;
                    if (0 <= offset
                        &&
                        offset < width) {
                        found = i;
                        current = value;
                    }
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Collects positions in low to high (half-open), expanding run references; capacity is capped
    /// at high - low.
    /// </summary>
    private sealed class BoundedCollector : CollectorBase {
        private readonly int low;
        private readonly int high;

        internal BoundedCollector(int[][] sources, int low, int high) : base(sources) {
            this.low = low;
            this.high = high;
        }

        protected override int NextCapacity(int needed) {
            return System.Math.Min(System.Math.Max(count + needed + 4, count << 1), high - low);
        }

        internal override void Add(int value) {
            if (0 > value) {
                int[] run = sources[-value - 1];

                AddRange(run, 0, run.Length);
            } else if (value >= low
                       &&
                       value < high) {
                AppendValue(value);
            }
        }

        /// <summary>
        /// Trims a sorted slice before copying: the start moves to low's insertion point, searched
        /// from index 1 past the first element, which is below low, and the end to high's insertion
        /// point, searched without the last element, which is at or above high.
        /// </summary>
        internal override void AddRange(int[] values, int from, int to) {
            if (values[from] >= high) {
                return;
            } else if (values[from] < low) {
                from = System.Array.BinarySearch(values, 1, to - from - 1, low);
                if (0 > from) {
                    from = -from - 1;
                    if (from == to) {
                        return;
                    }
                }
            }
            if (values[to - 1] >= high) {
                to = System.Array.BinarySearch(values, from, to - from - 1, high);
                if (0 > to) {
                    to = -to - 1;
                }
            }
            AppendValues(values, from, to);
        }

        /// <summary>
        /// Like SpanCollector's version, breaking plain stretches at run references and at values
        /// outside low to high.
        /// </summary>
        internal override void AddSegments(int[] values, int from, int to) {
            if (from + 1 == to) {
                Add(values[from]);
            } else {
                if (1 > count) {
                    buffer = new int[
                        (to - from) + 4
                    ];
                } else if (count
                           -
                           from
                           +
                           to
                           >
                           buffer.Length) {
                    int[] grown = new int[NextCapacity(to - from)];

                    System.Array.Copy(buffer, 0, grown, 0, count);
                    buffer = grown;
                }
                for (int i = from; i < to; i++) {
                    int value = values[i];
                    if (value <= -1
                        ||
                        value >= high
                        ||
                        value < low) {
                        if (from < i) {
                            AppendValues(values, from, i);
                            from = i + 1;
                        } else {
                            from++;
                        }
                        if (0 > value) {
                            int[] run = sources[-value - 1];

                            AddRange(run, 0, run.Length);
                        }
                    }
                }
                if (from < to) {
                    AppendValues(values, from, to);
                }
            }
        }
    }

    /// <summary>
    /// Shared state of the cursors: the run table for negative references, the start value,
    /// stepSize (a row width for most cursors) and current, the best position found so far. The
    /// Advance overloads take a sorted position array, sorted half-open ranges as starts and ends,
    /// one value, or a slice of values, and report whether current moved, or for a slice the index
    /// of the entry that moved it.
    /// </summary>
    private abstract class CursorBase {
        internal Cell2 currentNode;
        protected readonly int[][] runs;
        protected readonly int startValue;
        protected readonly int stepSize;
        protected int current;

        protected CursorBase(int[][] runs, int startValue, int stepSize) {
            this.runs = runs;
            this.startValue = startValue;
            current = startValue;
            this.stepSize = stepSize;
        }

        internal abstract long GetPosition();

        internal abstract bool HasReachedEnd();

        internal abstract bool Advance(int[] values);

        internal abstract bool Advance(int[] starts, int[] ends);

        internal abstract int Advance(int[] values, int from, int to);

        internal abstract bool Advance(int value);
    }

    /// <summary>
    /// Base writer: copies positions into buffer and, for each stretch of more than one value,
    /// appends to bitWriter the stretch's buffer offset followed by its length. Negative single
    /// values are run references resolved through runTable.
    /// </summary>
    private class ValueWriter {
        protected readonly int[][] runTable;
        internal readonly int[] buffer;
        internal readonly IntList bitWriter;
        internal int bufferCount;

        internal ValueWriter(int[][] runTable, int[] buffer, IntList bitWriter) {
            this.runTable = runTable;
            this.buffer = buffer;
            this.bitWriter = bitWriter;
        }

        internal virtual void Write(int value) {
            if (-1 < value) {
                buffer[bufferCount++] = value;
            } else {
                Write(runTable[-value - 1]);
            }
        }

        /// <summary>
        /// A whole array is one stretch with every element taken as a position; a one-element array
        /// is written as a lone value and an empty one writes nothing.
        /// </summary>
        internal virtual void Write(int[] values) {
            if (1 < values.Length) {
                bitWriter.Add(bufferCount);
                bitWriter.Add(values.Length);
                System.Array.Copy(values, 0, buffer, bufferCount, values.Length);

                bufferCount += values.Length;
            } else if (0 < values.Length) {
                buffer[bufferCount++] = values[0];
            }
        }

        internal virtual void Write(int start, int end) {
            if (start + 1 == end) {
                buffer[bufferCount++] = start;
            } else {
                bitWriter.Add(bufferCount);
                bitWriter.Add(end - start);
                while (start < end) {
                    buffer[bufferCount++] = start++;
                }
            }
        }

        /// <summary>
        /// Several ranges form one stretch: the offset is recorded before writing and the total
        /// length after. Example: ranges 2 to 4 and 7 to 8 write 2, 3, 7 with one entry of offset
        /// and 3.
        /// </summary>
        internal virtual void Write(int[] starts, int[] ends) {
            if (1 == starts.Length) {
                Write(starts[0], ends[0]);
            } else {
                bitWriter.Add(bufferCount);

                int total = 0;
                for (int i = 0; i < starts.Length; i++) {
                    int start = starts[i];
                    int end = ends[i];

                    total += end - start;
                    for (; start < end; start++) {
                        buffer[bufferCount++] = start;
                    }
                }

                bitWriter.Add(total);
            }
        }
    }

    /// <summary>
    /// Collects every position without bounds, expanding run references; limit only caps buffer
    /// growth.
    /// </summary>
    private sealed class ListCollector : CollectorBase {
        private readonly int limit;

        internal ListCollector(int[][] sources, int limit) : base(sources) {
            this.limit = limit;
        }

        protected override int NextCapacity(int needed) {
            return System.Math.Min(System.Math.Max(count + needed + 4, count << 1), limit);
        }

        internal override void Add(int value) {
            if (0 > value) {
                int[] run = sources[-value - 1];

                AppendValues(run, 0, run.Length);
            } else {
                AppendValue(value);
            }
        }

        internal override void AddRange(int[] values, int from, int to) {
            AppendValues(values, from, to);
        }

        /// <summary>
        /// Without a run table the slice is copied as it is; otherwise plain stretches are copied
        /// in bulk and each negative entry is replaced by its run's positions.
        /// </summary>
        internal override void AddSegments(int[] values, int from, int to) {
            if (from + 1 == to) {
                Add(values[from]);
            } else if (null == sources) {
                AppendValues(values, from, to);
            } else {
                if (1 > count) {
                    buffer = new int[
                        (to - from) + 4
                    ];
                } else if (count
                           -
                           from
                           +
                           to
                           >
                           buffer.Length) {
                    int[] grown = new int[NextCapacity(to - from)];

                    System.Array.Copy(buffer, 0, grown, 0, count);
                    buffer = grown;
                }
                for (int i = from; i < to; i++) {
                    int value = values[i];
                    if (value <= -1) {
                        if (from < i) {
                            AppendValues(values, from, i);
                            from = i + 1;
                        } else {
                            from++;
                        }
                        int[] run = sources[-value - 1];

                        AppendValues(run, 0, run.Length);
                    }
                }
                if (from < to) {
                    AppendValues(values, from, to);
                }
            }
        }
    }

    /// <summary>
    /// A block in which every cell holds value, over rowCount rows.
    /// </summary>
    private sealed class LeafBlock : ArrayFetcher {
        private readonly int rowCount;
        private readonly Cell2 value;

        internal LeafBlock(Cell2 value, int rowCount, int row, int column, CellRange6 range, int flags) : base(row, column, range, flags) {
            this.value = value;
            this.rowCount = rowCount;
        }
    }

    /// <summary>
    /// Finds the highest position within rows row to row + rows - 1 at full width, starting just
    /// before the first of those cells; last is the final cell of the last row. Example: row 3, 2
    /// rows, stride 10 give start 29 and last 49.
    /// </summary>
    private sealed class SkipCursor : CursorBase {
        private readonly int last;
        private readonly int firstRow;

        internal SkipCursor(int[][] runs, int row, int rows, int stride) : base(runs, row * stride - 1, stride) {
            firstRow = row;
            last = (row + rows) * stride - 1;
        }

        internal override bool HasReachedEnd() {
            return last == current;
        }

        /// <summary>
        /// Row is made relative to the first row; the column is taken as is.
        /// </summary>
        internal override long GetPosition() {
            if (current == startValue) {
                return 0;
            }

            return CellEditor.toq(current / stepSize - firstRow, current %
                stepSize, 1);
        }

        /// <summary>
        /// Takes last if present, else the largest value below last when it is above current.
        /// </summary>
        internal override bool Advance(int[] values) {
            int value = values[values.Length - 1];
            if (value <= current) {
                return false;
            }

            int index = System.Array.BinarySearch(values, last);
            if (index > -1) {
                current = last;
                return true;
            }

            index = -index - 2;
            if (index < 0) {
                return false;
            }

            value = values[index];
            if (value > current) {
                current = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes last if a range starts there, else the final cell of the range with the largest
        /// start below last, capped at last since that range may run past it.
        /// </summary>
        internal override bool Advance(int[] starts, int[] ends) {
            int value = ends[ends.Length - 1] - 1;
            if (value <= current) {
                return false;
            }

            int index = System.Array.BinarySearch(starts, last);
            if (index > -1) {
                current = last;
                return true;
            }

            index = -index - 2;
            if (index > -1) {
                value = ends[index] - 1;
                if (value > current) {
                    current = System.Math.Min(value, last);
                    return true;
                }
            }

            return false;
        }

        internal override bool Advance(int value) {
            if (0 > value) {
                return Advance(runs[-value - 1]);
            }
            if (current < value
                &&
                value <= last) {
                current = value;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the entry that last raised current, or -1; plain values must lie
        /// strictly between current and last unless they equal last.
        /// </summary>
        internal override int Advance(int[] values, int from, int to) {
            int found = -1;
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (0 > value) {
                    if (Advance(runs[-value - 1])) {
                        if (current == last) {
                            return i;
                        }

                        found = i;
                    }
                } else if (value == last) {
                    current = value;

                    return i;
                } else if (current < value
                           &&
                           value < last) {
                    found = i;
                    current = value;
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Accumulates positions in buffer, count entries used. Subclasses decide what is kept and how
    /// the buffer grows through NextCapacity; negative entries index sources.
    /// </summary>
    private abstract class CollectorBase {
        protected readonly int[][] sources;
        protected int[] buffer;
        protected int count;

        internal CollectorBase(int[][] sources) {
            this.sources = sources;
        }

        protected abstract int NextCapacity(int needed);

        internal abstract void Add(int value);

        internal abstract void AddRange(int[] values, int from, int to);

        internal abstract void AddSegments(int[] values, int from, int to);

        /// <summary>
        /// Sorts the used part in place and returns the whole buffer, which may be longer than
        /// GetCount().
        /// </summary>
        internal int[] GetSortedValues() {
            System.Array.Sort(buffer, 0, count);
            return buffer;
        }

        internal int GetCount() {
            return count;
        }

        internal void AppendRange(int[] values) {
            AddRange(values, 0, values.Length);
        }

        internal void AppendSegmentsRange(int[] values) {
            AddSegments(values, 0, values.Length);
        }

        /// <summary>
        /// Appends one value; the first value reuses slot 0 of an existing buffer or creates one of
        /// 4.
        /// </summary>
        protected void AppendValue(int value) {
            if (count > 0) {
                if (count == buffer.Length) {
                    int[] grown = new int[NextCapacity(1)];
                    System.Array.Copy(buffer, 0, grown, 0, count);
                    buffer = grown;
                }
                buffer[count++] = value;
                return;
            }

            count = 1;
            if (buffer == null) {
                buffer = new int[] { value, 0, 0, 0 };
                return;
            }
            buffer[0] = value;
        }

        /// <summary>
        /// Appends a slice; into an empty collector it is copied to the front, replacing the buffer
        /// only when too small.
        /// </summary>
        protected void AppendValues(int[] values, int from, int to) {
            int length = to - from;
            if (length == 1) {
                AppendValue(values[from]);
                return;
            }
            if (count < 1) {
                if (buffer == null || buffer.Length < length) {
                    buffer = new int[NextCapacity(length)];
                }
                System.Array.Copy(values, from, buffer, 0, length);
                count = length;
                return;
            }
            if (count + length > buffer.Length) {
                int[] grown = new int[NextCapacity(length)];
                System.Array.Copy(buffer, 0, grown, 0, count);
                buffer = grown;
            }
            System.Array.Copy(values, from, buffer, count, length);
            count += length;
        }
    }

    /// <summary>
    /// Keeps positions at or after start, shifted so start becomes 0, with the same segment records
    /// as ValueWriter.
    /// </summary>
    private sealed class TailWriter : ValueWriter {
        private readonly int start;

        internal TailWriter(int[][] runTable, int[] buffer, IntList bitWriter, int start) : base(runTable, buffer, bitWriter) {
            this.start = start;
        }

        internal override void Write(int value) {
            if (value > -1) {
                if (value >= start) {
                    buffer[bufferCount++] = value - start;
                }

                return;
            }

            Write(runTable[-value - 1]);
        }

        /// <summary>
        /// values is sorted: nothing is written when it ends before start; otherwise the part from
        /// start's insertion point to the end is written, as a lone value when only the last
        /// qualifies. Example: start 10 and values 3, 10, 14 write 0 and 4 as one segment of 2.
        /// </summary>
        internal override void Write(int[] values) {
            int last = values[values.Length - 1];
            if (last < start) {
                return;
            }
            if (last == start) {
                buffer[bufferCount++] = last - start;
                return;
            }

            int index = System.Array.BinarySearch(values, start);
            if (index < 0) {
                index = -index - 1;
            }
            if (index == values.Length - 1) {
                buffer[bufferCount++] = values[index] - start;
                return;
            }

            bitWriter.Add(bufferCount);
            bitWriter.Add(values.Length - index);
            for (; index < values.Length; index++) {
                buffer[bufferCount++] = values[index] - start;
            }
        }

        /// <summary>
        /// Clips a half-open range at start; a single remaining cell is written without a segment.
        /// </summary>
        internal override void Write(int from, int to) {
            if (to <= start) {
                return;
            }
            if (from < start) {
                from = start;
            }
            if (from + 1 == to) {
                buffer[bufferCount++] = from - start;
                return;
            }

            bitWriter.Add(bufferCount);
            bitWriter.Add(to - from);
            for (; from < to; from++) {
                buffer[bufferCount++] = from - start;
            }
        }

        /// <summary>
        /// Several ranges become one segment of their clipped total, recorded only when more than
        /// one value was written.
        /// </summary>
        internal override void Write(int[] starts, int[] ends) {
            if (starts.Length == 1) {
                Write(starts[0], ends[0]);
                return;
            }

            int total = 0;
            for (int i = 0; i < starts.Length; i++) {
                int end = ends[i];
                if (end > start) {
                    int from = starts[i];
                    if (from < start) {
                        from = start;
                    }

                    total += end - from;
                    for (; from < end; from++) {
                        buffer[bufferCount++] = from - start;
                    }
                }
            }

            if (total > 1) {
                bitWriter.Add(bufferCount - total);
                bitWriter.Add(total);
            }
        }
    }

    /// <summary>
    /// A StridedWriter also limited to lines firstLine to lastLine (half-open), renumbered from
    /// firstLine.
    /// </summary>
    private sealed class GridWriter : StridedWriter {
        private readonly int firstLine;
        private readonly int lastLine;

        internal GridWriter(int[][] runTable, int[] buffer, IntList bitWriter, int period, int firstLine, int lowBound, int lastLine, int highBound) : base(runTable, buffer, bitWriter, period, lowBound, highBound) {
            this.firstLine = firstLine;
            this.lastLine = lastLine;
        }

        protected override void AddOne(int value) {
            int line = value / period;
            int offset = value % period;
            if (line >= firstLine
                &&
                line < lastLine
                &&
                offset >= lowBound
                &&
                offset < highBound) {
                buffer[bufferCount++] = (line - firstLine) * gap + offset - lowBound;
            }
        }
    }

    /// <summary>
    /// Collects positions inside a window of rows rows and width columns at row, column in a grid
    /// of stride columns; first and end bound the window's cells as a half-open span, and capacity
    /// caps the buffer at the window's cell count.
    /// </summary>
    private sealed class GridCollector : CollectorBase {
        private readonly int capacity;
        private readonly int firstColumn;
        private readonly int width;
        private readonly int first;
        private readonly int end;
        private readonly int stride;

        internal GridCollector(int[][] sources, int row, int column, int rows, int width, int stride) : base(sources) {
            capacity = rows * width;
            firstColumn = column;
            this.width = width;
            first = (row * stride) + column;
            // end is one past the bottom-right cell. Example: row 1, column 2, 3 rows, width 4,
            // stride 10 give first 12 and end 3 * 10 + 2 + 4 = 36.
            end = (row + rows - 1) * stride + column + width;
            this.stride = stride;
        }

        protected override int NextCapacity(int needed) {
            return System.Math.Min(System.Math.Max(count + needed + 4, count << 1), capacity);
        }

        /// <summary>
        /// A plain value is kept when it lies in first to end and within the window's columns.
        /// </summary>
        internal override void Add(int value) {
            if (0 > value) {
                int[] run = sources[-value - 1];
                AddRange(run, 0, run.Length);
            } else if (value >= first
                       &&
                       value < end) {
                int offset = value % stride
                             -
                             firstColumn;
                if (0 <= offset
                    &&
                    offset < width) {
                    AppendValue(value);
                }
            }
        }

        /// <summary>
        /// Skips to first through a binary search from index 1, then scans, stopping at the first
        /// value at or past end and breaking copied stretches at values outside the window's
        /// columns.
        /// </summary>
        internal override void AddRange(int[] values, int from, int to) {
            if (values[from] >= end) {
                return;
            } else if (values[from] < first) {
                from = System.Array.BinarySearch(values, 1, to - from - 1, first);
                if (0 > from) {
                    from = -from - 1;
                    if (from == to) {
                        return;
                    }
                }
            }

            for (int i = from; i < to; i++) {
                int value = values[i];
                if (value >= end) {
                    to = i;
                    break;
                }
                value = value % stride - firstColumn;
                if (-1 >= value
                    ||
                    value >= width) {
                    if (from < i) {
                        AppendValues(values, from, i);
                        from = i + 1;
                    } else {
                        from++;
                    }
                }
            }
            if (from < to) {
                AppendValues(values, from, to);
            }
        }

        /// <summary>
        /// Run references expand through AddRange with its bounds; plain entries here are filtered
        /// by column offset alone.
        /// </summary>
        internal override void AddSegments(int[] values, int from, int to) {
            if (from + 1 == to) {
                Add(values[from]);
            } else {
                for (int i = from; i < to; i++) {
                    int value = values[i];
                    if (0 > value) {
                        if (from < i) {
                            AppendValues(values, from, i);
                            from = i + 1;
                        } else {
                            from++;
                        }
                        int[] run = sources[-value - 1];

                        AddRange(run, 0, run.Length);
                    } else {
                        value = value % stride - firstColumn;
                        if (-1 >= value
                            ||
                            value >= width) {
                            if (from < i) {
                                AppendValues(values, from, i);
                                from = i + 1;
                            } else {
                                from++;
                            }
                        }
                    }
                }
                if (from < to) {
                    AppendValues(values, from, to);
                }
            }
        }
    }

    private sealed partial class ProgressionCursor : CursorBase {
        private readonly int firstRow;
        private readonly int startIndex;

        /// <summary>
        /// The base start value is one past the last cell of rows row to row + rows - 1 at full
        /// width, and startIndex is the first cell of those rows. Example: row 3, 2 rows, stride 10
        /// give 50 and 30.
        /// </summary>
        internal ProgressionCursor(int[][] runs, int row, int rows, int stride) : base(runs, (row + rows) * stride, stride) {
            firstRow = row;
            startIndex = row * stride;
        }
    }

    /// <summary>
    /// Keeps positions below limit, unshifted, with the same segment records as ValueWriter.
    /// </summary>
    private sealed class HeadWriter : ValueWriter {
        private readonly int limit;

        internal HeadWriter(int[][] runTable, int[] buffer, IntList bitWriter, int limit) : base(runTable, buffer, bitWriter) {
            this.limit = limit;
        }

        internal override void Write(int value) {
            if (-1 < value) {
                if (value < limit) {
                    buffer[bufferCount++] = value;
                }
            } else {
                Write(runTable[-value - 1]);
            }
        }

        /// <summary>
        /// Sorted input: all of it when the last value is below limit; only the first when there
        /// are fewer than three values or the second already reaches limit; otherwise the prefix
        /// below limit, found by searching from index 2. Example: values 1, 4, 7, 9 with limit 8
        /// write 1, 4, 7 as one segment of 3.
        /// </summary>
        internal override void Write(int[] values) {
            if (values[0] >= limit) {
                return;
            }
            if (values[values.Length - 1] < limit) {
                bitWriter.Add(bufferCount);
                bitWriter.Add(values.Length);
                System.Array.Copy(values, 0, buffer, bufferCount, values.Length);

                bufferCount += values.Length;
                return;
            }
            if (values.Length < 3 || values[1] >= limit) {
                buffer[bufferCount++] = values[0];
                return;
            }

            int index = System.Array.BinarySearch(values, 2, values.Length - 2, limit);
            if (0 > index) {
                index = -index - 1;
            }

            bitWriter.Add(bufferCount);
            bitWriter.Add(index);
            System.Array.Copy(values, 0, buffer, bufferCount, index);

            bufferCount += index;
        }

        internal override void Write(int start, int end) {
            if (start >= limit) {
                return;
            }
            if (end > limit) {
                end = limit;
            }
            if (start + 1 == end) {
                buffer[bufferCount++] = start;
            } else {
                bitWriter.Add(bufferCount);
                bitWriter.Add(end - start);
                for (; start < end; start++) {
                    buffer[bufferCount++] = start;
                }
            }
        }

        /// <summary>
        /// Several ranges are clipped at limit and written as one segment when more than one value
        /// results; the loop stops at the first range starting at or past limit.
        /// </summary>
        internal override void Write(int[] starts, int[] ends) {
            if (1 == starts.Length) {
                Write(starts[0], ends[0]);
            } else {
                int total = 0;

                for (int i = 0; i < starts.Length; i++) {
                    int start = starts[i];
                    if (start >= limit) {
                        break;
                    }

                    int end = ends[i];
                    if (end > limit) {
                        end = limit;
                    }

                    total += end - start;
                    for (; start < end; start++) {
                        buffer[bufferCount++] = start;
                    }
                }

                if (total > 1) {
                    bitWriter.Add(bufferCount - total);
                    bitWriter.Add(total);
                }
            }
        }
    }

    private sealed partial class LastCursor : CursorBase {
        /// <summary>
        /// This cursor uses stepSize as the highest position it may take rather than as a row
        /// width; reaching it ends the search.
        /// </summary>
        internal override bool HasReachedEnd() {
            return current == stepSize;
        }

        /// <summary>
        /// The offset from startValue, minus one, is reported as a row when stepSize is not
        /// negative and as a column otherwise.
        /// </summary>
        internal override long GetPosition() {
            if (current == startValue) {
                return 0;
            }
            if (stepSize >= 0) {
                return CellEditor.toq(current - startValue - 1, 0, 1);
            }

            return CellEditor.toq(0, current - startValue - 1, 1);
        }

        /// <summary>
        /// Takes the array's largest value when it does not exceed stepSize; otherwise stepSize
        /// itself when present, else the largest value below it if that is above current.
        /// </summary>
        internal override bool Advance(int[] values) {
            int value = values[values.Length - 1];
            if (value <= current) {
                return false;
            }
            if (value <= stepSize) {
                current = value;

                return true;
            }

            // The last element is left out of the search because it is already known to exceed
            // stepSize.
            int index = System.Array.BinarySearch(values, 0, values.Length - 1, stepSize);
            if (index > -1) {
                current = stepSize;

                return true;
            }

            index = -index - 2;
            if (index < 0) {
                return false;
            }

            value = values[index];
            if (value > current) {
                current = value;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Over half-open ranges: the last range's final cell when within stepSize, stepSize itself
        /// when that range starts at or below it, else the range with the largest start below
        /// stepSize, its final cell capped at stepSize.
        /// </summary>
        internal override bool Advance(int[] starts, int[] ends) {
            int value = ends[ends.Length - 1] - 1;
            if (value <= current) {
                return false;
            }
            if (value <= stepSize) {
                current = value;

                return true;
            }
            if (starts[starts.Length - 1] <= stepSize) {
                current = stepSize;

                return true;
            }
            if (starts.Length < 2) {
                return false;
            }

            int index = System.Array.BinarySearch(starts, 0, starts.Length - 1, stepSize);
            if (index > -1) {
                current = stepSize;

                return true;
            }

            index = -index - 2;
            if (index < 0) {
                return false;
            }

            value = ends[index];
            if (value > current) {
                current = System.Math.Min(value - 1, stepSize);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Single values must lie above current and not above stepSize.
        /// </summary>
        internal override bool Advance(int value) {
            if (0 > value) {
                return Advance(
                    runs[-value - 1]
                );
            } else if (value > current
                       &&
                       value <= stepSize) {
                current = value;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the entry that last raised current, or -1, stopping at once when
        /// stepSize is reached.
        /// </summary>
        internal override int Advance(int[] values, int from, int to) {
            int found = -1;
            for (int i = from; i < to; i++) {
                int value = values[i];
                if (0 > value) {
                    if (Advance(runs[-value - 1])) {
                        if (current == stepSize) {
                            return i;
                        }

                        found = i;
                    }
                } else if (value == stepSize) {
                    current = value;

                    return i;
                } else if (value > current
                           &&
                           value < stepSize) {
                    found = i;
                    current = value;
                }
            }

            return found;
        }
    }
}
