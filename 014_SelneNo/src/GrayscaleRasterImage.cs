/*
 * Exposes image settings stored in a ColorTintStyle resource, converts ARGB pixels to gray in
 * place, and parses DICOM headers. DicomStreamReader reads one tag header at a time into shared
 * fields (tag and lengths), dispatches known tags to helpers that fill DicomImageInfo, and records
 * other values as data elements through ReadValue. Undefined-length values gather their items into
 * a FragmentGroup, and a pixel-data group is handed to the image info when it closes.
 * ReadDicomFile runs the header pass first because the value reader it then creates and loads is
 * chosen from the parsed header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class GrayscaleRasterImage : ImageSourceBase
{
    /// <summary>
    /// Set by FindResource from the constructor; every accessor below reads or writes through it,
    /// and it is the only member of this class opted into JSON serialization.
    /// </summary>
    [JsonProperty]
    private ColorTintStyle blwhResource;

    /// <summary>
    /// Runs SetResources before FindResource; if no ColorTintStyle is among the resources,
    /// construction ends with Dispose and an exception, so a constructed instance has a resource
    /// for the accessors to use.
    /// </summary>
    internal GrayscaleRasterImage(PsdHeader header, ResourceBase[] resources)
        :base(header, null, resources)
    {
        SetResources(resources);
        FindResource(resources);
    }
    /// <summary>
    /// Each Get/Set pair below forwards to one ColorTintStyle member under the name it has there,
    /// with no checks of its own.
    /// </summary>
    public int GetWidth()
    {
        return blwhResource.GetMargin();
    }
    public void SetWidth(int value)
    {
        blwhResource.SetMargin(value);
    }
    public int GetHeight()
    {
        return blwhResource.GetLeading();
    }
    public void SetHeight(int value)
    {
        blwhResource.SetLeading(value);
    }
    public int GetBitsPerSample()
    {
        return blwhResource.GetTracking();
    }
    public void SetBitsPerSample(int value)
    {
        blwhResource.SetTracking(value);
    }
    public int GetPlanarConfiguration()
    {
        return blwhResource.GetKerning();
    }
    public void SetPlanarConfiguration(int value)
    {
        blwhResource.SetKerning(value);
    }
    public int GetFrameCount()
    {
        return blwhResource.GetBaseline();
    }
    public void SetFrameCount(int value)
    {
        blwhResource.SetBaseline(value);
    }
    public int GetStride()
    {
        return blwhResource.GetHinting();
    }
    public void SetStride(int value)
    {
        blwhResource.SetHinting(value);
    }
    public bool GetHasAlpha()
    {
        return blwhResource.IsEnabled();
    }
    public void SetHasAlpha(bool value)
    {
        blwhResource.SetEnabled(value);
    }
    public int GetTileCount()
    {
        return blwhResource.GetArgb();
    }
    public void SetTileCount(int value)
    {
        blwhResource.SetArgb(value);
    }
    public int GetResolutionUnit()
    {
        return blwhResource.GetIndex();
    }
    public void SetResolutionUnit(int value)
    {
        blwhResource.SetIndex(value);
    }
    public string GetTitle()
    {
        return blwhResource.GetLabel();
    }
    public void SetTitle(string value)
    {
        blwhResource.SetLabel(value);
    }
    public double GetScale()
    {
        return blwhResource.TintRed();
    }
    public void SetScale(double value)
    {
        blwhResource.SetTintRed(value);
    }
    public double GetOffsetX()
    {
        return blwhResource.TintGreen();
    }
    public void SetOffsetX(double value)
    {
        blwhResource.SetTintGreen(value);
    }
    public double GetOffsetY()
    {
        return blwhResource.TintBlue();
    }
    public void SetOffsetY(double value)
    {
        blwhResource.SetTintBlue(value);
    }

    /// <summary>
    /// Replaces every pixel in place with its luma from the Rec. 709 weights 0.2126, 0.7152 and
    /// 0.0722, copies it into all three colour channels and keeps alpha; the weights sum to 1, so
    /// the value stays within 0..255 before the byte cast truncates it.
    /// </summary>
    internal static void ConvertToGrayscale(int[] pixels)
    {
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                byte r;
                byte g;
                byte b;
                byte a;

                ColorConverter.IntToArgb(pixels[i], out r, out g, out b, out a);

                // Example: pure red (255, 0, 0) gives 0.2126 * 255 = 54.213, truncated to 54, so
                // the pixel becomes (54, 54, 54) with its original alpha.
                r = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                g = r;
                b = r;
                pixels[i] = ColorConverter.PackArgb(r, g, b, a);

            }
        }
    }
    /// <summary>
    /// Stores the corner points as right, left, top and bottom edges, passes the pixels to
    /// SaveArgb32Pixels with a rectangle at the origin sized like bounds, and only after that call
    /// converts the same array to gray; the array is returned with bounds unchanged.
    /// </summary>
    internal override Pair<int[], Rectangle> ProcessPixels(Rectangle bounds, int[] pixels, Point leftTop, Point rightBottom)
    {
        SetRight(rightBottom.X);
        SetLeft(leftTop.X);
        SetTop(leftTop.Y);
        SetBottom(rightBottom.Y);
        SaveArgb32Pixels(new Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
        ConvertToGrayscale(pixels);
        return new Pair<int[], Rectangle>(pixels, bounds);
    }

    /// <summary>
    /// Scans all resources and keeps the last ColorTintStyle found, since later matches overwrite
    /// earlier ones; when none matches, the instance disposes itself before throwing.
    /// </summary>
    private void FindResource(ResourceBase[] resources)
    {
        foreach (var resource in resources)
        {
            if (resource is ColorTintStyle)
            {
                blwhResource = (ColorTintStyle)resource;
            }
        }
        if (blwhResource == null)
        {
            this.Dispose();
            throw new ResourceException2(StringDecoder.DecodeString(312972071));
        }

    }
}

internal sealed partial class DicomStreamReader
{
    /// <summary>
    /// The source shared by the tag readers, the value reader loaded in ReadDicomFile and the
    /// pixel-data offset logic; its position is the parse position.
    /// </summary>
    private readonly Stream stream;

    private readonly DicomImageInfo imageInfo;

    /// <summary>
    /// Set by ReadTransferSyntax; ReadTag acts on it when a group reads as 2048 by swapping in the
    /// implicit-VR reader.
    /// </summary>
    private bool switchToImplicitVr;
    private BinaryReaderBase reader;
    private bool isEndOfData;
    /// <summary>
    /// Parity of the stream position after the last tag header, consulted by the next ReadTag for
    /// its length adjustment.
    /// </summary>
    private bool isOddPosition;
    private bool undefinedLength;
    private int currentTag;
    private ushort valueRepresentation;
    /// <summary>
    /// Length used when reading the current value: 0 for an undefined length and 10 where a 13 was
    /// read at an even position; rawValueLength keeps the length as read, including -1.
    /// </summary>
    private int valueLength;
    private int rawValueLength;
    /// <summary>
    /// Open group collecting the items of an undefined-length value; null while none is open.
    /// </summary>
    private FragmentGroup currentFragments;
    private ImageBase valueReader;

    /// <summary>
    /// Starts with the explicit-VR ByteReader; ReadTag may replace it later.
    /// </summary>
    public DicomStreamReader(Stream stream, DicomImageInfo imageInfo)
    {
        this.stream = stream;

        this.imageInfo = imageInfo;
        switchToImplicitVr = false;

        CreateReader(true);
    }
    public ImageBase GetValueReader()
    {
        return valueReader;
    }
    private void SetValueReader(ImageBase value)
    {
        valueReader = value;
    }
    private bool IsUndefinedLength()
    {
        return undefinedLength;
    }
    /// <summary>
    /// Opening an undefined length for a value representation other than 21329 starts a new
    /// FragmentGroup for the current tag. Otherwise any open group closes: if it belongs to pixel
    /// data (0x7FE00010) it becomes the image info's pixel-data fragments, else it is dropped.
    /// </summary>
    private void SetUndefinedLength(bool value)
    {
        var fragments = currentFragments;
        if (value && valueRepresentation != 21329) //new fragment
        {
            fragments = new FragmentGroup(currentTag);
        }
        else if (fragments != null)
        {
            if (fragments.GroupElement == 0x7FE00010)
            {
                SetPixelDataFragments(fragments);
            }
            fragments = null;
        }
        currentFragments = fragments;
        undefinedLength = value;
    }
    private void SetPixelDataFragments(FragmentGroup fragments)
    {
        imageInfo.PixelDataFragments = fragments;
    }
    /// <summary>
    /// The returned flag comes from the header pass only and tells whether a defined-length
    /// pixel-data element was found.
    /// </summary>
    public bool ReadDicomFile()
    {
        var result = this.ReadDicomHeader();
        SetValueReader(ImageBase.CreateForTransferSyntax(imageInfo));
        GetValueReader().Load(stream);

        return result;
    }

    /// <summary>
    /// Resets currentTag, SamplesPerPixel (to 1) and PhotoInterpretation, then reads tags until a
    /// defined-length pixel-data element is found, a value ends parsing or the stream is exhausted.
    /// </summary>
    public bool ReadDicomHeader()
    {
        currentTag = -1;
        imageInfo.SamplesPerPixel = 1;
        imageInfo.PhotoInterpretation = string.Empty;

        Stream source = stream;

        // Compares four characters at offset 128 with a fixed marker; when they differ the stream
        // is parsed from offset 0, and when they match parsing continues right after them.
        source.Seek(128, System.IO.SeekOrigin.Begin);

        if (reader.ReadString(4) != StringDecoder.DecodeString(312515462))
        {
            source.Seek(0, System.IO.SeekOrigin.Begin);
        }

        var isPixelDataFound = false;

        while (!isPixelDataFound)
        {
            this.ReadTag();

            if (this.isEndOfData || source.Position >= source.Length)
            {
                break;
            }

            // Recorded after each tag header so the next ReadTag can apply its even-position
            // length rule.
            this.isOddPosition = (source.Position & 1) != 0;

            var tag = currentTag;
            // While inside an undefined-length value, every tag except pixel data is read
            // generically, which adds its bytes as a fragment of the open group.
            if (this.IsUndefinedLength())
            {
                if (tag != 0x7FE00010)
                {
                    this.ReadValue(tag, null);
                    continue;
                }
            }

            switch (tag)
            {
                case 0x00020010:
                    if (!this.ReadTransferSyntax())
                    {
                        this.isEndOfData = true;
                    }
                    break;
                case 0x00080060:
                    this.ReadModality();
                    break;
                case 0x00280008:
                    this.ReadNumberOfFrames();
                    break;
                case 0x00280002:
                    this.ReadSamplesPerPixel();
                    break;
                case 0x00280004:
                    this.ReadPhotometricInterpretation();
                    break;
                case 0x00280006:
                    this.ReadPlanarConfiguration();
                    break;
                case 0x00280010:
                    this.ReadRows();
                    break;
                case 0x00280011:
                    this.ReadColumns();
                    break;
                case 0x00280030:
                    this.ReadPixelSpacing();
                    break;
                case 0x00180050:
                case 0x00180088:
                    this.ReadSliceThickness();
                    break;
                case 0x00280100:
                    this.ReadBitsAllocated();
                    break;
                case 0x00280101:
                    this.ReadBitsStored();
                    break;
                case 0x00280103:
                    this.ReadPixelRepresentation();
                    break;
                case 0x00281050:
                    this.ReadWindowCentre();
                    break;
                case 0x00281051:
                    this.ReadWindowWidth();
                    break;
                case 0x00281052:
                    this.ReadRescaleIntercept();
                    break;
                case 0x00281053:
                    this.ReadRescaleSlope();
                    break;
                case 0x00281201:
                    this.ReadRedPalette();
                    break;
                case 0x00281202:
                    this.ReadGreenPalette();
                    break;
                case 0x00281203:
                    this.ReadBluePalette();
                    break;
                // ReadPixelData returns true only for a defined length; an undefined length keeps
                // the loop running so its items are read as fragments.
                case 0x7FE00010:
                    isPixelDataFound = this.ReadPixelData();
                    break;
                default:
                    this.ReadValue(tag, null);
                    break;
            }
        }

        // Closes any group still open, so pixel-data fragments reach imageInfo even when the
        // stream ends before a closing tag.
        this.SetUndefinedLength(false);

        return isPixelDataFound;
    }

    /// <summary>
    /// Tries three checks in order: a first tag of 0x00080000 with length 4 at the current
    /// position, the four-character marker at offset 128, and finally a full ReadDicomFile, whose
    /// pixel-data result decides.
    /// </summary>
    public bool IsDicomStream()
    {
        ReadTag();
        if (currentTag == 0x00080000 && valueLength == 4)
        {
            return true;
        }

        stream.Seek(128, System.IO.SeekOrigin.Begin);
        if (reader.ReadString(4) == StringDecoder.DecodeString(312515462))
        {
            return true;
        }

        return ReadDicomFile();
    }

    private void CreateReader(bool isExplicitVr)
    {
        if (isExplicitVr)
        {
            reader = new ByteReader(stream);
            return;
        }

        reader = new ImplicitVrDicomSource(stream);
    }

    private bool ReadTag()
    {
        // A group of 2048 after a transfer syntax has requested the switch recreates the reader as
        // implicit-VR and treats the group as 8; the element and length are then read by the new
        // reader.
        int group = reader.ReadUInt16();
        if (group == 2048)
        {
            if (switchToImplicitVr)
            {
                CreateReader(false);
                group = 8;
            }
        }

        int element = reader.ReadUInt16();
        // Group and element pack into one int, e.g. group 0x0028 and element 0x0010 give
        // 0x00280010; a group of 0x8000 or above makes the tag negative.
        currentTag = group << 16 | element;

        int length;
        valueLength = length = this.ReadValueLength();
        rawValueLength = length;
        length = valueLength;
        // A read length of -1 marks an undefined length: valueLength becomes 0 and a fragment
        // group may open. Otherwise a length of 13 at an even position is used as 10.
        if (length != -1)
        {
            if (length == 13 && !isOddPosition)
            {
                valueLength = 10;
            }
        }
        else
        {
            valueLength = 0;
            this.SetUndefinedLength(true);
        }
        return (currentTag != -1);
    }

    /// <summary>
    /// With a non-null value, records it as a string element and consumes no bytes, which is why
    /// the Read helpers read their bytes before calling AddStringTag. With null, wraps the next
    /// valueLength bytes in a segment typed by the value representation, records it and moves the
    /// reader past it.
    /// </summary>
    private string ReadValue(int tag, string value)
    {
        int length = valueLength;
        Stream source = stream;
        long position = source.Position;
        long streamLength = source.Length;

        // A negative length, or one running past the stream end, stops parsing by setting
        // isEndOfData.
        if (isEndOfData || (length < 0 || position + length > streamLength))
        {
            isEndOfData = true;
            return string.Empty;
        }

        // These two tags consume nothing; they only close the undefined-length state and any open
        // fragment group.
        if (tag == -73715 || tag == -73507)
        {
            SetUndefinedLength(false);
            return string.Empty;
        }

        int representation = valueRepresentation;
        DicomTag dicomTag = DicomTags.GetTag(tag);
        if (dicomTag != null)
        {
            // A representation read as 11565 is replaced by the dictionary's one when the tag is
            // known, both for this call and in the shared field.
            if (dicomTag.ValueRepresentation != null && representation == 11565)
            {
                ushort id = (ushort)dicomTag.ValueRepresentation.Id;
                valueRepresentation = id;
                representation = id;
            }
        }

        if (value != null)
        {
            var element = new DataElement(dicomTag, (object)value, true);
            AddTag(element);

            return value;
        }

        BinaryReaderBase valueSource = reader;
        StreamSegment2 segment;
        switch (representation)
        {
            // 17988 and 17996 are read as floats of 8 and 4 bytes; 21843 becomes a single word at
            // length 2 and a short array otherwise; the rest become plain segments.
            case 17988:
                segment = new BinaryFloatReader(valueSource, length, 8);
                break;
            case 17996:
                segment = new BinaryFloatReader(valueSource, length, 4);
                break;
            case 11565:
            case 16709:
            case 16723:
            case 16724:
            case 17235:
            case 17473:
            case 17491:
            case 17492:
            case 18771:
            case 19535:
            case 19540:
            case 20558:
            case 21320:
            case 21332:
            case 21581:
            case 21833:
                segment = CreateSegment();
                break;
            case 21843:
                if (length == 2)
                {
                    segment = new DicomWordValueReader(valueSource, length);
                }
                else
                {
                    segment = new ShortArrayText(valueSource, length);
                }
                break;
            // An unknown tag with this representation gets a synthesized sequence tag so it can
            // still be recorded.
            case 21329:
                if (dicomTag == null)
                {
                    ushort group = (ushort)(currentTag >> 16);
                    ushort element = (ushort)currentTag;
                    dicomTag = new DicomTag(group, element, ValueRepresentations.Sequence, string.Empty);
                }
                segment = CreateSegment();
                break;
            default:
                segment = CreateSegment();
                break;
        }

        var isValid = segment?.IsWithinBounds() ?? false;
        // Only in-bounds values of known or synthesized tags are recorded, and tag -73728 never
        // is. A tag without a representation gets one built from the two bytes of
        // valueRepresentation, high byte first, typed as a byte array.
        if (tag != -73728 && dicomTag != null && isValid)
        {
            if (dicomTag.ValueRepresentation == null)
            {
                char[] code = { (char)(valueRepresentation >> 8), (char)(valueRepresentation & 0xFF) };
                var descriptor = new TagDescriptor(new string(code), typeof(byte[]), false);
                dicomTag = new DicomTag(dicomTag.Group, dicomTag.Element, descriptor, dicomTag.Description);
            }
            var dataElement = new DataElement(dicomTag, (object)segment, value, true);
            AddTag(dataElement);
        }
        // Inside an undefined-length value, each item with its own defined length is added to the
        // open fragment group.
        if (this.IsUndefinedLength() && rawValueLength != -1)
        {
            currentFragments?.AddFragment(segment);
        }
        // Moves past the value, clamped to the stream length so the position cannot pass the end;
        // an out-of-bounds segment also ends parsing.
        valueSource.Position = Math.Min(streamLength, segment.GetOffset() + segment.GetLength());

        isEndOfData = !isValid;

        return string.Empty;
    }

    /// <summary>
    /// Elements whose tag is in the shared readonly list go to ReadonlyDicomTags; all others go to
    /// EditableDicomTags.
    /// </summary>
    private void AddTag(DataElement element)
    {
        List<DicomTag> readonlyTags = DicomImageInfo.ReadonlyTags;
        if (readonlyTags.Contains(element.Tag))
        {
            imageInfo.ReadonlyDicomTags.Add(element);
            return;
        }

        imageInfo.EditableDicomTags.Add(element);
    }

    private StreamSegment2 CreateSegment()
    {
        return new StreamSegment2(reader, valueLength);
    }

    private void AddStringTag(int tag, string value)
    {
        this.ReadValue(tag, value);
    }

    private void AddIntTag(int tag, int value)
    {
        AddStringTag(tag, Convert.ToString(value));
    }

    /// <summary>
    /// Records the syntax, flags the implicit-VR switch when the value contains a fixed marker, and
    /// looks up the preset by UID; returns true in every case.
    /// </summary>
    private bool ReadTransferSyntax()
    {
        string value = reader.ReadString(valueLength);
        AddStringTag(currentTag, value);
        if (value.Contains(StringDecoder.DecodeString(312611812)))
        {
            switchToImplicitVr = true;
        }

        imageInfo.TransferSyntax = PresetTable.FindByUid(value);

        return true;
    }

    private void ReadModality()
    {
        string value = reader.ReadString(valueLength);
        AddStringTag(currentTag, value);
    }

    private void ReadNumberOfFrames()
    {
        string value = reader.ReadString(valueLength);
        AddStringTag(currentTag, value);
        double frames = ParseDouble(value);
        // Only counts above 1 are stored, truncated to int, e.g. "3.0" gives 3; a value of 1 or an
        // unparsable string leaves NumberOfFrames as it was.
        if (frames > 1)
        {
            imageInfo.NumberOfFrames = (int)frames;
        }
    }

    private void ReadSamplesPerPixel()
    {
        imageInfo.SamplesPerPixel = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.SamplesPerPixel);
    }

    private void ReadPhotometricInterpretation()
    {
        // Samples per pixel is derived from the trimmed code and overrides any earlier
        // samples-per-pixel tag, while a later such tag overrides it in turn.
        var value = reader.ReadString(valueLength).Trim();
        imageInfo.PhotoInterpretation = value;
        imageInfo.SamplesPerPixel = FormatCodeParser.ParseFormatCode(value);
        AddStringTag(currentTag, imageInfo.PhotoInterpretation);
    }

    private void ReadPlanarConfiguration()
    {
        imageInfo.PlanarConfiguration = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.PlanarConfiguration);
    }

    private void ReadRows()
    {
        imageInfo.Height = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.Height);
    }

    private void ReadColumns()
    {
        imageInfo.Width = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.Width);
    }

    private void ReadPixelSpacing()
    {
        string value = reader.ReadString(valueLength);
        AddStringTag(currentTag, value);
    }

    private void ReadSliceThickness()
    {
        var value = reader.ReadString(valueLength);
        AddStringTag(currentTag, value);
    }

    private void ReadBitsAllocated()
    {
        imageInfo.BitsAllocated = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.BitsAllocated);
    }

    private void ReadBitsStored()
    {
        imageInfo.BitsStored = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.BitsStored);
    }

    private void ReadPixelRepresentation()
    {
        imageInfo.PixelRepresentation = reader.ReadUInt16();
        AddIntTag(currentTag, imageInfo.PixelRepresentation);
    }

    private void ReadWindowCentre()
    {
        var value = reader.ReadString(valueLength);
        // Multi-valued text such as 40\400 keeps only the first value, 40, both in imageInfo and
        // in the recorded tag.
        var separatorIndex = value.IndexOf('\\');
        if (separatorIndex != -1)
        {
            value = value.Substring(0, separatorIndex);
        }
        imageInfo.WindowCentre = ParseDouble(value);
        AddStringTag(currentTag, value);
    }

    private void ReadWindowWidth()
    {
        var value = reader.ReadString(valueLength) ?? string.Empty;
        int separatorIndex = value.IndexOf('\\');
        if (separatorIndex != -1)
        {
            if (value.Length >= separatorIndex + 1)
                value = value.Substring(0, separatorIndex);
        }
        imageInfo.WindowWidth = ParseDouble(value);
        AddStringTag(currentTag, value);
    }

    private void ReadRescaleIntercept()
    {
        var value = reader.ReadString(valueLength);
        imageInfo.RescaleIntercept = ParseDouble(value);
        AddStringTag(currentTag, value);
    }

    private void ReadRescaleSlope()
    {
        var value = reader.ReadString(valueLength);
        imageInfo.RescaleSlope = ParseDouble(value);
        AddStringTag(currentTag, value);
    }

    private void ReadRedPalette()
    {
        // The palette is read as words, and the tag records valueLength / 2 entries, e.g. 512
        // bytes give 256; the green and blue readers follow the same rule.
        imageInfo.Reds = reader.ReadWordBytes(valueLength);
        AddIntTag(currentTag, valueLength / 2);
    }

    private void ReadGreenPalette()
    {
        imageInfo.Greens = reader.ReadWordBytes(valueLength);
        AddIntTag(currentTag, valueLength / 2);
    }

    private void ReadBluePalette()
    {
        imageInfo.Blues = reader.ReadWordBytes(valueLength);
        AddIntTag(currentTag, valueLength / 2);
    }

    /// <summary>
    /// Records the pixel-data start as an int offset, both in imageInfo and as a readonly element,
    /// and when a header byte buffer already exists, replaces it with a new one holding the first
    /// offset bytes of the stream.
    /// </summary>
    private bool ReadPixelData()
    {
        // Store offset of pixel data
        Stream source = stream;
        int pos = (int)source.Position;
        var info = imageInfo;
        info.Offset = pos;
        info.ReadonlyDicomTags.Add(new DataElement(DicomTags.PixelDataOffset, (object)pos, true));
        if (info.DicomHeaderInfoByBytes != null)
        {
            info.DicomHeaderInfoByBytes = new byte[pos];
            source.Position = 0;
            source.Read(info.DicomHeaderInfoByBytes, 0, pos);
        }
        // A defined length becomes a single fragment covering valueLength bytes from here and ends
        // the header loop; an undefined length is read generically so its items collect in the
        // group opened during ReadTag.
        bool isUndefined = this.IsUndefinedLength();
        if (isUndefined)
        {
            ReadValue(currentTag, null);
        }
        else
        {
            var fragments = new FragmentGroup(currentTag);
            fragments.Fragments.Add(CreateSegment());
            SetPixelDataFragments(fragments);
        }
        return !isUndefined;
    }

    /// <summary>
    /// Returns 0 for null, empty or unparsable input; otherwise parses the trimmed text with
    /// NumberStyles.Any under one fixed culture, so results do not depend on the machine's culture.
    /// </summary>
    private static double ParseDouble(string value)
    {
        var result = 0d;
        if (!String.IsNullOrEmpty(value))
        {
            value = value.Trim();
            if (
                !double.TryParse(value, NumberStyles.Any,
                    new CultureInfo(StringDecoder.DecodeString(312674232)),
                    out result))
            {
                result = 0;
            }
        }

        return result;
    }
}
