/*
 * Turns raw vector path record bytes into typed records, and wraps typed records in path objects.
 * ProducePathRecord reads a type code from the start of the buffer to pick the record class.
 * WrapPathRecord switches on the record's Type to pick a wrapper. Both switches group the type
 * codes the same way, and both throw ArgumentOutOfRangeException for any other code.
 */
using System;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    ///     Factory of VectorPathRecords
    /// </summary>
    public static class VectorPathRecordFactory
    {
        /// <summary>
        ///     Produces a path record of the type given by the first two bytes of the data.
        /// </summary>
        /// <param name="data">Byte buffer data</param>
        /// <returns>VectorPathRecord.</returns>
        public static VectorPathRecord ProducePathRecord(byte[] data)
        {
            // The first two bytes are read big-endian and cast to VectorPathType, so the buffer
            // must hold at least two bytes.
            var pathType = (VectorPathType) BigEndianConverter.ReadInt16(data, 0);
            switch (pathType)
            {
                // Closed and open subpath length records both become LengthRecord.
                case VectorPathType.ClosedSubpathLengthRecord:
                case VectorPathType.OpenSubpathLengthRecord:
                    return new LengthRecord(data);

                // All four knot variants, linked or unlinked and closed or open, share
                // BezierKnotRecord.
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

                // Any unlisted code throws without a message, including values that match no enum
                // member.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Chooses the path object for a record's Type, using the same grouping as
        /// ProducePathRecord. A null record returns null instead of throwing.
        /// </summary>
        internal static VectorPathBase WrapPathRecord(VectorPathRecord record)
        {
            if (record == null)
            {
                return null;
            }
            switch (record.Type)
            {
                case VectorPathType.ClosedSubpathLengthRecord:
                case VectorPathType.OpenSubpathLengthRecord:
                    return new LengthRecordSerializer(record);

                case VectorPathType.ClosedSubpathBezierKnotLinked:
                case VectorPathType.ClosedSubpathBezierKnotUnlinked:
                case VectorPathType.OpenSubpathBezierKnotLinked:
                case VectorPathType.OpenSubpathBezierKnotUnlinked:
                    return new BezierKnotRecordWrapper(record);

                // A fill rule record is wrapped in ClosedPathRecord.
                case VectorPathType.PathFillRuleRecord:
                    return new ClosedPathRecord(record);

                case VectorPathType.ClipboardRecord:
                    return new ClipboardRecordSerializer(record);

                case VectorPathType.InitialFillRuleRecord:
                    return new InitialFillRuleRecordWrapper(record);

                // A record of any other type cannot be wrapped and throws here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
