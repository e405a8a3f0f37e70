/*
 * Writes a definition and its per-sheet value caches as a series of records into one archive
 * entry. Write emits, in order, the DdeDataBuilder data, an EncodedStringList when aofv() is
 * non-null, the item records, the sheet caches and a closing 0x024C record. Each of these is
 * written via cagq on the same stream. Sheet values come from either the regions array or the
 * definition's id list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;

internal sealed class WorkbookWriter2:  RecordBase2
{
    #region Constructors
    internal WorkbookWriter2(NameDefinition definition, RegionSet[] regions)
    {
        this.definition = definition;
        this.regions = regions;
    }
    #endregion
    #region RecordBase2 Members
    internal override void Write(ArchiveWriter stream)
    {
        StreamFactory.CreateEntry(abvf, stream);
        DdeDataBuilder _wsdt = new DdeDataBuilder();
        _wsdt.BuildDdeData(definition);
        _wsdt.cagq(stream);

        if (definition.aofv() != null)
        {
            EncodedStringList _dbcell = new EncodedStringList(definition);
            _dbcell.cagq(stream);
        }
        WriteItems(stream);
        WriteSheetCaches(stream);

        RecordBase3 jut = new RecordBase3(0x024C);
        jut.cagq(stream);
    }
    #endregion
    #region Private Methods
    private void WriteItems(Stream stream)
    {
        System.Collections.ArrayList _rows = definition.aofu();
        if (_rows.Count == 0)
        {
            return;
        }
        // Each entry writes an EncodedString, then a ColumnRecord only when apdu() is non-null,
        // then an OleLinkRecord, and finally record 0x024B.
        for (int _i = 0; _i < _rows.Count; _i++)
        {
            CellReference3 _row = (CellReference3)_rows[_i];

            EncodedString _dbrow = new EncodedString(_row);
            _dbrow.cagq(stream);

            if (_row.apdu() != null)
            {
                ColumnRecord _cofeat = new ColumnRecord(_row);
                _cofeat.cagq(stream);
            }

            OleLinkRecord _rowdata = new OleLinkRecord(definition, _row);
            _rowdata.cagq(stream);

            RecordBase3 _row_0x024B = new RecordBase3(0x024B);
            _row_0x024B.cagq(stream);
        }
    }

    private void WriteSheetCaches(Stream stream)
    {
        System.Collections.ArrayList ids = definition.aofw();
        // With aofl set, the regions array supplies the values and must be non-null; otherwise the
        // ids list must hold at least one entry.
        if (definition.aofl != null)
        {
            if (regions == null)
                return;
        }
        else
        {
            if (ids == null || ids.Count < 1)
                return;
        }

        if (definition.aofv() == null)
            return;
        int count = definition.aofv().Length;
        // Loops over the aofv() entries; in aofl mode, regions and apnn() need at least count
        // entries or indexing throws, while in id mode the loop stops at the end of ids.
        for (int _i = 0; _i < count; _i++)
        {
            bool _share = false;
            CellArea valueEntry = null;
            if (definition.aofl != null)
            {
                // Empty regions and sheets that are not Loaded are skipped entirely, so no
                // BlockRecord or 0x016C is written for that index.
                if (regions[_i] == null || regions[_i].IsEmpty())
                {
                    continue;
                }

                Worksheet3 type = definition.aofl.apnn()[_i];
                if (type.opn() != SheetState.Loaded)
                {
                    continue;
                }
                valueEntry = new RangeCursor2(regions[_i], type.opj(), true);
            }
            else
            {
                if (_i >= ids.Count) break;
                CellRangeStyles id = (CellRangeStyles)ids[_i];

                if (id == null)
                {
                    continue;
                }

                // A null id is skipped, but an id whose nce() is false still writes an empty
                // BlockRecord and 0x016C pair, carrying its nbw share flag.
                if (id.nce())
                {
                    valueEntry = new ColumnCursor(id, true);
                }
                _share = id.nbw;
            }

            BlockRecord mulblank = new BlockRecord(_i, _share);
            mulblank.cagq(stream);

            if (valueEntry != null)
            {
                // row starts at -1, so unless Size() is -1, a 0x016E record with Size() precedes
                // the first value; another follows each change, so sizes 3, 3, 5 give 0x016E(3),
                // value, value, 0x016E(5), value.
                int row = -1;
                while (valueEntry.IsReady())
                {
                    if (valueEntry.Size() != row)
                    {
                        row = valueEntry.Size();
                       
                        RecordBase3 jut = new RecordBase3(0x016E, row);
                        jut.cagq(stream);
                    }
                    WriteValue(valueEntry.CurrentKey(), stream);
                }
            }
            RecordBase3 jut_0x016C = new RecordBase3(0x016C);
            jut_0x016C.cagq(stream);
        }
    }

    private void WriteValue(CellValue2 value, Stream stream)
    {
        switch (value.akts)
        {
            
            case ValueKind11.Double:
                NumberRecord number = new NumberRecord();
                number.bier(value.aktq, (double)value.aktt);
                number.cagq(stream);
                break;
            case ValueKind11.RK:
                NumberRecord rk = new NumberRecord();
                // RK values are unboxed as int, widened to double and written as the same
                // NumberRecord as Double; a boxed value of another type throws
                // InvalidCastException.
                double n = (int)value.aktt;
                rk.bier(value.aktq, n);
                rk.cagq(stream);
                break;
            case ValueKind11.Bool:
                BooleanRecord bool_value = new BooleanRecord();
                bool_value.apxa(value.aktq, (bool)value.aktt);
                bool_value.cagq(stream);
                break;
            case ValueKind11.Error:
                PropertyPayload _error = new PropertyPayload();
                _error.SetValue(value.aktq, (byte)value.aktt);
                _error.cagq(stream);
                break;
            case ValueKind11.String:
                StringRecord4 st = new StringRecord4();
                st.bsux(value.aktq, (string)value.aktt);
                st.cagq(stream);
                break;
            // Any other kind writes nothing.
            default:
                break;
        }
    }
    #endregion
    #region Fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NameDefinition definition;
    /// <summary>
    /// regions may be null; it is read only when definition.aofl is set.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RegionSet[] regions;
   

    #endregion
}
