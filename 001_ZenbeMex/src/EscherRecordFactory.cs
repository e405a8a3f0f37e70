/// <summary>
/// Reads one Escher drawing record from a binary stream. It parses the record header first. If the
/// declared body length is negative or runs past the end of the stream, it warns through the
/// callback and clamps the length. It then picks a concrete record object from the header's record
/// type and lets that object read its own body from the same reader. Types it does not handle
/// become a placeholder record, and some of these also raise a warning. The reader must be
/// positioned at the start of a record header.
/// </summary>
internal sealed class EscherRecordFactory {
    internal static RecordBase2 ReadRecord(global::System.IO.BinaryReader reader,
        global::ZenbeMex.IWarningCallback warningCallback) {
        EscherRecordHeader header = new EscherRecordHeader(reader);
        global::System.IO.Stream stream = reader.BaseStream;
        // For example, at position 100 in a 150-byte stream, a declared length of 80 ends at 180,
        // which is past 150, so the length is cut to the 50 bytes that remain.
        if (header.GetLength() < 0 || stream.Position + header.GetLength() > stream.Length) {
            WarningReporter2.WarnUnexpectedContent(warningCallback, global::ZenbeMex.WarningSource.Doc,
                StringTable2.Lookup(-2076328950), global::System.Array.Empty<object>());
            header.SetLength((int)(stream.Length - stream.Position));
        }

        // The record is created only after the length is corrected, and Read receives that
        // corrected header, so a record body never asks for bytes beyond the stream end.
        RecordBase2 record = CreateRecord(header, warningCallback);
        record.Read(header, reader, warningCallback);
        return record;
    }

    private static RecordBase2 CreateRecord(EscherRecordHeader header, global::ZenbeMex.IWarningCallback warningCallback) {
        // Several type codes share one class: the three metafile kinds, the five bitmap kinds, and
        // plain and extended shape options.
        switch (header.GetRecordType()) {
            case ClientDataKind.DggContainer: return new EscherDggContainer();
            case ClientDataKind.Dgg: return new EntryListRecord();
            case ClientDataKind.BstoreContainer: return new EscherBstoreContainer();
            case ClientDataKind.Bse: return new EscherBse();
            case ClientDataKind.BlipEmf: case ClientDataKind.BlipWmf: case ClientDataKind.BlipPict: return new MetafileImage();
            case ClientDataKind.BlipJpeg: case ClientDataKind.BlipPng: case ClientDataKind.BlipDib: case ClientDataKind.BlipTiff: case ClientDataKind.BlipJpeg2: return new EscherBitmapBlip();
            case ClientDataKind.DgContainer: return new EscherDgContainer();
            case ClientDataKind.Dg: return new PageDimensions();
            case ClientDataKind.ShapeGroupContainer: return new EscherShapeGroupContainer();
            case ClientDataKind.ShapeGroup: return new EscherShapeGroup();
            case ClientDataKind.ShapeContainer: return new EscherShapeContainer();
            case ClientDataKind.Shape: return new EscherShape();
            case ClientDataKind.ShapeOptions: case ClientDataKind.ShapeOptionsEx: return new EscherShapeOptions();
            case ClientDataKind.ClientTextbox: return new EscherClientTextbox();
            case ClientDataKind.ClientAnchor: return new EscherClientAnchor();
            case ClientDataKind.ChildAnchor: return new EscherChildAnchor();
            case ClientDataKind.ClientData: return new ClientDataRecord();
            case ClientDataKind.SplitMenuColors: return new EscherSplitMenuColors();
            // DeletedPspl and ColorMru are recognised but not parsed: each raises its own warning
            // and gets a placeholder that still consumes the body.
            case ClientDataKind.DeletedPspl:
                WarningReporter2.WarnUnexpectedContent(warningCallback, global::ZenbeMex.WarningSource.Doc, StringTable2.Lookup(-2076328872), global::System.Array.Empty<object>()); return new EscherUnknownRecord();
            case ClientDataKind.ColorMru:
                WarningReporter2.WarnUnexpectedContent(warningCallback, global::ZenbeMex.WarningSource.Doc, StringTable2.Lookup(-2076328806), global::System.Array.Empty<object>()); return new EscherUnknownRecord();
            case ClientDataKind.SolverContainer: return new SolverContainerModel();
            case ClientDataKind.ConnectorRule: return new BoundsRecord();
            case ClientDataKind.ArcRule: return new EscherArcRule();
            case ClientDataKind.CalloutRule: return new EscherCalloutRule();
            // RegroupItems also becomes a placeholder, but unlike the cases above it raises no
            // warning.
            case ClientDataKind.RegroupItems: return new EscherUnknownRecord();
            default:
                // Any other type code is passed as the single warning argument, cast to int, so
                // the unrecognised number shows in the message.
                WarningReporter2.WarnUnexpectedContent(warningCallback, global::ZenbeMex.WarningSource.Doc, StringTable2.Lookup(-2076328994), new object[] {
                    (int)header.GetRecordType()
                });
                return new EscherUnknownRecord();
        }
    }
}
