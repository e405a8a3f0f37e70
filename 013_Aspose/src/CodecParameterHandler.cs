/*
 * Reads, sizes and writes one codec parameter record whose properties sit in a dictionary under a
 * single table key. ReadProperties reads a version and the base properties, and for version 2 also
 * a list of ushort ids and a trailing block. GetRecordLength fills in the version, the string
 * count, an id array and the encoded strings. WriteProperties writes the fixed fields and, for
 * version 2, the ids and strings that GetRecordLength stored, so GetRecordLength has to run first.
 */
using System.Collections.Generic;

internal sealed class CodecParameterHandler : CodecParameterBase
{
    public CodecParameterHandler(uint length, uint filePos, uint recordType)
        : base(StringTable.d(2013329249), length, filePos, recordType)
    { }

    public CodecParameterHandler(Dictionary<string, object> props)
        : base(StringTable.d(2013329249))
    {
        m = props;
    }

    public override Dictionary<string, object> ReadProperties(BinaryDataReader reader, ReportSettings wr)
    {
        reader.d(bcp);

        // Read the version
        double version = reader.liv();
        // The base properties are read first, so the version-specific values below are added to
        // that same dictionary.
        var result = CodecParameterBase.d(reader, wr, StringTable.d(2013329170), this.bcp, this.bcq, this.n).ReadProperties(reader, wr);

        // Versions are compared as exact doubles; any value other than 2 or 2.5 adds nothing here.
        if (version == 2)
        {
            List<ushort> val = new List<ushort>();
            var length = (int)reader.lio();
            for (int i = 0; i < length; i++)
            {
                val.Add(reader.lio());
            }

            uint pos = reader.d(); // Current posistion of reader
            // remaining is bcq minus how far pos has moved past bcp; for example, bcp 100, bcq 50
            // and pos 120 leave 30.
            uint remaining = this.bcq - (pos - this.bcp);
            var txt = (reader.d(reader.d(), remaining));

            result[StringTable.d(2013319563)] = val;
            result[StringTable.d(2013321104)] = Base64Codec.mol(txt);
        }
        else if (version == 2.5)
        {
            result[StringTable.d(2013320077)] = 3;
        }

        return result;
    }

    public override void WriteProperties(WriteStream writer, ReportSettings props)
    {
        var inDict = props[StringTable.d(2013329249)];
        // Each cast unboxes, so the stored values must be boxed as exactly double, short or uint;
        // for example, a boxed int in a short slot throws InvalidCastException.
        writer.d((double)inDict[StringTable.d(2013320077)]);//Version
        writer.d((double)inDict[StringTable.d(2013315884)]);
        writer.d((short)inDict[StringTable.d(2013315866)]);
        writer.d((short)inDict[StringTable.d(2013316082)]);
        writer.v((uint)inDict[StringTable.d(2013315916)]);
        writer.v((uint)inDict[StringTable.d(2013319806)]);
        writer.v((uint)inDict[StringTable.d(2013319789)]);
        writer.v((uint)inDict[StringTable.d(2013319768)]);
        writer.v((uint)inDict[StringTable.d(2013319734)]);

        if ((double)inDict[StringTable.d(2013320077)] == 2)
        {
            // The count written is props.Items().Length and the loop then writes every id in the
            // array; these agree because GetRecordLength builds one id per item.
            var count = props.Items().Length;
            writer.d((ushort)count);
            var symbols = (int[])props.Entries()[StringTable.d(2013329249)][StringTable.d(2013319563)];
            for (int i = 0; i < symbols.Length; i++)
            {
                writer.d((ushort)symbols[i]);
            }

            var ssTable = (byte[][])props.Entries()[StringTable.d(2013329249)][StringTable.d(2013321104)];
            foreach (var ss in ssTable)
            {
                writer.d(ss, null, 0u);
            }
        }
    }

    public override uint GetRecordLength(ReportSettings props)
    {
        var strings = props.Items();
        int strNum = strings.Length;
        if (props[StringTable.d(2013329249)][StringTable.d(2013320077)] == null)
        {
            // A missing version defaults to 3.0, boxed as a double so the casts below succeed.
            props[StringTable.d(2013329249)][StringTable.d(2013320077)] = 3.0;
        }

        props[StringTable.d(2013329249)][StringTable.d(2013319734)] = (uint)(strNum);

        if (((double)props[StringTable.d(2013329249)][StringTable.d(2013320077)] == 3) || ((double)props[StringTable.d(2013329249)][StringTable.d(2013320077)] == 1))
        {
            // Versions 3 and 1 have a fixed 32-byte record without strings.
            return 32;
        }

        // 34 bytes plus 2 per string id, plus the string bytes added below; for example, three
        // items where the second maps through ChannelTable and the third encodes to 4 bytes give
        // 34 + 6 + 4 = 44.
        int length = 34 + (strNum) * 2;
        var allStrings = new List<byte[]>();

        var ssIdentifier = new List<int>();
        int ssIx = 0;
        for (int i = 0; i < strNum; i++)
        {
            // Item 0 always gets id 0 and adds no bytes.
            if (i == 0)
            {
                ssIdentifier.Add(0); // Empty string
            }
            else
            {
                var cStr = props.Items()[i];
                int cpVal = cStr.jfv().Count > 0 ? cStr.jfv()[0] : 0;
                // A table entry other than -1 reuses that id and adds no string bytes.
                var wssIx = ChannelTable.d()[cpVal];
                if (wssIx != -1)
                {
                    ssIdentifier.Add(wssIx);
                    continue;
                }

                var decodedStr = cStr.jfz();
                // New strings take ids from 258 upward in order, and an empty string or one
                // starting with a control character is stored as a single zero byte.
                if (string.IsNullOrEmpty(decodedStr) || (decodedStr[0] < ' '))
                {
                    ssIdentifier.Add(258 + ssIx++);
                    allStrings.Add(new byte[1]);
                    length += 1;
                }
                else
                {
                    ssIdentifier.Add(258 + ssIx++);
                    var bStr = Base64Codec.v(decodedStr);
                    allStrings.Add(bStr);
                    length += bStr.Length;                                            
                }
            }
        }

        // WriteProperties later casts these arrays to int[] and byte[][].
        props.Entries()[StringTable.d(2013329249)][StringTable.d(2013319563)] = ssIdentifier.ToArray();//Strings ids
        props.Entries()[StringTable.d(2013329249)][StringTable.d(2013321104)] = allStrings.ToArray();//Strings

        return (uint)length;
    }
}
