/*
 * Writes a record through an element writer; the record is identified by an unsigned id or by a
 * key, optionally with export settings and a canvas, and a separate method adds flags.
 */
using System;

internal interface IRecordWriter {
    void WriteRecord(IElementWriter writer, UInt32 id);
    void WriteRecord(IElementWriter writer, UInt32 id, ExportSettings settings);
    /// <summary>
    /// Key-based overloads mirror the id-based ones above, and only the key form accepts a canvas.
    /// </summary>
    void WriteRecord(IElementWriter writer, EquatableKey key);
    void WriteRecord(IElementWriter writer, EquatableKey key, ExportSettings settings);
    void WriteRecord(IElementWriter writer, EquatableKey key, Canvas canvas, ExportSettings settings);
    void WriteRecordWithFlags(IElementWriter writer, EquatableKey key, Canvas canvas, ExportSettings settings);
}
