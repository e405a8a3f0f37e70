/*
 * Writes the shared header, then a nested record through RecordStreamWriter, then the mjs() value,
 * and finally mjt() only when mjs() is positive.
 */
using System;
using ByteArraySegment = System.ArraySegment<byte>;
using System.IO;

internal sealed class CountedRecordWriter : MetaWriterBase
{
    public CountedRecordWriter()
    {
    }

    internal override bool WriteRecord(FileHeader3 d, BinaryWriter v)
    {
        MetaWriterBase.d(d, v);
        var mh = (mH)d;
        new RecordStreamWriter().ZUFiFd(v, mh.d());
        v.Write(mh.mjs());

        if (mh.mjs() > 0)
        {
            v.Write(mh.mjt());
        }

        return true;
    }
}
