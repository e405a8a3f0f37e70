/*
 * Replaces a generic EMF record whose type is one of six path-bracket types with the matching
 * typed record object, handed back through the ref parameter. Nothing is read from the stream, so
 * the only data the typed record takes from the original is its size. Any other type returns false
 * and leaves the record untouched, which lets the caller try another handler.
 */
using System.IO;

internal sealed class EmfPathRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext factory)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPathBracketRecordType emfPathBracketRecordType;

        // Each case only picks the class; the size copy and the replacement that follow the switch
        // are shared by all six.
        switch (record.Type)
        {
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ABORTPATH:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfAbortPath();
                    break;
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BEGINPATH:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfBeginPath();
                    break;
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ENDPATH:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfEndPath();
                    break;
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CLOSEFIGURE:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfCloseFigure();
                    break;
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FLATTENPATH:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfFlatternPath();
                    break;
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_WIDENPATH:
                {
                    emfPathBracketRecordType = new SelneNo.FileFormats.Emf.Emf.Records.EmfWidenPath();
                    break;
                }

            default:
            {
                return false;
            }
        }

        // The size has to be copied before record is reassigned, because after that the original
        // object is no longer reachable through the ref.
        emfPathBracketRecordType.Size = record.Size;
        record = emfPathBracketRecordType;

        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder factory)
    {
    }
}
