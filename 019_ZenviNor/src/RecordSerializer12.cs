/*
 * Reads and writes a ChildPair as an Int32 RecordTag2 followed by a body whose form depends on the
 * tag. Length, LengthList, Area, Volume and Angle bodies go through PairSerializer2: on read with
 * the matching callback handler, and on write as a SessionContext. A Number body is one RectangleF
 * held in a BoundsRecord6, and a Quaternion body goes through BlockIO. DataBlock, LengthList3D and
 * any unlisted tag have no body: reading leaves the inner record null, and writing stops after the
 * tag.
 */
using ZenviNor;
using System.IO;

internal static class RecordSerializer12
{
    public static ChildPair ReadRecord(BinaryReader reader)
    {
        ChildPair pair = new ChildPair();
        // The tag is read first because it selects how the body is read.
        pair.SetOuter((RecordTag2)reader.ReadInt32());
        ArrayHolderBase inner = null;
        switch (pair.GetOuter())
        {
            case RecordTag2.Length:
                inner = PairSerializer2.ReadPair(SessionContext.CallbackHandler.Length, reader);
                break;
            case RecordTag2.LengthList:
                inner = PairSerializer2.ReadPair(SessionContext.CallbackHandler.LengthList, reader);
                break;
            case RecordTag2.Area:
                inner = PairSerializer2.ReadPair(SessionContext.CallbackHandler.Area, reader);
                break;
            case RecordTag2.Volume:
                inner = PairSerializer2.ReadPair(SessionContext.CallbackHandler.Volume, reader);
                break;
            case RecordTag2.Angle:
                inner = PairSerializer2.ReadPair(SessionContext.CallbackHandler.Angle, reader);
                break;
            case RecordTag2.Number:
                BoundsRecord6 boundsRecord = new BoundsRecord6();
                boundsRecord.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
                inner = boundsRecord;
                break;
            case RecordTag2.Quaternion:
                inner = BlockIO.ReadBlock(reader);
                break;
            case RecordTag2.DataBlock:
            case RecordTag2.LengthList3D:
                break;
        }
        pair.SetInner(inner);
        return pair;
    }

    public static void WriteRecord(ChildPair pair, BinaryWriter writer)
    {
        // The tag is written before the body so ReadRecord can dispatch on it.
        writer.Write((int)pair.GetOuter());
        switch (pair.GetOuter())
        {
            case RecordTag2.DataBlock:
            case RecordTag2.LengthList3D:
                break;
            case RecordTag2.Length:
            case RecordTag2.LengthList:
            case RecordTag2.Area:
            case RecordTag2.Volume:
            case RecordTag2.Angle:
                PairSerializer2.WritePair(pair.GetInner() as SessionContext, writer);
                break;
            case RecordTag2.Number:
                // The inner record must be a BoundsRecord6 here. Otherwise the as-cast yields
                // null, and GetBounds throws a NullReferenceException.
                RectangleFSerializer.WriteRectangleF((pair.GetInner() as BoundsRecord6).GetBounds(), writer);
                break;
            case RecordTag2.Quaternion:
                BlockIO.WriteBlock(pair.GetInner() as PrimaryLinkHolder, writer);
                break;
        }
    }
}
