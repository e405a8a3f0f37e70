/*
 * Groups three tables for one story, a RecordFactory, a BinaryRecordReader and a HagReaderFactory,
 * and moves them to and from a binary stream. The story type chooses which three FramesetRange
 * fields of a CompatHelper's ctbu are used. Reading takes those ranges from ctbu. Write records
 * where each table starts and how many items it wrote, then stores the new ranges back into the
 * same fields. The lookup methods search the loaded tables by index, shape id or length.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class DocumentPartSet
    {
        private readonly StoryType2 _storyType;
        private readonly RecordFactory _records;
        private readonly BinaryRecordReader _binaryRecords;
        private readonly HagReaderFactory _hagItems;

        /// <summary>
        /// Only Main and Header are accepted. Any other story type throws ArgumentException before
        /// any table is created.
        /// </summary>
        internal DocumentPartSet(StoryType2 d)
        {
            switch (d)
            {
                case StoryType2.Main:
                case StoryType2.Header:
                    this._storyType = d;
                    this._records = new RecordFactory();
                    this._binaryRecords = new BinaryRecordReader();
                    this._hagItems = new HagReaderFactory();
                    return;
                default:
                    throw new System.ArgumentException(StringTable2.Lookup(-2076353554));
            }
        }

        /// <summary>
        /// Main uses bcrc, bcrs and bcsl. Header uses bcrd, bcru and bcsm. The same pairing is used
        /// when writing.
        /// </summary>
        internal DocumentPartSet(StoryType2 d, CompatHelper e, System.IO.BinaryReader x)
           : this(d)
        {
            bool isMain = this._storyType == StoryType2.Main;
            FramesetRange y = isMain ? e.ctbu.bcrc : e.ctbu.bcrd;
            _records.crzz(x, y);

            FramesetRange z = isMain ? e.ctbu.bcrs : e.ctbu.bcru;
            _binaryRecords.crzz(x, z);

            FramesetRange ca = isMain ? e.ctbu.bcsl : e.ctbu.bcsm;
            _hagItems.crzz(x, ca);
        }

        internal RecordFactory GetFirstTable()
        {
            return this._records;
        }

        internal BinaryRecordReader GetSecondTable()
        {
            return this._binaryRecords;
        }

        internal HagReaderFactory GetThirdTable()
        {
            return this._hagItems;
        }

        /// <summary>
        /// The tables are written back to back in a fixed order. Each range pairs the stream
        /// position before the write, cast to int, with the count argu returns. For example, a
        /// start at 512 and a count of 3 gives FramesetRange(512, 3).
        /// </summary>
        internal void Write(CompatHelper d, System.IO.BinaryWriter e)
        {
            int lo = (int)e.BaseStream.Position;
            var count = _records.argu(e);
            var plc = new FramesetRange(lo, count);

            int lm = (int)e.BaseStream.Position;
            count = _binaryRecords.argu(e);
            var plc2 = new FramesetRange(lm, count);
            int ln = (int)e.BaseStream.Position;
            count = _hagItems.argu(e);
            var plc3 = new FramesetRange(ln, count);

            if (this._storyType == StoryType2.Main)
            {
                d.ctbu.bcrc = plc;
                d.ctbu.bcrs = plc2;
                d.ctbu.bcsl = plc3;
            }
            else
            {
                d.ctbu.bcrd = plc;
                d.ctbu.bcru = plc2;
                d.ctbu.bcsm = plc3;
            }
        }

        /// <summary>
        /// Looks up an index with emtn(d). A negative index means no match and gives null, not an
        /// exception.
        /// </summary>
        internal FloatingShapeLayout3 FindFirstRecord(int d)
        {
            int x = this._records.emtn(d);

            if (x < 0)
            {
                return null;
            }
            else
            {
                return this._records[x];
            }
        }

        /// <summary>
        /// Scans all records in order and returns the first with a matching ShapeId. Unlike
        /// FindFirstRecord, it throws InvalidOperationException when none matches.
        /// </summary>
        internal FloatingShapeLayout3 RequireRecord(int d)
        {
            for (int i = 0; i < this._records.emtn(); i++)
            {
                FloatingShapeLayout3 r = this._records[i];

                if (r.ShapeId == d)
                {
                    return r;
                }
            }

            throw new System.InvalidOperationException(StringTable2.Lookup(-2076354019));
        }

        /// <summary>
        /// Matches the first binary record whose Length equals d. It pairs that record with emtr at
        /// i and at i + 1, and returns null if nothing matches.
        /// </summary>
        internal ExtendedRecord FindLink(int d)
        {
            for (int i = 0; i < this._binaryRecords.emtn(); i++)
            {
                BinaryRecord4 r = this._binaryRecords[i];

                if (r.Length == d)
                {
                    return new ExtendedRecord(this._binaryRecords.emtr(i), this._binaryRecords.emtr(i + 1), r);
                }
            }

            return null;
        }
    }
}
