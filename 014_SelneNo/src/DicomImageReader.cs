using System;
using System.Globalization;
using System.IO;
using SelneNo.FileFormats.Dicom;

/// <internal>
/// Represents DICOM metadata parser
/// </internal>
internal sealed partial class DicomImageReader
{
    /// <summary>
    /// Sequence VR ("SQ")
    /// </summary>
    private const ushort SequenceVr = 0x5351;

    /// <summary>
    /// Unknown VR ("--")
    /// </summary>
    private const int UnknownVr = 0x2D2D;

    /// <summary>
    /// Pixel Data tag
    /// </summary>
    private const int PixelData = 0x7FE00010;

    /// <summary>
    /// Special Item tag
    /// </summary>
    private const int Item = unchecked((int)0xFFFEE000);

    /// <summary>
    /// Special delimiter tag
    /// </summary>
    private const int ItemDelimiter = unchecked((int)0xFFFEE00D);

    /// <summary>
    /// Special delimiter tag
    /// </summary>
    private const int SequenceDelimiter = unchecked((int)0xFFFEE0DD);

    /// <summary>
    /// Group length tag of group 8
    /// </summary>
    private const int Group8Length = 0x00080000;

    /// <summary>
    /// The source
    /// </summary>
    private readonly Stream source;

    /// <summary>
    /// The dicom image info
    /// </summary>
    private readonly DicomImageInfo imageInfo;

    /// <summary>
    /// Big Endian
    /// </summary>
    private bool isBigEndian;

    /// <summary>
    /// The reader
    /// </summary>
    private BinaryReaderBase reader;

    /// <summary>
    /// Indicates whether this instance is at end of file.
    /// </summary>
    private bool isEndOfFile;

    /// <summary>
    /// Position is odd
    /// </summary>
    private bool isOddPosition;

    /// <summary>
    /// PixelData
    /// </summary>
    private bool hasPixelData;

    /// <summary>
    /// Dicom tag value e.g. 0x00280010
    /// </summary>
    private int currentTag;

    /// <summary>
    /// The VR value
    /// </summary>
    private ushort valueRepresentation;

    /// <summary>
    /// Length value in bytes
    /// </summary>
    private int valueLength;

    /// <summary>
    /// The group length
    /// </summary>
    private int groupLength;

    /// <summary>
    /// The dataset
    /// </summary>
    private CadBinaryChunk dataset;

    /// <summary>
    /// The pixel data provider
    /// </summary>
    private DicomImageBase pixelDataProvider;

    /// <summary>
    /// The read bytes
    /// </summary>
    private readonly byte[] buffer = new byte[4];

    /// <summary>
    /// Initializes a new instance of the <see cref="DicomImageReader"/> class.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <param name="imageInfo">The image information.</param>
    public DicomImageReader(Stream source, DicomImageInfo imageInfo)
    {
        // The reader is created here in little-endian mode; ReadTag switches to big-endian only
        // once a transfer syntax has set isBigEndian and group 0x0800 is met.
        this.source = source;
        this.imageInfo = imageInfo;
        isBigEndian = false;

        // start with Little Endian
        // NB: the header group is always saved in Little Endian
        SetEndian(true);
    }

    /// <summary>
    /// Gets the pixel data provider.
    /// </summary>
    /// <returns></returns>
    public DicomImageBase GetHeaderInfo()
    {
        return pixelDataProvider;
    }

    /// <summary>
    /// Sets the dicom pixel data.
    /// </summary>
    /// <param name="dicomPixelData">The dicom pixel data.</param>
    private void SetPixelDataProvider(DicomImageBase dicomPixelData)
    {
        pixelDataProvider = dicomPixelData;
    }

    /// <summary>
    /// Gets a value indicating whether we had got PixelData.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is pixel data; otherwise, <c>false</c>.
    /// </value>
    private bool IsPixelData()
    {
        return hasPixelData;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is pixel data.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is pixel data; otherwise, <c>false</c>.
    /// </value>
    private void SetPixelData(bool value)
    {
        CadBinaryChunk dataset = this.dataset;

        // cache new dataset.
        if (value && valueRepresentation != SequenceVr)
        {
            dataset = new CadBinaryChunk(currentTag);
        }
        else if (dataset != null)
        {
            if (dataset?.GetSize() == PixelData)
            {
                AddDataset(dataset);
            }

            dataset = null;
        }

        this.dataset = dataset;
        hasPixelData = value;
    }

    /// <summary>
    /// Gets the dataset.
    /// </summary>
    /// <returns></returns>
    private CadBinaryChunk GetDataset()
    {
        return imageInfo.PixelDataSet;
    }

    /// <summary>
    /// Adds the dataset.
    /// </summary>
    /// <param name="dataset">The dataset.</param>
    private void AddDataset(CadBinaryChunk dataset)
    {
        imageInfo.PixelDataSet = dataset;
    }

    /// <summary>
    /// Reads this instance.
    /// </summary>
    /// <returns>True if the header parsing reached the pixel data.</returns>
    public bool ReadFile()
    {
        // Header parsing must finish first, because the pixel-data provider is chosen from the
        // format values it fills into imageInfo.
        bool result = ParseDataSet();
        SetPixelDataProvider(DicomImageBase.CreateForFormat(imageInfo));

        // read pixel data from source
        GetHeaderInfo().Load(source);

        return result;
    }

    /// <summary>
    /// Reads this instance.
    /// </summary>
    /// <returns>True is pixel data was read. Otherwise false</returns>
    public bool ParseDataSet()
    {
        // The defaults are reset before parsing, so a file without these tags still gets one
        // sample per pixel and an empty photometric interpretation.
        currentTag = -1;
        imageInfo.SamplesPerPixel = 1;
        imageInfo.PhotoInterpretation = string.Empty;

        var stream = source;

        // Read DICOM Header
        stream.Seek(128, SeekOrigin.Begin);
        // When the four bytes at offset 128 do not match the marker, the file has no preamble and
        // tags are read from offset 0.
        if (reader.ReadAsciiString(4) != StringTable.GetString(1522909236))
        {
            stream.Seek(0, SeekOrigin.Begin);
        }

        bool result = false;
        while (!result)
        {
            ReadTag();
            // The loop stops on end of stream or on a read failure; in that case the result stays
            // false.
            if (isEndOfFile || stream.Position >= stream.Length)
            {
                break;
            }

            // NB: Some Headers are odd others are not?
            isOddPosition = (stream.Position & 1) != 0;

            int flag = currentTag;
            // Inside an undefined-length sequence every element except Pixel Data is stored
            // generically, so sequence items are not read as image attributes.
            if (IsPixelData() && flag != PixelData)
            {
                ReadValue(flag, null);
                continue;
            }

            switch (flag)
            {
                case 0x00020010: // TRANSFER SYNTAX UID
                    if (LoadTransferSyntax())
                    {
                        continue;
                    }

                    // LoadTransferSyntax currently always returns true, so this line is reached
                    // only if that method can also signal a stop.
                    isEndOfFile = true;
                    break;
                case 0x00080060: // MODALITY
                    LoadModality();
                    break;
                case 0x00280008: // NUMBER OF FRAMES
                    LoadNumberOfFrames();
                    break;
                case 0x00280002: // SAMPLES PER PIXEL
                    LoadSamplesPerPixel();
                    break;
                case 0x00280004: // PHOTO INTERPRETATION
                    LoadPhotoInterpretation();
                    break;
                case 0x00280006: // PLANAR CONFIGURATION
                    LoadPlanarConfiguration();
                    break;
                case 0x00280010: // ROWS/HEIGHT
                    LoadHeight();
                    break;
                case 0x00280011: // COLUMNS/WIDTH
                    LoadWidth();
                    break;
                case 0x00280030: // PIXEL SPACING
                    LoadPixelSpacing();
                    break;
                case 0x00180050: // SLICE THICKNESS
                case 0x00180088: // SPACING BETWEEN SLICES
                    LoadSliceSpacing();
                    break;
                case 0x00280100: // BITS ALLOCATED
                    LoadBitsAllocated();
                    break;
                case 0x00280101: // BITS STORED
                    LoadBitsStored();
                    break;
                case 0x00280103: // PIXEL REPRESENTATION
                    LoadPixelRepresentation();
                    break;
                case 0x00281050: // window center
                    LoadWindowCentre();
                    break;
                case 0x00281051: // window width
                    LoadWindowWidth();
                    break;
                case 0x00281052: // rescale intercept
                    LoadRescaleIntercept();
                    break;
                case 0x00281053: // rescale slope
                    LoadRescaleSlope();
                    break;
                case 0x00281201: // red palette
                    LoadRedPalette();
                    break;
                case 0x00281202: // green palette
                    LoadGreenPalette();
                    break;
                case 0x00281203: // blue palette
                    LoadBluePalette();
                    break;
                case PixelData: // pixel data
                    result = LoadPixelData();
                    break;

                default:
                    ReadValue(flag, null);
                    break;
            }
        }

        // Closing the open sequence state here still stores a pending Pixel Data chunk when
        // parsing ends.
        SetPixelData(false);
        return result;
    }

    public bool CanReadFile()
    {
        // Only one tag is read here: a group-8 length element with a 4-byte value counts as a file
        // without a preamble.
        ReadTag();

        int len = valueLength;
        if (currentTag == Group8Length && len == 4)
        {
            return true;
        }

        source.Seek(128, SeekOrigin.Begin);
        if (reader.ReadAsciiString(4) == StringTable.GetString(1522909236))
        {
            return true;
        }

        // When neither check matches, a full parse decides, so this call can be expensive and
        // consumes the stream.
        return ReadFile();
    }

    /// <summary>
    /// Sets the endian.
    /// </summary>
    /// <param name="littleEndian">if set to <c>true</c> [little endian].</param>
    private void SetEndian(bool littleEndian)
    {
        if (littleEndian)
        {
            reader = new LittleEndianReader(source);
            return;
        }

        reader = new BigEndianStreamReader(source);
    }

    /// <summary>
    /// Reads the tag.
    /// </summary>
    /// <returns></returns>
    private bool ReadTag()
    {
        // Tag Group ID
        int group = reader.ReadUInt16();

        // switch to Big Endian when the dataset group follows a Big Endian transfer syntax
        if (group == 0x0800 && isBigEndian)
        {
            SetEndian(false);
            group = 0x0008;
        }

        // Tag Element ID
        int element = reader.ReadUInt16();
        // The tag packs the group into the high 16 bits and the element into the low 16, e.g.
        // 0x0028 and 0x0010 give 0x00280010.
        currentTag = (group << 16) | element;

        // VR
        groupLength = valueLength = ReadVrAndLength();
        if (valueLength != -1)
        {
            // A length of 13 read at an even position is treated as 10 for this parser's layout.
            if (valueLength == 13 && !isOddPosition)
            {
                valueLength = 10;
            }
        }
        else
        {
            // A length of -1 marks an undefined-length value: the length is zeroed and sequence
            // mode is entered.
            valueLength = 0;
            SetPixelData(true);
        }

        return currentTag != -1;
    }

    /// <summary>
    /// Reads the value.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="replacement">The replacement.</param>
    private string ReadValue(int tag, string replacement)
    {
        int len = valueLength;

        // check for overflow
        var stream = source;
        long position = stream.Position;
        long length = stream.Length;

        // A negative length or a value that would pass the end of the stream ends parsing instead
        // of throwing.
        if (isEndOfFile || len < 0 || position + len > length)
        {
            isEndOfFile = true;
            return string.Empty;
        }

        // delimiters end the current dataset.
        if (tag == ItemDelimiter || tag == SequenceDelimiter)
        {
            SetPixelData(false);
            return string.Empty;
        }

        int vr = valueRepresentation;
        IndexedEntry dict = Registry2.FindByCode(tag);
        // For implicit-VR data ("--"), the VR comes from the dictionary when the dictionary knows
        // the tag.
        if (dict != null && dict.Kind != null && vr == UnknownVr)
        {
            vr = valueRepresentation = (ushort)dict.Kind.CodeKey;
        }

        // if replacement is defined.
        if (replacement != null)
        {
            var element = new ParameterBinding(dict, replacement, true);
            AddDataElement(element);
            return replacement;
        }

        var reader = this.reader;
        EmbeddedTextStore value;
        switch (vr)
        {
            case 0x4644: // "FD"-Floating Point Double
                value = new DoubleArrayReader(reader, len, 8);
                break;
            case 0x464C: // "FL"-Floating Point Single
                value = new DoubleArrayReader(reader, len, 4);
                break;

            case UnknownVr: // "--"-Unknown
            case 0x4145: // "AE"-Application Entity
            case 0x4153: // "AS"-Age String
            case 0x4154: // "AT"-Attribute Tag
            case 0x4353: // "CS"-Code String
            case 0x4441: // "DA"-Date
            case 0x4453: // "DS"-Decimal String
            case 0x4454: // "DT"-Date Time
            case 0x4953: // "IS"-Integer String
            case 0x4C4F: // "LO"-Long String
            case 0x4C54: // "LT"-Long Text
            case 0x504E: // "PN"-Person Name
            case 0x5348: // "SH"-Short String
            case 0x5354: // "ST"-Short Text
            case 0x544D: // "TM"-Time
            case 0x5549: // "UI"-Unique Identifier
                value = CreateValueElement();
                break;
            case 0x5553: // "US"-Unsigned Short
                value = len == 2
                    ? (EmbeddedTextStore)new UInt16Reader(reader, len)
                    : new UInt16ArrayBlock(reader, len);
                break;

            case SequenceVr: // "SQ"-Sequence
                {
                    if (dict == null)
                    {
                        ushort group = (ushort)(currentTag >> 16);
                        ushort element = (ushort)currentTag;
                        dict = new IndexedEntry(group, element, CategoryCode.Sequence, string.Empty);
                    }

                    value = CreateValueElement();
                    break;
                }

            default:
                value = CreateValueElement();
                break;
        }

        bool parsed = value?.HasValidRange() ?? false;

        // add to DICOM structure, skipping items
        if (tag != Item && dict != null & parsed)
        {
            // use the read VR when the dictionary entry has none
            if (dict.Kind == null)
            {
                // The two VR bytes are turned back into their two ASCII characters, high byte first.
                char[] code = { (char)(valueRepresentation >> 8), (char)(valueRepresentation & 0xFF) };
                TagDescriptor descriptor = new TagDescriptor(new string(code), typeof(byte[]), false);
                dict = new IndexedEntry(dict.Major, dict.Minor, descriptor, dict.Label);
            }

            var element = new ParameterBinding(dict, value, replacement, true);
            AddDataElement(element);
        }

        if (IsPixelData())
        {
            if (groupLength != -1)
            {
                dataset?.AddChunk(value);
            }
        }

        // set to real position
        // NB: fixes odd data offsets.
        reader.Position = Math.Min(length, value.GetOffset() + value.GetLength());

        // A value with an invalid range stops the main loop on the next pass.
        isEndOfFile = !parsed;
        return string.Empty;
    }

    /// <summary>
    /// Adds the data element.
    /// </summary>
    /// <param name="element">The element.</param>
    private void AddDataElement(ParameterBinding element)
    {
        if (DicomImageInfo.HeaderTags.Contains(element.Descriptor))
        {
            // HeaderInfo entry
            imageInfo.HeaderElements.Add(element);
        }
        else
        {
            // Other entry
            imageInfo.DataElements.Add(element);
        }
    }

    private EmbeddedTextStore CreateValueElement()
    {
        return new EmbeddedTextStore(reader, valueLength);
    }

    /// <summary>
    /// Saves the specified tag.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="value">The value.</param>
    private void SaveValue(int tag, string value)
    {
        ReadValue(tag, value);
    }

    /// <summary>
    /// Saves the specified tag.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="value">The value.</param>
    private void SaveValue(int tag, int value)
    {
        SaveValue(tag, Convert.ToString(value));
    }

    /// <summary>
    /// Loads the Transfer Syntax UID.
    /// </summary>
    ///<returns>Should continue loading</returns>
    private bool LoadTransferSyntax()
    {
        string transferSyntaxUid = reader.ReadAsciiString(valueLength);
        SaveValue(currentTag, transferSyntaxUid);

        // detect Little/Big
        if (transferSyntaxUid.Contains(StringTable.GetString(1523010711)))
        {
            isBigEndian = true;
        }

        imageInfo.TransferSyntax = EntryTable.FindByName(transferSyntaxUid);
        return true;
    }

    /// <summary>
    /// Loads the modality.
    /// </summary>
    private void LoadModality()
    {
        string value = reader.ReadAsciiString(valueLength);
        SaveValue(currentTag, value);
    }

    /// <summary>
    /// Loads the number of frames.
    /// </summary>
    private void LoadNumberOfFrames()
    {
        string s = reader.ReadAsciiString(valueLength);
        SaveValue(currentTag, s);
        double frameCount = ParseDouble(s);
        // Only counts above 1 are stored, so a missing, zero or unparsable value leaves the
        // previous count.
        if (frameCount > 1)
        {
            imageInfo.NumberOfFrames = (int)frameCount;
        }
    }

    /// <summary>
    /// Loads the samples-per-pixel.
    /// </summary>
    private void LoadSamplesPerPixel()
    {
        imageInfo.SamplesPerPixel = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.SamplesPerPixel);
    }

    /// <summary>
    /// Loads the photo interpretation.
    /// </summary>
    private void LoadPhotoInterpretation()
    {
        // The sample count is derived from the interpretation, which overrides any earlier Samples
        // Per Pixel tag.
        string pi = reader.ReadAsciiString(valueLength).Trim();
        imageInfo.PhotoInterpretation = pi;
        imageInfo.SamplesPerPixel = CodeResolver.ResolveCode(pi);
        SaveValue(currentTag, imageInfo.PhotoInterpretation);
    }

    private void LoadPlanarConfiguration()
    {
        imageInfo.PlanarConfiguration = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.PlanarConfiguration);
    }

    /// <summary>
    /// Loads the height.
    /// </summary>
    private void LoadHeight()
    {
        imageInfo.Height = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.Height);
    }

    /// <summary>
    /// Loads the width.
    /// </summary>
    private void LoadWidth()
    {
        imageInfo.Width = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.Width);
    }

    /// <summary>
    /// Loads the pixel spacing.
    /// </summary>
    private void LoadPixelSpacing()
    {
        string value = reader.ReadAsciiString(valueLength);
        SaveValue(currentTag, value);
    }

    /// <summary>
    /// Loads the slice thickness or spacing.
    /// </summary>
    private void LoadSliceSpacing()
    {
        string value = reader.ReadAsciiString(valueLength);
        SaveValue(currentTag, value);
    }

    /// <summary>
    /// Loads the bits allocated.
    /// </summary>
    private void LoadBitsAllocated()
    {
        imageInfo.BitsAllocated = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.BitsAllocated);
    }

    /// <summary>
    /// Loads the bits stored.
    /// </summary>
    private void LoadBitsStored()
    {
        imageInfo.BitsStored = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.BitsStored);
    }

    /// <summary>
    /// Loads the pixel representation.
    /// </summary>
    private void LoadPixelRepresentation()
    {
        imageInfo.PixelRepresentation = reader.ReadUInt16();
        SaveValue(currentTag, imageInfo.PixelRepresentation);
    }

    private void LoadWindowCentre()
    {
        string strWindowCentre = reader.ReadAsciiString(valueLength);

        // NB: only the first of multiple values is used
        int nullTerminated = strWindowCentre.IndexOf('\\');
        if (nullTerminated != -1)
        {
            strWindowCentre = strWindowCentre.Substring(0, nullTerminated);
        }

        imageInfo.WindowCentre = ParseDouble(strWindowCentre);
        SaveValue(currentTag, strWindowCentre);
    }

    private void LoadWindowWidth()
    {
        string strWindowWidth = reader.ReadAsciiString(valueLength) ?? string.Empty;
        int nt = strWindowWidth.IndexOf('\\');
        if (nt != -1 && strWindowWidth.Length >= nt + 1)
        {
            strWindowWidth = strWindowWidth.Substring(0, nt);
        }

        imageInfo.WindowWidth = ParseDouble(strWindowWidth);
        SaveValue(currentTag, strWindowWidth);
    }

    /// <summary>
    /// Gets the rescale intercept
    /// </summary>
    private void LoadRescaleIntercept()
    {
        string rescaleIntercept = reader.ReadAsciiString(valueLength);
        imageInfo.RescaleIntercept = ParseDouble(rescaleIntercept);
        SaveValue(currentTag, rescaleIntercept);
    }

    /// <summary>
    /// Gets the Rescale Slope
    /// </summary>
    private void LoadRescaleSlope()
    {
        string rescaleSlope = reader.ReadAsciiString(valueLength);
        imageInfo.RescaleSlope = ParseDouble(rescaleSlope);
        SaveValue(currentTag, rescaleSlope);
    }

    /// <summary>
    /// Gets the red palette color description.
    /// </summary>
    private void LoadRedPalette()
    {
        imageInfo.Reds = reader.ReadHalfSizedBytes(valueLength);
        // The stored value is the number of 16-bit entries, e.g. 512 bytes give 256.
        SaveValue(currentTag, valueLength / 2); // divide by sizeof(int16)
    }

    /// <summary>
    /// Gets the green palette color description.
    /// </summary>
    private void LoadGreenPalette()
    {
        imageInfo.Greens = reader.ReadHalfSizedBytes(valueLength);
        SaveValue(currentTag, valueLength / 2); // divide by sizeof(int16)
    }

    /// <summary>
    /// Gets the blue palette color description.
    /// </summary>
    private void LoadBluePalette()
    {
        imageInfo.Blues = reader.ReadHalfSizedBytes(valueLength);
        SaveValue(currentTag, valueLength / 2); // divide by sizeof(int16)
    }

    /// <summary>
    /// Loads the pixel data element.
    /// </summary>
    ///<returns>True if parsing should stop at the pixel data</returns>
    private bool LoadPixelData()
    {
        var stream = source;
        // The position right after the Pixel Data tag header is where the pixel bytes start; the
        // int cast limits this to 2 GB.
        int mpos = (int)stream.Position;

        var info = imageInfo;
        info.Offset = mpos;

        info.HeaderElements.Add(new ParameterBinding(Registry2.Entry32736x16, mpos, true));

        byte[] data = info.DicomHeaderInfoByBytes;
        // The header bytes are copied only when a buffer already exists; that buffer serves as an
        // opt-in flag.
        if (data != null)
        {
            info.DicomHeaderInfoByBytes = new byte[mpos];
            stream.Position = 0;
            stream.Read(info.DicomHeaderInfoByBytes, 0, mpos);
        }

        bool fullLoad = IsPixelData();
        if (fullLoad)
        {
            // pixel data is encapsulated
            ReadValue(currentTag, null);
        }
        else
        {
            // add to the pixel data dataset.
            CadBinaryChunk header = new CadBinaryChunk(currentTag);
            header.GetChunks().Add(CreateValueElement());
            AddDataset(header);
        }

        // Native pixel data ends the parse at once; encapsulated data is read as a sequence and
        // parsing goes on.
        return !fullLoad;
    }

    /// <summary>
    /// Parses the specified string as a double.
    /// </summary>
    /// <param name="s">The s.</param>
    /// <returns></returns>
    private static double ParseDouble(string s)
    {
        double val = 0;
        if (!string.IsNullOrEmpty(s))
        {
            s = s.Trim();
            // A fixed culture keeps the decimal separator independent of the machine locale;
            // unparsable text gives 0.
            if (!double.TryParse(s, NumberStyles.Any, new CultureInfo(StringTable.GetString(1522949079)), out val))
            {
                val = 0;
            }
        }

        return val;
    }
}
