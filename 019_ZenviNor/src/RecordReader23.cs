/// <summary>
/// Walks a tagged binary stream element by element and fills the shared ImageDecodeState. ReadTag
/// and ReadLength decode each tag, value code and length, and ReadRecords routes recognised tags to
/// field readers or falls back to FormatElement, which logs name lines and stores ObjectReference
/// entries. Byte order starts little-endian and can switch mid-stream once ReadTransferSyntax sets
/// useBigEndian. The walk ends at the tag ReadPixelData handles, which copies all preceding bytes
/// into the state's data. BeginRecord then builds an ImageCodecBase from the filled state and lets
/// it read on from the stream.
/// </summary>
internal sealed class RecordReader23 {
  private readonly System.IO.Stream stream;
  private readonly ImageDecodeState decodeState;
  /// <summary>
  /// This is set by ReadTransferSyntax, but it only changes the reader when ReadTag later meets a
  /// group read as 2048.
  /// </summary>
  private bool useBigEndian;
  private IBinaryReader reader;
  /// <summary>
  /// This flag is sticky: once set, ReadRecords returns false at its next check, and nothing here
  /// clears it.
  /// </summary>
  private bool truncated;
  /// <summary>
  /// This flag is sticky: it is set once any value starts at an odd stream position and is never
  /// cleared here.
  /// </summary>
  private bool oddOffset;
  private int pixelDataOffset;
  /// <summary>
  /// This is true after a length read as -1 on any tag but the pixel tag. ReadRecords then sends
  /// every tag to AddElement until FormatElement meets one of its two closing tags.
  /// </summary>
  private bool inUndefinedLength;
  private int currentTag;
  /// <summary>
  /// This is the two-byte code from ReadLength, which may be replaced by 11565 or by a table
  /// descriptor's code. rawValueRepresentation keeps the bytes as read, for building a CodeMapping.
  /// </summary>
  private int valueRepresentation;
  private ushort rawValueRepresentation;
  private int elementLength;
  private ImageCodecBase currentRecord;

  public RecordReader23(System.IO.Stream stream, ImageDecodeState decodeState) {
    this.stream = stream;
    this.decodeState = decodeState;
    useBigEndian = false;
    // Parsing always begins little-endian; ReadTag may later swap in BigEndianReader.
    CreateReader(true);
  }

  public ImageCodecBase GetCurrentRecord() {
    return currentRecord;
  }

  private void SetCurrentRecord(ImageCodecBase record) {
    currentRecord = record;
  }

  /// <summary>
  /// ReadRecords must run first so that decodeState is filled before ImageCodecBase.Create reads
  /// it. The codec header is read even when ReadRecords returned false, and that result is what the
  /// caller gets.
  /// </summary>
  public bool BeginRecord() {
    bool result = ReadRecords();
    SetCurrentRecord(ImageCodecBase.Create(decodeState));
    GetCurrentRecord().ReadHeader(stream);
    return result;
  }

  /// <summary>
  /// Returns true only when the loop reaches the pixel tag, because ReadPixelData returns false to
  /// end it. Running off the end of the stream, or truncation, returns false.
  /// </summary>
  public bool ReadRecords() {
    // These defaults are reset before each walk, so a stream lacking the samples or photometric
    // tags still leaves width 1 and an empty title.
    currentTag = -1;
    decodeState.SetWidth(1);
    decodeState.SetTitle(string.Empty);
    bool continueReading = true;
    // A four-character marker at offset 128 means the elements follow it; otherwise parsing
    // restarts from byte 0.
    stream.Seek(128, System.IO.SeekOrigin.Begin);
    if (reader.ReadString(4) != ResourceStrings2.GetString(-923691307))
      stream.Seek(0, System.IO.SeekOrigin.Begin);

    while (continueReading) {
      ReadTag();
      // This is checked after ReadTag, so a tag header that ends exactly at the stream end counts
      // as end of data, not as an element.
      if (stream.Position == stream.Length)
        return false;
      if ((stream.Position & 1) != 0)
        oddOffset = true;
      // Inside undefined-length mode, every tag goes to FormatElement with no value and bypasses
      // the field switch.
      if (inUndefinedLength) {
        AddElement(currentTag, null);
        if (truncated)
          return false;
        continue;
      }

      // The pixel tag is exempt because its value is not read here. Every other element must fit
      // in the remaining bytes: for example, position 1000 plus length 50 in a 1040-byte stream
      // stops the walk.
      if (currentTag != 2145386512 && (elementLength < 0 || stream.Position + elementLength > stream.Length)) {
        MarkTruncated();
        return false;
      }

      switch (currentTag) {
        case 131088:
          if (!ReadTransferSyntax())
            return false;
          break;
        case 524384:
          ReadModality();
          break;
        case 1572944:
        case 1573000:
          ReadSliceSpacing();
          break;
        case 2621442:
          ReadSamplesPerPixel();
          break;
        case 2621444:
          ReadPhotometricInterpretation();
          break;
        case 2621446:
          ReadPlanarConfiguration();
          break;
        case 2621448:
          ReadFrameCount();
          break;
        case 2621456:
          ReadRows();
          break;
        case 2621457:
          ReadColumns();
          break;
        case 2621488:
          ReadPixelSpacing();
          break;
        case 2621696:
          ReadBitsAllocated();
          break;
        case 2621699:
          ReadPixelRepresentation();
          break;
        case 2625616:
          ReadWindowCenter();
          break;
        case 2625617:
          ReadWindowWidth();
          break;
        case 2625618:
          ReadRescaleIntercept();
          break;
        case 2625619:
          ReadRescaleSlope();
          break;
        case 2626049:
          ReadRedPalette();
          break;
        case 2626050:
          ReadGreenPalette();
          break;
        case 2626051:
          ReadBluePalette();
          break;
        case 2145386512:
          continueReading = ReadPixelData();
          break;
        default:
          AddElement(currentTag, null);
          if (truncated)
            return false;
          break;
      }
    }

    return true;
  }

  /// <summary>
  /// The cheap checks come first: tag 524288 with length 4 at the current position, then the marker
  /// at offset 128. Only if both fail does it fall back to a full BeginRecord parse, which also
  /// fills decodeState and the current record.
  /// </summary>
  public bool DetectFormat() {
    ReadTag();
    if (currentTag == 524288 && elementLength == 4)
      return true;
    stream.Seek(128, System.IO.SeekOrigin.Begin);
    if (reader.ReadString(4) == ResourceStrings2.GetString(-923691307))
      return true;
    return BeginRecord();
  }

  /// <summary>
  /// Returns the empty string, so FormatElement and SkipValue can set the flag and yield their
  /// no-line result in one step.
  /// </summary>
  private string MarkTruncated() {
    truncated = true;
    return string.Empty;
  }

  private void CreateReader(bool littleEndian) {
    if (littleEndian)
      reader = new BinaryStreamReader5(stream);
    else
      reader = new BigEndianReader(stream);
  }

  /// <summary>
  /// Reads four bytes straight from the stream rather than through reader, and forms the code from
  /// the first two bytes high byte first, whatever the byte order. Codes in the first list keep
  /// their value and hand the buffer to ReadInto with 2. Unlisted codes are recorded as 11565 and
  /// passed with 4.
  /// </summary>
  private int ReadLength() {
    byte[] header = new byte[4];
    stream.Read(header, 0, 4);
    valueRepresentation = (header[0] << 8) + header[1];
    rawValueRepresentation = (ushort)valueRepresentation;
    switch (valueRepresentation) {
      case 16191:
      case 16709:
      case 16723:
      case 16724:
      case 17235:
      case 17473:
      case 17491:
      case 17492:
      case 17988:
      case 17996:
      case 18771:
      case 19535:
      case 19540:
      case 20558:
      case 21076:
      case 21320:
      case 21324:
      case 21331:
      case 21332:
      case 21581:
      case 21833:
      case 21836:
      case 21843:
        return reader.ReadInto(header, 2);
      case 20290:
      case 20311:
      case 21329:
      case 21838:
      case 21844:
        if (header[2] == 0 || header[3] == 0)
          return reader.GetPosition();
        valueRepresentation = 11565;
        return reader.ReadInto(header, 4);
      default:
        valueRepresentation = 11565;
        return reader.ReadInto(header, 4);
    }
  }

  /// <summary>
  /// The tag combines group and element: group 2 with element 16 gives 2 &lt;&lt; 16 | 16 = 131088,
  /// which the switch routes to ReadTransferSyntax.
  /// </summary>
  private bool ReadTag() {
    bool found = false;
    int group = reader.ReadUInt16();
    // 2048 is 8 with its two bytes swapped. Once useBigEndian is set, meeting it swaps in
    // BigEndianReader and treats the group as 8, so the element and every later read use the new
    // order.
    if (group == 2048) {
      if (useBigEndian) {
        CreateReader(false);
        group = 8;
      }
    }

    int element = reader.ReadUInt16();
    currentTag = group << 16 | element;
    elementLength = ReadLength();
    if (elementLength != -1) {
      if (elementLength == 13 && !oddOffset)
        elementLength = 10;
    }
    else {
      elementLength = 0;
      inUndefinedLength = !(currentTag == 2145386512);
    }

    if (currentTag != -1)
      found = true;
    return found;
  }

  /// <summary>
  /// Returns a formatted label-and-value line, or empty. With a supplied value it only formats.
  /// With null it reads the value according to valueRepresentation and, for a keyed non-empty
  /// result, also adds an ObjectReference to decodeState entries.
  /// </summary>
  private string FormatElement(int tag, string value) {
    if (elementLength < 0) {
      truncated = true;
      return string.Empty;
    }

    if (stream.Position + elementLength > stream.Length) {
      truncated = true;
      return string.Empty;
    }

    // The two closing tags end undefined-length mode and produce no line.
    if (tag == -73715 || tag == -73507) {
      inUndefinedLength = false;
      return string.Empty;
    }

    // A table entry supplies the label. When ReadLength had replaced the code with 11565, the
    // descriptor's code chooses the read branch below.
    HandleKey key = EntryTable5.FindEntry(tag);
    if (key != null) {
      if (key.descriptor != null && valueRepresentation == 11565)
        valueRepresentation = key.descriptor.Code;
    }

    // Field readers that already read their value take this path, so no entry is stored, and
    // unknown tags get an empty label.
    if (value != null)
      return string.Format(ResourceStrings2.GetString(-923314956), (object)(key != null ? key.label : string.Empty), (object)value);

    object data = null;
    switch (valueRepresentation) {
      // These codes are read as raw bytes and kept both as ASCII text and as the byte array.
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
        if (stream.Position + elementLength > stream.Length)
          return MarkTruncated();
        byte[] bytes = reader.ReadBytes(elementLength);
        value = BytesToString(bytes);
        data = bytes;
        break;
      // The bytes are consumed and dropped; data and value stay null, so no line results.
      case 17988:
      case 17996:
        for (int index = 0; index < elementLength; index++) {
          if (stream.Position + 1 > stream.Length)
            return MarkTruncated();
          reader.ReadByte();
        }

        break;
      // A 2-byte value is one ushort. Longer values become an array whose text puts a separator
      // string after each number; for example, length 6 gives 3 numbers.
      case 21843:
        if (elementLength == 2) {
          if (stream.Position + 2 > stream.Length)
            return MarkTruncated();
          data = (ushort)reader.ReadUInt16();
          value = System.Convert.ToString(data);
          break;
        }

        value = string.Empty;
        int count = elementLength / 2;
        ushort[] values = new ushort[count];
        for (int index = 0; index < count; index++) {
          if (stream.Position + 2 > stream.Length)
            return MarkTruncated();
          ushort item = (ushort)reader.ReadUInt16();
          values[index] = item;
          value = value + System.Convert.ToString(item) + ResourceStrings2.GetString(-923334665);
        }

        data = values;
        break;
      case 21329:
        // Without a table entry, a sequence key is made from the tag's high and low words with an
        // empty label.
        if (key == null) {
          ushort highWord = (ushort)(currentTag >> 16);
          ushort lowWord = (ushort)currentTag;
          key = new HandleKey(highWord, lowWord, TagTable.Sequence, string.Empty);
        }

        byte[] sequenceBytes = reader.ReadBytes(elementLength);
        data = sequenceBytes;
        value = BytesToString(sequenceBytes);
        break;
      // Unlisted codes are consumed but, since success leaves value empty, never recorded.
      default:
        string skipped;
        if (SkipValue(out skipped))
          value = skipped;
        else
          return skipped;
        data = value;
        break;
    }

    if (data == null)
      data = value;
    if (key != null && !string.IsNullOrEmpty(value)) {
      CodeMapping mapping;
      // Keys lacking a descriptor get a mapping built from the two raw code bytes as characters,
      // typed as byte[].
      if (key.descriptor == null) {
        char[] code = {(char)(rawValueRepresentation >> 8), (char)(rawValueRepresentation & 0xFF)};
        mapping = new CodeMapping(new string(code), typeof(byte[]), false);
        key = new HandleKey(key.HighWord, key.LowWord, mapping, key.label);
      }

      ObjectReference entry = new ObjectReference(key, data, true);
      decodeState.GetEntries().Add(entry);
      return string.Format(ResourceStrings2.GetString(-923314956), (object)key.label, (object)value);
    }

    return string.Empty;
  }

  /// <summary>
  /// Advances elementLength bytes, checking each against the stream end. If it runs out it returns
  /// false, with the truncation result in result.
  /// </summary>
  private bool SkipValue(out string result) {
    for (int index = 0; index < elementLength; index++) {
      if (stream.Position + 1 > stream.Length) {
        result = MarkTruncated();
        return false;
      }

      reader.ReadByte();
    }

    result = string.Empty;
    return true;
  }

  /// <summary>
  /// Only non-empty lines reach decodeState names, so skipped values, closing tags and truncated
  /// reads leave no trace there.
  /// </summary>
  private void AddElement(int tag, string value) {
    string line = FormatElement(tag, value);
    if (line != string.Empty)
      decodeState.GetNames().Add(line);
  }

  private void AddIntElement(int tag, int value) {
    AddElement(tag, System.Convert.ToString(value));
  }

  /// <summary>
  /// The first call stores the given array itself. Later calls concatenate: 10 existing bytes plus
  /// 5 new give a 15-byte array with the new bytes starting at index 10.
  /// </summary>
  private void AppendData(byte[] bytes) {
    if (decodeState.GetData() == null)
      decodeState.SetData(bytes);
    else {
      byte[] existing = decodeState.GetData();
      decodeState.SetData(new byte[existing.Length + bytes.Length]);
      System.Array.Copy((System.Array)existing, 0, (System.Array)decodeState.GetData(), 0, existing.Length);
      System.Array.Copy((System.Array)bytes, 0, (System.Array)decodeState.GetData(), existing.Length, bytes.Length);
    }
  }

  /// <summary>
  /// Reads and logs the text, then sets useBigEndian when it contains a marker string; the switch
  /// only takes effect at a later group 2048 in ReadTag. The header format is looked up from the
  /// full text, and the result is always true.
  /// </summary>
  private bool ReadTransferSyntax() {
    bool result = true;
    string syntax = reader.ReadString(elementLength);
    AddElement(currentTag, syntax);
    if (syntax.IndexOf(ResourceStrings2.GetString(-923560008)) >= 0)
      useBigEndian = true;
    decodeState.SetHeader(FormatTable.FindFormat(syntax));
    return result;
  }

  private void ReadModality() {
    string text = reader.ReadString(elementLength);
    AddElement(currentTag, text);
  }

  /// <summary>
  /// The text is parsed with a culture named by ResourceStrings2. Only counts above 1 reach flags,
  /// truncated toward zero: "3" gives 3, while "1" leaves flags unchanged.
  /// </summary>
  private void ReadFrameCount() {
    string text = reader.ReadString(elementLength);
    AddElement(currentTag, text);
    double frames = System.Convert.ToDouble(text, (System.IFormatProvider)new System.Globalization.CultureInfo(ResourceStrings2.GetString(-923326589)));
    if (frames > 1d)
      decodeState.SetFlags((int)frames);
  }

  /// <summary>
  /// Samples per pixel goes into the width slot. The other ushort readers likewise store rows as
  /// Top, columns as Left, bits allocated as Height, pixel representation as Depth and planar
  /// configuration as Version.
  /// </summary>
  private void ReadSamplesPerPixel() {
    decodeState.SetWidth(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetWidth());
  }

  private void ReadPhotometricInterpretation() {
    // The text is trimmed before being stored as the title.
    decodeState.SetTitle(reader.ReadString(elementLength).Trim());
    AddElement(currentTag, decodeState.GetTitle());
  }

  private void ReadPlanarConfiguration() {
    decodeState.SetVersion(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetVersion());
  }

  private void ReadRows() {
    decodeState.SetTop(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetTop());
  }

  private void ReadColumns() {
    decodeState.SetLeft(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetLeft());
  }

  private void ReadPixelSpacing() {
    string text = reader.ReadString(elementLength);
    AddElement(currentTag, text);
  }

  private void ReadSliceSpacing() {
    string text = reader.ReadString(elementLength);
    AddElement(currentTag, text);
  }

  private void ReadBitsAllocated() {
    decodeState.SetHeight(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetHeight());
  }

  private void ReadPixelRepresentation() {
    decodeState.SetDepth(reader.ReadUInt16());
    AddIntElement(currentTag, decodeState.GetDepth());
  }

  private void ReadWindowCenter() {
    string text = reader.ReadString(elementLength);
    int separator = text.IndexOf('\\');
    if (separator != -1)
      text = text.Substring(separator + 1);
    decodeState.SetScale(System.Convert.ToDouble(text, (System.IFormatProvider)new System.Globalization.CultureInfo(ResourceStrings2.GetString(-923326589))));
    AddElement(currentTag, text);
  }

  private void ReadWindowWidth() {
    // Uses the same split as ReadWindowCenter and stores the result as offset; a null read is
    // treated as empty text.
    string text = reader.ReadString(elementLength) ?? string.Empty;
    int separator = text.IndexOf('\\');
    if (separator != -1 && text.Length >= separator + 1)
      text = text.Substring(separator + 1);
    decodeState.SetOffset(System.Convert.ToDouble(text, (System.IFormatProvider)new System.Globalization.CultureInfo(ResourceStrings2.GetString(-923326589))));
    AddElement(currentTag, text);
  }

  private void ReadRescaleIntercept() {
    // The intercept is stored as ratio, and the slope below as gamma, both parsed with the same
    // culture.
    string text = reader.ReadString(elementLength);
    decodeState.SetRatio(System.Convert.ToDouble(text, (System.IFormatProvider)new System.Globalization.CultureInfo(ResourceStrings2.GetString(-923326589))));
    AddElement(currentTag, text);
  }

  private void ReadRescaleSlope() {
    string text = reader.ReadString(elementLength);
    decodeState.SetGamma(System.Convert.ToDouble(text, (System.IFormatProvider)new System.Globalization.CultureInfo(ResourceStrings2.GetString(-923326589))));
    AddElement(currentTag, text);
  }

  private void ReadRedPalette() {
    // Each palette keeps the word array read over elementLength bytes and logs its entry count, so
    // 512 bytes gives 256. Red, green and blue go to palette, trailer and extra.
    decodeState.SetPalette(reader.ReadWordArray(elementLength));
    AddIntElement(currentTag, elementLength / 2);
  }

  private void ReadGreenPalette() {
    decodeState.SetTrailer(reader.ReadWordArray(elementLength));
    AddIntElement(currentTag, elementLength / 2);
  }

  private void ReadBluePalette() {
    decodeState.SetExtra(reader.ReadWordArray(elementLength));
    AddIntElement(currentTag, elementLength / 2);
  }

  /// <summary>
  /// The position right after the pixel tag becomes pixelDataOffset and the state's count. All
  /// bytes before it are reread from 0 and appended to the data, and that read moves the stream
  /// forward again, to where BeginRecord's codec continues. Returning false ends the loop in
  /// ReadRecords.
  /// </summary>
  private bool ReadPixelData() {
    byte[] header = new byte[stream.Position];
    pixelDataOffset = (int)stream.Position;
    decodeState.SetCount((int)stream.Position);
    AddIntElement(currentTag, (int)stream.Position);
    bool result = false;
    stream.Position = 0;
    stream.Read(header, 0, pixelDataOffset);
    AppendData(header);
    return result;
  }

  /// <summary>
  /// Decodes as ASCII and removes every occurrence of a ResourceStrings2 string from the text.
  /// </summary>
  private string BytesToString(byte[] bytes) {
    System.Text.Encoding encoding = System.Text.Encoding.ASCII;
    return encoding.GetString(bytes, 0, bytes.Length).Replace(ResourceStrings2.GetString(-923292694), string.Empty);
  }
}
