/*
 * Reads one record from a binary stream. A header is read first, and its dvza value is checked
 * against the bytes left in the stream; if it does not fit, a warning is raised and the value is
 * clamped through dvyy. The header's dvyz kind then picks the record class, and that record reads
 * its own body through ewgj with the possibly adjusted header. Kinds with no dedicated class
 * become UnknownRecord, most of them after a warning.
 */
using System.IO;

namespace ZenbeMex
{
    internal sealed class ShapeRecordFactory
    {
        public ShapeRecordFactory()
        {
        }

        /// <summary>
        /// Parses the shape type and returns the appropriate mso shape object, given a record type
        /// and version.
        /// </summary>
        internal static BaseRecord ReadRecord(BinaryReader reader, IWarningCallback warningCallback)
        {
            RecordHeaderReader rh = new RecordHeaderReader(reader);
            Stream stream = reader.BaseStream;
            // A negative dvza, or one running past the stream's end, counts as too long. For
            // example, with Position 100, Length 150 and dvza 80, 100 + 80 = 180 > 150, so dvyy
            // receives 50.
            if (rh.dvza() < 0 || stream.Position + rh.dvza() > stream.Length)
            {
                WarningHelper.dcsu(warningCallback, WarningSource.Doc, StringTable.cgza(1247580838));
                // The remaining byte count is cast to int before it is passed to dvyy.
                rh.dvyy((int)(stream.Length - stream.Position));
            }
            // The record is created before its body is read, so ewgj sees the clamped header and
            // the reader positioned right after it.
            BaseRecord result = CreateRecord(rh, warningCallback);
            result.ewgj(rh, reader, warningCallback);
            return result;
        }

        /// <summary>
        /// Parses the shape type and returns the appropriate mso shape object, given a record type
        /// and version.
        /// </summary>
        /// <returns>The new object.</returns>
        private static BaseRecord CreateRecord(RecordHeaderReader header, IWarningCallback warningCallback)
        {
            // Several kinds share one class: three blip kinds map to MetafileBlipRecord, five to
            // BitmapBlipRecord, and both shape-option kinds to ShapeOptionsRecord.
            switch (header.dvyz())
            {
                case RecordKind.DggContainer:
                    return new ContainerRecord();
                case RecordKind.Dgg:
                    return new DggRecord();
                case RecordKind.BstoreContainer:
                    return new StoreContainer();
                case RecordKind.Bse:
                    return new BseRecord();
                case RecordKind.BlipEmf:
                case RecordKind.BlipWmf:
                case RecordKind.BlipPict:
                    return new MetafileBlipRecord();
                case RecordKind.BlipJpeg:
                case RecordKind.BlipPng:
                case RecordKind.BlipDib:
                case RecordKind.BlipTiff:
                case RecordKind.BlipJpeg2:
                    return new BitmapBlipRecord();
                case RecordKind.DgContainer:
                    return new DgContainerRecord();
                case RecordKind.Dg:
                    return new ExtendedRecord();
                case RecordKind.ShapeGroupContainer:
                    return new ShapeGroupContainerRecord();
                case RecordKind.ShapeGroup:
                    return new ShapeGroupRecord();
                case RecordKind.ShapeContainer:
                    return new ShapeContainerRecord();
                case RecordKind.Shape:
                    return new ShapeRecord2();
                case RecordKind.ShapeOptions:
                case RecordKind.ShapeOptionsEx:
                    return new ShapeOptionsRecord();
                case RecordKind.ClientTextbox:
                    return new ClientTextboxRecord();
                case RecordKind.ClientAnchor:
                    return new ClientAnchorRecord();
                case RecordKind.ChildAnchor:
                    return new ChildAnchorRecord();
                case RecordKind.ClientData:
                    return new ClientDataRecord();
                case RecordKind.SplitMenuColors:
                    return new SplitMenuColorsRecord();
                // DeletedPspl and ColorMru are recognised but not parsed. Each raises its own
                // warning before falling back to UnknownRecord.
                case RecordKind.DeletedPspl:
                    WarningHelper.dcsu(warningCallback, WarningSource.Doc, StringTable.cgza(1247580788));
                    return new UnknownRecord();
                case RecordKind.ColorMru:
                    WarningHelper.dcsu(warningCallback, WarningSource.Doc, StringTable.cgza(1247580726));
                    return new UnknownRecord();
                case RecordKind.SolverContainer:
                    return new SolverContainerRecord();
                case RecordKind.ConnectorRule:
                    return new SerializedRecord();
                case RecordKind.ArcRule:
                    return new ArcRecord();
                case RecordKind.CalloutRule:
                    return new CalloutRuleRecord();
                // RegroupItems is the only kind that becomes UnknownRecord without a warning.
                case RecordKind.RegroupItems:
                    return new UnknownRecord();
                default:
                    // Any other kind raises a warning that includes its numeric value and yields
                    // UnknownRecord, so reading continues past it.
                    WarningHelper.dcsu(warningCallback, WarningSource.Doc, StringTable.cgza(1247583466), (int)header.dvyz());
                    return new UnknownRecord();
            }
        }
    }
}
