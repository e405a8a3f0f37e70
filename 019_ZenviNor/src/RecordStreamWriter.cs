/*
 * Handles one operand from a DictionaryOperandReader. A name goes to the owner, and an integer or
 * real goes to boxt.csys. If the owner is an IStreamSource, it is marked non-empty and the raw
 * bytes between the reader positions before and after the read are copied to its memory stream.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class RecordStreamWriter : CadHandlerBase {
    protected override void Finish(SequenceCursor cursor) {
        // The cast throws InvalidCastException unless the cursor is the DictionaryOperandReader
        // made by the factory method below.
        DictionaryOperandReader reader = (DictionaryOperandReader)cursor;
        IStreamSource source = GetOwner() as IStreamSource;
        int start = reader.GetPosition();
        if (source != null) {
            source.SetIsEmpty(false);
        }

        ValueKind2 kind = reader.PeekOperandKind();
        switch (kind) {
        case ValueKind2.Name:
            string name = reader.ReadOperatorName();
            if (name == null) {
                // A null name goes to the warning instead of to the owner.
                WarnOnce(name);
            } else {
                GetOwner().__nd56cd194876fd08c5d0c39ae(name);
            }

            break;
        case ValueKind2.Integer:
            boxt.csys(reader.ReadInteger());
            break;
        case ValueKind2.Real:
            boxt.csys(reader.ReadReal());
            break;
        }

        int end = reader.GetPosition();
        if (source != null && !source.GetIsEmpty()) {
            for (int i = start; i < end; i++) {
                source.GetMemoryStream().WriteByte(reader.GetSource()[i]);
            }
        }
    }

    protected override SequenceCursor __n8f69abda86438b3f046142c2(SegmentedBuffer buffer) {
        return new DictionaryOperandReader(buffer);
    }
}
