/*
 * Reads a tagged directory at base offset hp from the loader's stream and copies its values into
 * RawData, LoaderContext and the decoder options. A static table maps numeric codes to name
 * strings, and ApplyMakerName stores a code and fills the name from that table when no name is set
 * yet. ParseDirectory checks a header signature and then walks the entries. For each entry it
 * seeks to hp plus the entry's value to read data, then seeks back. If the walk left no name and
 * no name code was read, a second directory is scanned for tag 1031. Finally it picks a decode
 * callback and sets the margins and the make.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dng.Decoder;

internal sealed class MakerNoteDecoder
{
    /// <summary>
    /// Keys must be unique: a repeated key in the static constructor would make Add throw and the
    /// type would fail to initialize.
    /// </summary>
    private static Dictionary<ushort, string> _cameraNameTagsDictionary = new Dictionary<ushort, string>();

    static MakerNoteDecoder()
    {
        _cameraNameTagsDictionary.Clear();
        _cameraNameTagsDictionary.Add(1, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(10, "Title");
        _cameraNameTagsDictionary.Add(12, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(16, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(17, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(18, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(19, "Title");
        _cameraNameTagsDictionary.Add(20, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(21, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(22, "Title");
        _cameraNameTagsDictionary.Add(23, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(24, "Model");
        _cameraNameTagsDictionary.Add(25, "Title");
        _cameraNameTagsDictionary.Add(32, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(34, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(35, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(36, "Model");
        _cameraNameTagsDictionary.Add(37, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(38, "Title");
        _cameraNameTagsDictionary.Add(39, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(40, "Model");
        _cameraNameTagsDictionary.Add(41, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(42, "Title");
        _cameraNameTagsDictionary.Add(44, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(45, "Model");
        _cameraNameTagsDictionary.Add(46, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(47, "Title");
        _cameraNameTagsDictionary.Add(48, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(49, "Model");
        _cameraNameTagsDictionary.Add(50, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(51, "Title");
        _cameraNameTagsDictionary.Add(52, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(53, "Model");
        _cameraNameTagsDictionary.Add(54, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(55, "Title");
        _cameraNameTagsDictionary.Add(67, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(68, "Model");
        _cameraNameTagsDictionary.Add(69, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(70, "Title");
        _cameraNameTagsDictionary.Add(71, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(72, "Model");
        _cameraNameTagsDictionary.Add(73, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(74, "Title");
        _cameraNameTagsDictionary.Add(76, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(77, "Model");
        _cameraNameTagsDictionary.Add(78, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(79, "Title");
        _cameraNameTagsDictionary.Add(80, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(81, "Model");
        _cameraNameTagsDictionary.Add(82, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(83, "Title");
        _cameraNameTagsDictionary.Add(84, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(85, "Model");
        _cameraNameTagsDictionary.Add(86, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(87, "Title");
        _cameraNameTagsDictionary.Add(99, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(100, "Model");
        _cameraNameTagsDictionary.Add(101, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(102, "Title");
        _cameraNameTagsDictionary.Add(103, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(104, "Model");
        _cameraNameTagsDictionary.Add(105, "Title");
        _cameraNameTagsDictionary.Add(106, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(112, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(113, "Model");
        _cameraNameTagsDictionary.Add(114, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(115, "Title");
        _cameraNameTagsDictionary.Add(131, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(132, "Model");
        _cameraNameTagsDictionary.Add(133, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(134, "Title");
        _cameraNameTagsDictionary.Add(135, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(136, "Model");
        _cameraNameTagsDictionary.Add(137, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(138, "Title");
        _cameraNameTagsDictionary.Add(140, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(141, "Model");
        _cameraNameTagsDictionary.Add(142, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(143, "Title");
        _cameraNameTagsDictionary.Add(148, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(149, "Model");
        _cameraNameTagsDictionary.Add(150, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(151, "Title");
        _cameraNameTagsDictionary.Add(160, "Model");
        _cameraNameTagsDictionary.Add(161, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(162, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(167, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(168, "Model");
        _cameraNameTagsDictionary.Add(169, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(170, "Title");
        _cameraNameTagsDictionary.Add(172, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(173, "Model");
        _cameraNameTagsDictionary.Add(174, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(175, "Title");
        _cameraNameTagsDictionary.Add(176, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(177, "Model");
        _cameraNameTagsDictionary.Add(178, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(179, "Title");
        _cameraNameTagsDictionary.Add(180, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(181, "Model");
        _cameraNameTagsDictionary.Add(182, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(183, "Title");
        _cameraNameTagsDictionary.Add(208, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(211, "Title");
        _cameraNameTagsDictionary.Add(448, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(457, "Model");
        _cameraNameTagsDictionary.Add(471, "Model");
        _cameraNameTagsDictionary.Add(704, "Model");
        _cameraNameTagsDictionary.Add(705, "PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(706, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(707, "Title");
        _cameraNameTagsDictionary.Add(708, "CFA PhotometricInterpretation");
        _cameraNameTagsDictionary.Add(721, "Title");
        // Codes from 320 to 373 take their names from the string table rather than from literals.
        _cameraNameTagsDictionary.Add(333, StringTable.GetString(1522922666));
        _cameraNameTagsDictionary.Add(329, StringTable.GetString(1522922649));
        _cameraNameTagsDictionary.Add(330, StringTable.GetString(1522922633));
        _cameraNameTagsDictionary.Add(332, StringTable.GetString(1522923366));
        _cameraNameTagsDictionary.Add(336, StringTable.GetString(1522923349));
        _cameraNameTagsDictionary.Add(327, StringTable.GetString(1522922666));
        _cameraNameTagsDictionary.Add(324, StringTable.GetString(1522922649));
        _cameraNameTagsDictionary.Add(325, StringTable.GetString(1522922633));
        _cameraNameTagsDictionary.Add(326, StringTable.GetString(1522923366));
        _cameraNameTagsDictionary.Add(335, StringTable.GetString(1522923349));
        _cameraNameTagsDictionary.Add(340, StringTable.GetString(1522922666));
        _cameraNameTagsDictionary.Add(337, StringTable.GetString(1522922649));
        _cameraNameTagsDictionary.Add(338, StringTable.GetString(1522922633));
        _cameraNameTagsDictionary.Add(339, StringTable.GetString(1522923366));
        _cameraNameTagsDictionary.Add(323, StringTable.GetString(1522922666));
        _cameraNameTagsDictionary.Add(320, StringTable.GetString(1522922649));
        _cameraNameTagsDictionary.Add(322, StringTable.GetString(1522922633));
        _cameraNameTagsDictionary.Add(321, StringTable.GetString(1522923366));
        _cameraNameTagsDictionary.Add(334, StringTable.GetString(1522923349));
        _cameraNameTagsDictionary.Add(369, StringTable.GetString(1522922649));
        _cameraNameTagsDictionary.Add(370, StringTable.GetString(1522922666));
        _cameraNameTagsDictionary.Add(371, StringTable.GetString(1522922633));
        _cameraNameTagsDictionary.Add(372, StringTable.GetString(1522923366));
        _cameraNameTagsDictionary.Add(373, StringTable.GetString(1522923359));
    }

    /// <summary>
    /// The code is always stored. The table is consulted only when the code is above zero and the
    /// current name equals string.Empty; a null name does not equal string.Empty, so it also skips
    /// the lookup.
    /// </summary>
    internal static void ApplyMakerName(uint value, ref LoaderContext str, ref RawData identify)
    {
        identify.GetDecodingParams().GetCameraName().SetCameraCode(value);

        if (((value > 0) && (identify.GetDecodingParams().GetCameraName().GetPhatotmetricInterpretation() == string.Empty)))
        {
            // Scans every entry rather than looking up directly. Since keys are unique at most one
            // matches, and a uint code above 65535 can never equal a ushort key.
            foreach (KeyValuePair<ushort, string> pair in _cameraNameTagsDictionary)
            {
                if (pair.Key == value)
                {
                    identify.GetDecodingParams().GetCameraName().SetPhatotmetricInterpretation(pair.Value);

                }
            }
        }
    }

    /// <summary>
    /// Offsets in the directory are taken relative to hp. The method fills fields on identify, str
    /// and options and returns nothing.
    /// </summary>
    internal static void ParseDirectory(int hp, ref LoaderContext str, ref RawData identify, ref DngDecoderOptions options)
    {
        uint tagCode;
        // A first byte of 0 marks that no name code has been read; the fallback scan after the
        // main loop depends on it.
        var tempchar = new byte[3];
        tempchar[0] = 0;
        // A fresh RenderOptions per call keeps values from an earlier directory from leaking into
        // this one.
        identify.GetFrameInfo().SetRenderOptions(new RenderOptions());
        uint count;
        uint type;
        uint value;
        uint temp;
        var file = str.GetSection().GetStreamReader();

        file.Reposition(hp, 0L);
        // The first word read after hp is stored as the image byte order.
        str.GetBlock().SetImageByteOrder((short)ReaderHelper.ReadLong(ref str));
        // The second word shifted right by 8 must equal 0x526177; on a mismatch the method returns
        // with only the byte order and the new RenderOptions set, and no callback chosen.
        if ((ReaderHelper.ReadLong(ref str) >> 8 != 0x526177)) return;
        // The third word is the directory offset relative to hp.
        file.Reposition(ReaderHelper.ReadLong(ref str) + hp, 1L);
        // The entry count is followed by one word that is read and discarded.
        uint entries = (uint)ReaderHelper.ReadLong(ref str);
        ReaderHelper.ReadLong(ref str);
        // Each entry has four words: tag, type, count and value. temp keeps the position just past
        // the entry so the reader can come back after reading data at hp + value.
        while (entries-- > 0)
        {
            tagCode = (uint)ReaderHelper.ReadLong(ref str);
            type = (uint)ReaderHelper.ReadLong(ref str);
            count = (uint)ReaderHelper.ReadLong(ref str);
            value = (uint)ReaderHelper.ReadLong(ref str);
            temp = (uint)file.GetPosition();
            file.Reposition(hp + value, 1L);
            switch (tagCode)
            {

                // Three bytes are read. When the first two are 0x4C and 0x49, the third replaces
                // the second. The code is ((b0 & 63) << 5 | (b1 & 63)) − 65; e.g. bytes 0x43 and
                // 0x41 give (96 | 1) − 65 = 32. Results below 65 wrap around as uint and match no
                // table key.
                case 258:
                    file.ReadBlock(ref tempchar, 1L, 3L);
                    if (tempchar[0] == 0x4C && tempchar[1] == 0x49)
                    {
                        tempchar[1] = tempchar[2];
                    }
                    str.GetOptions().SetColorMatrix2(((tempchar[0] & 63u) << 5 | tempchar[1] & 63u) - 65u);
                    ApplyMakerName(str.GetOptions().GetColorMatrix2(), ref str, ref identify);
                    break;
                // When type is 4 the value word itself holds the float's bits and is
                // reinterpreted; any other type reads a real of that type from hp + value. Either
                // result is halved and passed to Power with base 2.
                case 1025:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetUniqueCameraModel(ReaderHelper.Power(2f, System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0) / 2f));
                    else identify.GetDecodingParams().GetCameraName().SetUniqueCameraModel(ReaderHelper.Power(2f, ReaderHelper.ReadReal((int)type, ref str) / 2f));
                    break;
                // Same float source as tag 1025, but stored as read, with no Power step.
                case 1027:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetApertureMax(System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0));
                    else identify.GetDecodingParams().GetCameraName().SetApertureMax(ReaderHelper.ReadReal((int)type, ref str));
                    break;
                // Takes count ASCII bytes as the name, replacing any earlier name without the NUL
                // trimming used for tag 769. When this tag comes first, a later tag 258 finds a
                // non-empty name and skips the table lookup.
                case 1040:
                    var nameBytes = new byte[(int)count];
                    file.ReadBlock(ref nameBytes, 1L, count);
                    identify.GetDecodingParams().GetCameraName().SetPhatotmetricInterpretation(System.Text.Encoding.ASCII.GetString(nameBytes, 0, nameBytes.Length));
                    break;
                case 1042:
                    var lensBytes = new byte[(int)count];
                    file.ReadBlock(ref lensBytes, 1L, count);
                    identify.GetDecodingParams().GetCameraName().SetLensName(System.Text.Encoding.ASCII.GetString(lensBytes, 0, lensBytes.Length));
                    break;
                case 1044:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetDNGBackwardVersion(ReaderHelper.Power(2f, System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0) / 2f));
                    else identify.GetDecodingParams().GetCameraName().SetDNGBackwardVersion(ReaderHelper.Power(2f, ReaderHelper.ReadReal((int)type, ref str) / 2f));
                    break;
                case 1045:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetApertureMin(ReaderHelper.Power(2f, System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0) / 2f));
                    else identify.GetDecodingParams().GetCameraName().SetApertureMin(ReaderHelper.Power(2f, ReaderHelper.ReadReal((int)type, ref str) / 2f));
                    break;
                case 1046:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetDNGVersion(System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0));
                    else identify.GetDecodingParams().GetCameraName().SetDNGVersion(ReaderHelper.ReadReal((int)type, ref str));
                    // Versions above 1000 are reset to 0.
                    if (identify.GetDecodingParams().GetCameraName().GetDNGVersion() > 1000)
                        identify.GetDecodingParams().GetCameraName().SetDNGVersion(0);

                    break;
                case 1047:
                    if (type == 4)
                        identify.GetDecodingParams().GetCameraName().SetUnnrecordedMax(System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0));
                    else identify.GetDecodingParams().GetCameraName().SetUnnrecordedMax(ReaderHelper.ReadReal((int)type, ref str));
                    break;
                // The low two bits map 0→0, 1→6, 2→5 and 3→3. Because value & 3 is always 0 to 3,
                // the initial −1 is never stored.
                case 256:
                    var val = ((value & 3));
                    int sensorType = -1;
                    switch (val)
                    {
                        case 0:
                            sensorType = 0;
                            break;
                        case 1:
                            sensorType = 6;
                            break;
                        case 2:
                            sensorType = 5;
                            break;
                        case 3:
                            sensorType = 3;
                            break;
                    }
                    identify.GetSensorInfo().SetSensorType(sensorType);
                    break;
                // Reads three consecutive reals of type 11 from hp + value into AsShotNeutral[0],
                // [1] and [2].
                case 263:
                    for (uint j = 0; j < 3; j++)
                        identify.GetFrameInfo().GetAsShotNeutral()[j] = ReaderHelper.ReadReal(11, ref str);
                    break;
                case 264:
                    // The ushort cast keeps only the low 16 bits, e.g. 70000 becomes 4464; the
                    // same holds for tags 265 to 269.
                    identify.GetSensorInfo().SetTileSizeX((ushort)value);
                    break;
                case 265:
                    identify.GetSensorInfo().SetTileSizeY((ushort)value);
                    break;
                case 266:
                    identify.GetSensorInfo().SetTileSizeX1((ushort)value);
                    break;
                case 267:
                    identify.GetSensorInfo().SetTileSizeX2((ushort)value);
                    break;
                case 268:
                    identify.GetSensorInfo().SetTileSizeX3((ushort)value);
                    break;
                case 269:
                    identify.GetSensorInfo().SetTileSizeX4((ushort)value);
                    break;

                case 270:
                    identify.GetFrameInfo().GetRenderOptions().SetHorizontalResolution((int)value);
                    break;
                // Offsets stored by tags 271, 272, 540, 547 and 549 are made absolute by adding
                // hp, while tags 538, 541, 546 and 548 store the raw value.
                case 271:
                    str.GetBlock().SetStripOffsets(value + hp);
                    break;
                case 272:
                    str.GetBlock().SetRowsPerStrip(value + hp);
                    str.GetBlock().SetRowsPerStripByteCounts(count);
                    break;
                case 274:
                    // Stores the stream position just past this entry, minus 4, rather than any
                    // value read from the entry.
                    identify.GetFrameInfo().GetRenderOptions().SetVerticalResolution((int)temp - 4);
                    break;

                case 528:
                    // Reinterprets the value word's bits as a float, whatever the type field says.
                    identify.GetFrameInfo().GetRenderOptions().SetScale(System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0));
                    break;
                case 538:
                    identify.GetFrameInfo().GetRenderOptions().SetLeft((int)value);
                    break;
                case 540:
                    str.GetBlock().SetSubIFDoffset(value + hp);
                    break;
                case 541:
                    identify.GetFrameInfo().GetRenderOptions().SetTop((int)value);
                    break;
                case 546:
                    identify.GetFrameInfo().GetRenderOptions().SetRight((int)value);
                    break;
                case 547:
                    identify.GetFrameInfo().GetRenderOptions().SetBottom((int)value + hp);
                    break;
                case 548:
                    identify.GetFrameInfo().GetRenderOptions().SetFlags((int)value);
                    break;
                case 549:
                    identify.GetFrameInfo().GetRenderOptions().SetMode((int)value + hp);
                    break;

                case 769:
                    // Reads 63 bytes as ASCII and keeps only the text before the first NUL, if
                    // there is one.
                    var tempBytes2 = new byte[63];
                    str.GetSection().GetStreamReader().ReadBlock(ref tempBytes2, 1L, 63L);
                    { identify.ImageDataParameters.SetModel(System.Text.Encoding.ASCII.GetString(tempBytes2, 0, tempBytes2.Length)); }
                    if (identify.ImageDataParameters.Model.IndexOf('\0') > -1)
                    { identify.ImageDataParameters.SetModel(identify.ImageDataParameters.Model.Substring(0, identify.ImageDataParameters.Model.IndexOf('\0'))); }
                    break;
            }
            // Every entry, known or not, ends with a return to the saved position, so unknown tags
            // are skipped cleanly.
            file.Reposition(temp, 1L);
        }

        // The fallback runs only when no name is set and no tag 258 read a nonzero first byte. It
        // scans a second directory based at the offset stored by tag 272.
        if (string.IsNullOrEmpty(identify.GetDecodingParams().GetCameraName().GetPhatotmetricInterpretation()) && tempchar[0] == 0)
        {
            file.Reposition(str.GetBlock().GetRowsPerStrip(), 1L);
            // The byte order is replaced from a short read at that base.
            str.GetBlock().SetImageByteOrder((short)ReaderHelper.ReadShort(ref str));
            file.Reposition(6, 1L);
            // The second directory's offset is relative to the tag 272 base.
            file.Reposition(str.GetBlock().GetRowsPerStrip() + ReaderHelper.ReadLong(ref str), 1L);
            entries = (uint)ReaderHelper.ReadLong(ref str);
            ReaderHelper.ReadLong(ref str);
            while (entries-- > 0)
            {
                tagCode = (uint)ReaderHelper.ReadLong(ref str);
                // Entries here have three words (tag, count, value), with no type word.
                count = (uint)ReaderHelper.ReadLong(ref str);
                value = (uint)ReaderHelper.ReadLong(ref str);
                temp = (uint)str.GetSection().GetStreamReader().GetPosition();
                file.Reposition(str.GetBlock().GetRowsPerStrip() + value, 1L);
                // Tag 1031 decodes a name code exactly as tag 258 does above.
                if (tagCode == 1031)
                {
                    file.ReadBlock(ref tempchar, 1L, 3L);
                    if (tempchar[0] == 0x4C && tempchar[1] == 0x49)
                    {
                        tempchar[1] = tempchar[2];
                    }
                    str.GetOptions().SetColorMatrix2(((tempchar[0] & 63u) << 5 | tempchar[1] & 63u) - 65u);
                    ApplyMakerName(str.GetOptions().GetColorMatrix2(), ref str, ref identify);
                }
                file.Reposition(temp, 1L);
            }
        }

        // A horizontal resolution below 3 selects DecodeBayer1; any other value selects
        // DecodeBayer.
        if (identify.GetFrameInfo().GetRenderOptions().GetHorizontalResolution() < 3)
        {
            options.SetCallback(new RawDecodeCallback(LoadStage.DecodeBayer1));
        }
        else
        {
            options.SetCallback(new RawDecodeCallback(LoadStage.DecodeBayer));
        }
        identify.GetFrameInfo().SetMargins(65535);

        // The make is set to a fixed string whatever the directory contained.
        identify.ImageDataParameters.SetMake("Unkown");
    }
}
