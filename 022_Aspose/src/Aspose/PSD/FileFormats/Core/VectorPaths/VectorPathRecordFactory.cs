/*
 * Builds vector path records from raw record bytes and wraps existing records for the path item
 * layer. ProducePathRecord reads a type code from the start of the byte array and hands the same
 * array to the matching record constructor. WrapRecord later picks a PathRecordBase wrapper from
 * the record's Type property. Both switches cover the same path types, so a new VectorPathType
 * needs a case in each.
 */
using System;
using Aspose.PSD.FileFormats.Core.VectorPaths.DocumentData;
using Aspose.PSD.FileFormats.Core.VectorPoints;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>Vector path record factory</summary>
    public static class VectorPathRecordFactory
    {
        /// <summary>Produces the path record.</summary>
        /// <param name="data">The data.</param>
        /// <returns>VectorPath record</returns>
        public static VectorPathRecord ProducePathRecord(byte[] data)
        {
            // The Int32 that ByteReader reads at offset 0 selects the record class, and the whole
            // array, including that code, goes to the chosen constructor.
            switch ((VectorPathType)ByteReader.ConvertBytesToInt32(data, 0))
            {
                // Closed and open subpath length records share one class and differ only in their
                // stored bytes.
                case VectorPathType.ClosedSubpathLengthRecord:
                case VectorPathType.OpenSubpathLengthRecord:
                    return new LengthRecord(data);
                case VectorPathType.ClosedSubpathBezierKnotLinked:
                case VectorPathType.ClosedSubpathBezierKnotUnlinked:
                case VectorPathType.OpenSubpathBezierKnotLinked:
                case VectorPathType.OpenSubpathBezierKnotUnlinked:
                    return new BezierKnotRecord(data);
                case VectorPathType.PathFillRuleRecord:
                    return new PathFillRuleRecord(data);
                case VectorPathType.ClipboardRecord:
                    return new ClipboardRecord(data);
                case VectorPathType.InitialFillRuleRecord:
                    return new InitialFillRuleRecord(data);
                // An unknown type code throws rather than returning null, so callers never get a
                // placeholder record.
                default :
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The case is chosen from the record's Type property rather than from rawData, so records
        /// built in code are wrapped the same way as parsed ones.
        /// </summary>
        internal static PathRecordBase WrapRecord(VectorPathRecord item)
        {
            // A null record gives a null wrapper instead of an exception.
            if (item == null)
            {
                return null;
            }

            switch (item.Type)
            {
                case VectorPathType.ClosedSubpathLengthRecord:
                case VectorPathType.OpenSubpathLengthRecord:
                    return new VectorPathRecordWrapper(item);
                case VectorPathType.ClosedSubpathBezierKnotLinked:
                case VectorPathType.ClosedSubpathBezierKnotUnlinked:
                case VectorPathType.OpenSubpathBezierKnotLinked:
                case VectorPathType.OpenSubpathBezierKnotUnlinked:
                    return new VectorPathItem(item);
                case VectorPathType.PathFillRuleRecord:
                    return new PathFillRuleRecordWrapper(item);
                case VectorPathType.ClipboardRecord:
                    return new VectorPathRecordAdapter(item);
                case VectorPathType.InitialFillRuleRecord:
                    return new VectorPathRecordWrapper2(item);
				// An unlisted type throws, just as in ProducePathRecord.
				default:
					throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
