/*
 * Turns a cell item's linked package part into an element. ProcessItem calls ResolveAssets to
 * choose a ResourceKind and load the bytes into a BlobStore. For the ActiveX kind, DecodeControl
 * then builds a typed element from the first 16 bytes and fills it from the rest. The instance
 * readers share buffer, position, blockStart and element. Each property block opens with two
 * skipped bytes, a 16-bit size and a 32-bit mask, and when a block ends, blockStart moves 4 + size
 * past its start. The blob, font and trailing blocks that follow are therefore read in a fixed
 * order.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ChunkReader
{
    /// <summary>
    /// Bytes of the control being decoded, set by DecodeControl; every instance reader indexes into
    /// it.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Start of the block currently being read. Alignment padding is measured from here, and
    /// ReadBlob and each block reader move it to the start of the next block.
    /// </summary>
    private int blockStart;
    /// <summary>
    /// Read cursor in buffer; each reader resets it from blockStart and then moves it forward one
    /// field at a time.
    /// </summary>
    private int position;
    /// <summary>
    /// Element whose PropertyMask decides which fields are present and whose Data receives them;
    /// DecodeControl sets it before any reader runs.
    /// </summary>
    private ShapeElement3 element;

    /// <summary>
    /// Reads a string whose 32-bit header was read earlier from the fixed part of a block. The int
    /// header widens to long with sign extension, so a negative header sets bit 31, which selects
    /// the encoding passed to StringCodec.Decode. The low 31 bits give a byte length. With the flag
    /// set, that length is also the count passed (header 0x80000006 gives 6); with it clear, the
    /// count is halved (0x0000000A gives 5). The offset then moves past the bytes and past the
    /// padding Align returns for the distance from start.
    /// </summary>
    internal static string ReadPackedString(byte[] data, ref int offset, int start, int header)
    {
        bool fivePerBitInt = (header & 0x80000000L) != 0;
        int rawLen = header & 0x7fffffff;
        string result = StringCodec.Decode(data, offset, fivePerBitInt, fivePerBitInt ? rawLen : rawLen >> 1);
        offset += rawLen;
        offset += StatusCodes.Align(offset - start, 4);
        return result;
    }

    /// <summary>
    /// Unlike ReadPackedString, this reads its own 4-byte header and passes the low 31 bits to
    /// Decode as the count. It skips that many bytes when bit 31 is set and twice that many when it
    /// is clear, so header 5 consumes 4 + 10 bytes before the padding relative to start.
    /// </summary>
    internal static string ReadString(byte[] data, ref int offset, int start)
    {
        int header = BitConverter.ToInt32(data, offset);
        offset += 4;
        bool fivePerBitInt = (header & 0x80000000L) != 0;
        int rawLen = header & 0x7fffffff;
        string text = StringCodec.Decode(data, offset, fivePerBitInt, rawLen);
        offset += rawLen + (fivePerBitInt ? 0 : rawLen);
        offset += StatusCodes.Align(offset - start, 4);
        return text;
    }

    /// <summary>
    /// The first 16 bytes of the blob choose the element class through NodeFactory4.Create, and a
    /// separate copy of those bytes is kept on the element as ClassId. A blob shorter than 16 bytes
    /// makes Array.Copy throw.
    /// </summary>
    internal static ShapeElement3 LoadNode(BlobStore store, CellData cell)
    {
        byte[] bytes = store.SerializedBytes;
        byte[] classId = new byte[16];
        Array.Copy(bytes, 0, classId, 0, 16);
        ShapeElement3 result = NodeFactory4.Create(StatusCodes.ToClassId(classId), store, cell);
        result.ClassId = classId;
        return result;
    }

    /// <summary>
    /// Runs only when the item has a SourcePath and the workbook's external links have a container.
    /// In those cases, or when a part cannot be opened or its root element has another name,
    /// item.Element is left as it was.
    /// </summary>
    internal static void ResolveAssets(ItemRecord2 item, CellData cell, Workbook workbook)
    {
        if (item.SourcePath != null)
        {
            if (workbook.ExternalLinks != null && workbook.ExternalLinks.Container != null)
            {
                Package package = workbook.ExternalLinks.Container.Package;
                string text = ColorCodec.NormalizePath(item.SourcePath);
                TokenReader reader = StreamFactory.OpenPart(package, text, true);
                // A null reader means the part could not be opened, so resolution stops here.
                if (reader == null)
                {
                    return;
                }
                reader.Read();
                ResourceKind kind;
                // Only a root element with the expected name gets its three attributes read and a
                // kind chosen; any other root just closes the reader.
                if (reader.GetLocalName() == StringPool.Lookup(-187707878))
                {
                    string displayText = reader.GetAttribute(StringPool.Lookup(-187707668), null);
                    string name = reader.GetAttribute(StringPool.Lookup(-187707662), null);
                    string type = reader.GetAttribute(StringPool.Lookup(-187707707), null);
                    // Kind defaults to ActiveX. With no type attribute, it becomes File only when
                    // the name attribute is empty, and a type matching none of the four compared
                    // strings keeps ActiveX.
                    kind = ResourceKind.ActiveX;
                    if (type == null)
                    {
                        if (NameHelper.IsEmpty(name))
                        {
                            kind = ResourceKind.File;
                        }
                    }
                    else if (type != StringPool.Lookup(-187707689))
                    {
                        if (!(type == StringPool.Lookup(-187707730)))
                        {
                            if (!(type == StringPool.Lookup(-187707771)))
                            {
                                if (type == StringPool.Lookup(-187707759))
                                {
                                    kind = ResourceKind.ActiveX;
                                }
                            }
                            else
                            {
                                kind = ResourceKind.Storage;
                            }
                        }
                        else
                        {
                            kind = ResourceKind.Stream;
                        }
                    }
                    else
                    {
                        kind = ResourceKind.File;
                    }
                    reader.Close();
                    // A second part, whose path WrapSuffix derives from the source path, lists
                    // entries, and each entry's bytes are loaded into a table keyed by entry name.
                    // Hashtable.Add throws on a duplicate name.
                    string str = EntryCollection8.WrapSuffix(item.SourcePath);
                    str = ColorCodec.NormalizePath(str);
                    reader = StreamFactory.OpenPart(package, str, true);
                    Hashtable hashtable = null;
                    if (reader != null)
                    {
                        ArrayList entries = EntryCollection8.ReadEntryList(reader);
                        hashtable = new Hashtable();
                        foreach (FileEntry entry in entries)
                        {
                            string entryPath = entry.FullPath;
                            // Paths beginning with the compared prefix lose their first character;
                            // any other path keeps only its file name, placed behind a fixed
                            // prefix.
                            if (entryPath.StartsWith(StringPool.Lookup(-187744852)))
                            {
                                entryPath = entryPath.Substring(1);
                            }
                            else
                            {
                                entryPath = StringPool.Lookup(-187711127) + Path.GetFileName(entryPath);
                            }
                            hashtable.Add(entry.Name, Compressor.ReadBytes(package, entryPath, false));
                        }
                        reader.Close();
                    }
                    byte[] array = null;
                    // ActiveX and Stream kinds take their bytes from the entry table under the
                    // name attribute, so they stay null when no entry part exists. Other kinds
                    // read the source part itself.
                    if (kind == ResourceKind.ActiveX || kind == ResourceKind.Stream)
                    {
                        array = ((hashtable == null) ? null : ((byte[])hashtable[name]));
                    }
                    else
                    {
                        array = Compressor.ReadBytes(package, text, false);
                    }
                    // When no bytes were found, item.Element stays null and ProcessItem stops.
                    if (array != null)
                    {
                        BlobStore store = new BlobStore(cell, array, kind);
                        // Only non-ActiveX stores keep the entry table as their index.
                        if (kind != ResourceKind.ActiveX)
                        {
                            store.index = hashtable;
                        }
                        item.Element = store;
                        store.displayText = displayText;
                    }
                }
                else
                {
                    reader.Close();
                }
            }
        }
    }

    /// <summary>
    /// Loads an item once and decodes it when possible. An already loaded item is left alone,
    /// ResolveAssets runs only when no element is attached, and decoding happens only for an
    /// Unknown-format element that is an ActiveX BlobStore.
    /// </summary>
    internal void ProcessItem(ItemRecord2 item, CellData cell, Workbook workbook)
    {
        if (item.IsLoaded())
        {
            return;
        }
        if (item.Element == null)
        {
            ResolveAssets(item, cell, workbook);
        }
        // Checked again because ResolveAssets may leave Element null, for example when a part is
        // missing.
        if (item.Element == null)
        {
            return;
        }
        if (item.Element.Format() == ValueKind7.Unknown)
        {
            // The cast requires an Unknown-format element to be the BlobStore built by
            // ResolveAssets; any other type throws InvalidCastException.
            BlobStore store = (BlobStore)item.Element;
            if (store.Kind == ResourceKind.ActiveX)
            {
                item.Element = DecodeControl(store, cell);
            }
        }
    }

    /// <summary>
    /// Builds the element from the class id and, for the listed formats, fills it by walking the
    /// bytes after that id.
    /// </summary>
    private ShapeElement3 DecodeControl(BlobStore store, CellData cell)
    {
        // Stored in the field before parsing because every reader works through element.
        element = LoadNode(store, cell);
        if (element.Format() == ValueKind7.Unknown)
        {
            // A class id that the factory maps to Unknown is returned with nothing parsed.
            return element;
        }
        var bytes = store.SerializedBytes;
        buffer = bytes;
        // Blocks begin right after the 16-byte class id.
        blockStart = 16;
        // Six formats share the ReadFormatData layout, CommandButton and Label share the caption
        // layout, and SpinButton and ScrollBar share the shape layout. Any other format falls
        // through, and the element returns with only its class id.
        switch (element.Format())
        {
            case ValueKind7.ListBox:
            case ValueKind7.TextBox:
            case ValueKind7.ComboBox:
            case ValueKind7.CheckBox:
            case ValueKind7.OptionButton:
            case ValueKind7.ToggleButton:
                ReadFormatData();
                break;
            case ValueKind7.Image:
                ReadImageData();
                break;
            case ValueKind7.CommandButton:
            case ValueKind7.Label:
                ReadCaptionData();
                break;
            case ValueKind7.SpinButton:
            case ValueKind7.ScrollBar:
                ReadShapeData();
                break;
        }
        return element;
    }

    private int ReadInt32(PropertyId id, bool align)
    {
        if (align)
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
        }
        int result = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        return result;
    }

    private int ReadInt16(PropertyId id, bool isUnsigned, bool align)
    {
        if (align)
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
        }
        int result;
        if (!isUnsigned)
        {
            result = BitConverter.ToInt16(buffer, position);
        }
        else
        {
            result = BitConverter.ToUInt16(buffer, position);
        }
        position = position + 2;
        return result;
    }

    private byte ReadByte(PropertyId id, bool align, int alignment)
    {
        if (align)
        {
            position = position + StatusCodes.Align(position - blockStart, alignment);
        }
        byte result = buffer[position];
        position = position + 4;
        return result;
    }

    private void ReadDecoderState()
    {
        DecoderState state = (DecoderState)element.Data;
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        blockStart = blockStart + (4 + size);
        if (element.HasProperty(PropertyId.Picture))
        {
            state.Picture = ReadBlob();
        }
    }

    private void ReadStateSnapshot()
    {
        StateSnapshot snapshot = (StateSnapshot)element.Data;
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        snapshot.Length = ReadInt32(PropertyId.Length, false);
        snapshot.BackColor = ReadInt32(PropertyId.BackColor, false);
        snapshot.ForeColor = ReadInt32(PropertyId.ForeColor, false);
        int nameCount = ReadInt32(PropertyId.Names, false);
        snapshot.MousePointer = buffer[position];
        position = position + 1;
        snapshot.Flags = ReadByte(PropertyId.Flags, true, 4);
        snapshot.Mode = ReadByte(PropertyId.Mode, true, 4);
        snapshot.Index = ReadInt32(PropertyId.Length, true);
        snapshot.Limit = ReadInt32(PropertyId.Length, true);
        int labelCount = ReadByte(PropertyId.Labels, true, 4);
        int aliasCount = ReadByte(PropertyId.Aliases, true, 4);
        snapshot.PropertyBits = ReadInt32(PropertyId.PropertyBits, true);
        snapshot.Position = ReadInt32(PropertyId.SnapshotPosition, true);
        int tagCount = ReadInt32(PropertyId.Tags, true);
        int offsetCount = ReadInt32(PropertyId.Offsets, true);
        int keyCount = ReadInt32(PropertyId.Accelerator, true);
        ReadInt16(PropertyId.Picture, false, true);
        position = position + StatusCodes.Align(position - blockStart, 4);
        if (element.HasProperty(PropertyId.Size))
        {
            snapshot.Width = BitConverter.ToInt32(buffer, position);
            position = position + 4;
            snapshot.Height = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Names))
        {
            snapshot.Names = ReadStrings(nameCount);
        }
        if (element.HasProperty(PropertyId.Labels))
        {
            snapshot.Labels = ReadStrings(labelCount);
        }
        if (element.HasProperty(PropertyId.Aliases))
        {
            snapshot.Aliases = ReadStrings(aliasCount);
        }
        if (element.HasProperty(PropertyId.Tags))
        {
            snapshot.Tags = ReadStrings(tagCount);
        }
        if (element.HasProperty(PropertyId.Accelerator))
        {
            snapshot.Keys = ReadStrings(keyCount);
        }
        blockStart = blockStart + (4 + size);
        if (element.HasProperty(PropertyId.Picture))
        {
            snapshot.Picture = ReadBlob();
        }
        ReadFont(element.GetToolTipInfo());
        if (element.HasProperty(PropertyId.Offsets))
        {
            CheckCount(offsetCount, 4);
            snapshot.Offsets = new int[offsetCount];
            for (int i = 0; i < offsetCount; i++)
            {
                snapshot.Offsets[i] = BitConverter.ToInt32(buffer, position);
                position = position + 4;
            }
        }
    }

    private void CheckCount(int count, int itemSize)
    {
        if (count < 0 || (count > 0 && count > (buffer.Length - position) / itemSize))
        {
            throw new InvalidDataException();
        }
    }

    private string[] ReadStrings(int count)
    {
        CheckCount(count, 4);
        string[] array = new string[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = ReadString(buffer, ref position, blockStart);
        }
        return array;
    }

    /// <summary>
    /// Reads the spin button or scroll bar block. A field appears only when its mask bit is set,
    /// and fields always come in this order, so reordering the checks shifts every later read. The
    /// scroll bar layout differs in two ways: it reads MousePointer early in a 2-byte slot, and it
    /// aligns to 4 before each range value.
    /// </summary>
    private void ReadShapeData()
    {
        ShapeData shape = (ShapeData)element.Data;
        // Skips two leading bytes; the 16-bit size follows, then the 32-bit mask that HasProperty
        // tests from here on.
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        bool isScrollBar = element.Format() == ValueKind7.ScrollBar;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        if (element.HasProperty(PropertyId.ForeColor))
        {
            shape.ForeColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BackColor))
        {
            shape.BackColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.PropertyBits))
        {
            shape.PropertyBits = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // Scroll bar only: the pointer byte sits early and takes a 2-byte slot.
        if (isScrollBar && element.HasProperty(PropertyId.MousePointer))
        {
            shape.MousePointer = buffer[position];
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Minimum))
        {
            if (isScrollBar)
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
            }
            shape.Minimum = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Maximum))
        {
            if (isScrollBar)
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
            }
            shape.Maximum = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Position))
        {
            if (isScrollBar)
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
            }
            shape.Position = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.SmallChange))
        {
            if (isScrollBar)
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
            }
            shape.SmallChange = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.LargeChange))
        {
            if (isScrollBar)
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
            }
            shape.LargeChange = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Delay))
        {
            // From Delay on, both layouts align to 4 before each 32-bit value.
            position = position + StatusCodes.Align(position - blockStart, 4);
            shape.Delay = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (isScrollBar && element.HasProperty(PropertyId.ProportionalThumb))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            shape.ProportionalThumb = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Orientation))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            int orientation = BitConverter.ToInt32(buffer, position);
            // A stored -1 becomes 3; any other value keeps only its low byte, so 1 stays 1 and 257
            // becomes 1.
            shape.Orientation = ((orientation == -1) ? ((byte)3) : ((byte)orientation));
            position = position + 4;
        }
        if (isScrollBar && element.HasProperty(PropertyId.ThumbSize))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            shape.ThumbSize = BitConverter.ToInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.RepeatInterval))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            shape.RepeatInterval = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // The block holds only a 2-byte slot for the picture; the picture bytes themselves come
        // from ReadBlob after the block ends.
        if (element.HasProperty(PropertyId.Picture))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        // Spin button only: the pointer byte comes late and takes a single byte.
        if (!isScrollBar && element.HasProperty(PropertyId.MousePointer))
        {
            shape.MousePointer = buffer[position];
            position = position + 1;
        }
        // Size always starts on a 4-byte boundary from blockStart, whatever padding the earlier
        // fields left.
        position = position + StatusCodes.Align(position - blockStart, 4);
        if (element.HasProperty(PropertyId.Size))
        {
            shape.Width = BitConverter.ToInt32(buffer, position);
            position = position + 4;

            shape.Height = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // size counts the bytes after the 4-byte prefix, so a block at 16 with size 40 ends at 60,
        // which is where the picture blob is read.
        blockStart = blockStart + (4 + size);
        if (element.HasProperty(PropertyId.Picture))
        {
            shape.Picture = ReadBlob();
        }
    }

    /// <summary>
    /// Reads the command button or label block, then its mouse icon and picture blobs, then its
    /// font block. The caption header sits among the fixed fields but the text comes after the
    /// 4-byte alignment, so the header is held in captionHeader until then.
    /// </summary>
    private void ReadCaptionData()
    {
        CoderBase data = element.Data;
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        if (element.HasProperty(PropertyId.ForeColor))
        {
            data.ForeColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BackColor))
        {
            data.BackColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.PropertyBits))
        {
            data.PropertyBits = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        int captionHeader = 0;
        if (element.HasProperty(PropertyId.Caption))
        {
            captionHeader = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.PicturePosition))
        {
            data.PicturePosition = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.MousePointer))
        {
            data.MousePointer = buffer[position];
            position = position + 1;
        }
        // Border color, border style and special effect exist only in the label layout; a command
        // button never reads them, even when those mask bits are set.
        if (element.Format() == ValueKind7.Label)
        {
            if (element.HasProperty(PropertyId.BorderColor))
            {
                position = position + StatusCodes.Align(position - blockStart, 4);
                data.BorderColor = BitConverter.ToInt32(buffer, position);
                position = position + 4;
            }
            if (element.HasProperty(PropertyId.BorderStyle))
            {
                position = position + StatusCodes.Align(position - blockStart, 2);
                data.BorderStyle = buffer[position];
                position = position + 2;
            }
            if (element.HasProperty(PropertyId.SpecialEffect))
            {
                position = position + StatusCodes.Align(position - blockStart, 2);
                data.SpecialEffect = buffer[position];
                position = position + 2;
            }
        }
        // Mouse icon and picture take 2-byte slots here; their data follows the block and is read
        // by ReadBlobs.
        if (element.HasProperty(PropertyId.MouseIcon))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Accelerator))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            data.Accelerator = (char)BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Picture))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        position = position + StatusCodes.Align(position - blockStart, 4);
        if (element.HasProperty(PropertyId.Caption))
        {
            // Passing blockStart keeps the padding after the caption measured from the block
            // start, so Size is read at the matching offset.
            data.Caption = ReadPackedString(buffer, ref position, blockStart, captionHeader);
        }
        if (element.HasProperty(PropertyId.Size))
        {
            data.Width = BitConverter.ToInt32(buffer, position);
            position = position + 4;
            data.Height = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // ReadBlobs reads the mouse icon before the picture; ReadFormatData uses the reverse
        // order.
        blockStart = blockStart + (4 + size);
        ReadBlobs(element);
        ReadFont(element.GetToolTipInfo());
    }

    /// <summary>
    /// Reads the block shared by list box, text box, combo box, check box, option button and toggle
    /// button. It then reads the picture and mouse icon blobs, the font block and, for list and
    /// combo boxes, one trailing block. Three string headers are collected in the fixed part, and
    /// their texts are read after Size in this order: font name, caption, number format.
    /// </summary>
    private void ReadFormatData()
    {
        FormatFlags2 format = (FormatFlags2)element.Data;
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        // The NumberFormat property comes from bit 0 of the byte after the mask rather than from
        // the mask, and the mask and the following 4 bytes are skipped together.
        element.SetProperty(PropertyId.NumberFormat, (buffer[position + 4] & 1) != 0);
        position = position + 8;
        if (element.HasProperty(PropertyId.PropertyBits))
        {
            format.PropertyBits = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BackColor))
        {
            format.BackColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.ForeColor))
        {
            format.ForeColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Rotation))
        {
            format.Rotation = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BorderStyle))
        {
            format.BorderStyle = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.HorizontalAlign))
        {
            format.HorizontalAlign = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.VerticalAlign))
        {
            format.VerticalAlign = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.MousePointer))
        {
            format.MousePointer = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.FillChar))
        {
            // FillChar and the later 16-bit values are each aligned to 2 from blockStart.
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.FillChar = (char)BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.IndentLevel))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            format.IndentLevel = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Precision))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Precision = BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Scale))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Scale = BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Step))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Step = BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Radix))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Radix = BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Pattern))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Pattern = BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.LineStyle))
        {
            format.LineStyle = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.BorderLeft))
        {
            format.BorderLeft = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.BorderRight))
        {
            format.BorderRight = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.BorderTop))
        {
            format.BorderTop = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.BorderBottom))
        {
            format.BorderBottom = buffer[position];
            position = position + 1;
        }
        int fontNameHeader = 0;
        int captionHeader = 0;
        int numberFormatHeader = 0;
        // Only the headers are read here; the matching texts come after Size, through
        // ReadPackedString.
        if (element.HasProperty(PropertyId.FontName))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            fontNameHeader = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Caption))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            captionHeader = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.PicturePosition))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            format.PicturePosition = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BorderColor))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            format.BorderColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.SpecialEffect))
        {
            // Special effect is one byte read from a 4-aligned, 4-byte slot.
            position = position + StatusCodes.Align(position - blockStart, 4);
            format.SpecialEffect = buffer[position];
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Picture))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.MouseIcon))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Accelerator))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            format.Accelerator = (char)BitConverter.ToUInt16(buffer, position);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.NumberFormat))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            numberFormatHeader = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // Size and the string texts start on a 4-byte boundary from blockStart.
        position = position + StatusCodes.Align(position - blockStart, 4);
        if (element.HasProperty(PropertyId.Size))
        {
            format.Width = BitConverter.ToInt32(buffer, position);
            position = position + 4;
            format.Height = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.FontName))
        {
            format.FontName = ReadPackedString(buffer, ref position, blockStart, fontNameHeader);
        }
        if (element.HasProperty(PropertyId.Caption))
        {
            format.Caption = ReadPackedString(buffer, ref position, blockStart, captionHeader);
        }
        if (element.HasProperty(PropertyId.NumberFormat))
        {
            format.NumberFormat = ReadPackedString(buffer, ref position, blockStart, numberFormatHeader);
        }
        blockStart = blockStart + (4 + size);
        // The cursor is reset to the next block, and then picture is read before mouse icon, the
        // reverse of ReadBlobs.
        position = blockStart;
        ReadBlobsReversed(element);
        ReadFont(element.GetToolTipInfo());
        // The trailing block is read only while bytes remain after the font block, and only for
        // list and combo boxes. Its flags word decides whether LastIndex follows, and blockStart
        // then moves past the block.
        if (blockStart < buffer.Length)
        {
            if (element.Format() == ValueKind7.ListBox || element.Format() == ValueKind7.ComboBox)
            {
                position = blockStart + 2;
                size = BitConverter.ToInt16(buffer, position);
                position = position + 2;
                format.Flags = BitConverter.ToInt32(buffer, position);
                position = position + 4;
                if (format.HasFlag(PropertyId.LastIndex))
                {
                    format.LastIndex = BitConverter.ToInt32(buffer, position);
                    position = position + 4;
                }
                blockStart += 4 + size;
            }
        }
    }

    /// <summary>
    /// Reads the image block and then its blobs; no font block follows for this format. Single-byte
    /// fields are packed without alignment, while MouseIcon and Picture keep 2-byte slots and
    /// PropertyBits is aligned to 4.
    /// </summary>
    private void ReadImageData()
    {
        CoderBase data = element.Data;
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        element.PropertyMask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        if (element.HasProperty(PropertyId.BorderColor))
        {
            data.BorderColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BackColor))
        {
            data.BackColor = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.BorderStyle))
        {
            data.BorderStyle = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.MousePointer))
        {
            data.MousePointer = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.BackStyle))
        {
            data.BackStyle = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.SpecialEffect))
        {
            data.SpecialEffect = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.MouseIcon))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        if (element.HasProperty(PropertyId.Cycle))
        {
            data.Cycle = buffer[position];
            position = position + 1;
        }
        if (element.HasProperty(PropertyId.PropertyBits))
        {
            position = position + StatusCodes.Align(position - blockStart, 4);
            data.PropertyBits = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if (element.HasProperty(PropertyId.Picture))
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            position = position + 2;
        }
        position = position + StatusCodes.Align(position - blockStart, 4);
        if (element.HasProperty(PropertyId.Size))
        {
            data.Width = BitConverter.ToInt32(buffer, position);
            position = position + 4;
            data.Height = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        // ReadBlobs then starts at the end of this block.
        blockStart = blockStart + (4 + size);
        ReadBlobs(element);
    }

    /// <summary>
    /// Reads the mouse icon blob and then the picture blob, each only when its mask bit is set.
    /// Each ReadBlob moves blockStart past the blob, so the next read starts right after it.
    /// </summary>
    private void ReadBlobs(ShapeElement3 target)
    {
        if (target.HasProperty(PropertyId.MouseIcon))
        {
            target.Data.MouseIcon = ReadBlob();
        }
        if (target.HasProperty(PropertyId.Picture))
        {
            target.Data.Picture = ReadBlob();
        }
    }

    /// <summary>
    /// Same as ReadBlobs but with the picture first, matching the order in the ReadFormatData
    /// layout.
    /// </summary>
    private void ReadBlobsReversed(ShapeElement3 target)
    {
        if (target.HasProperty(PropertyId.Picture))
        {
            target.Data.Picture = ReadBlob();
        }
        if (target.HasProperty(PropertyId.MouseIcon))
        {
            target.Data.MouseIcon = ReadBlob();
        }
    }

    /// <summary>
    /// Reads one blob at blockStart: it skips 20 bytes, then reads a 32-bit length and that many
    /// bytes. A negative length or one running past the buffer end throws InvalidDataException. For
    /// blockStart 100 and length 50, the data spans 124 to 173 and blockStart becomes 174.
    /// </summary>
    private byte[] ReadBlob()
    {
        position = blockStart;
        position = position + 20;

        int length = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        if (length < 0 || length > buffer.Length - position)
        {
            throw new InvalidDataException();
        }
        byte[] array = new byte[length];
        Array.Copy(buffer, position, array, 0, length);
        position += length;
        blockStart = position;
        return array;
    }

    /// <summary>
    /// Reads the font block into font using the block's own mask, tested through StatusCodes.MaskOf
    /// and separate from element.PropertyMask. The face name's header comes first and its text
    /// last, after the 4-byte alignment, and blockStart ends 4 + size past the block start.
    /// </summary>
    private void ReadFont(FontSpec font)
    {
        position = blockStart + 2;

        int size = BitConverter.ToInt16(buffer, position);
        position = position + 2;
        int mask = BitConverter.ToInt32(buffer, position);
        position = position + 4;
        int nameHeader = 0;
        if ((mask & StatusCodes.MaskOf(PropertyId.FontFace)) != 0)
        {
            nameHeader = BitConverter.ToInt32(buffer, position);
            position = position + 4;
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.FontEffects)) != 0)
        {
            int effects = BitConverter.ToInt32(buffer, position);
            position = position + 4;
            // Effects bits are 1 bold, 2 italic, 4 single underline and 8 strikeout, so a value of
            // 5 gives bold and underline only. When bit 4 is clear, the underline is left as it
            // was.
            font.SetBold((effects & 1) != 0);
            font.SetItalic((effects & 2) != 0);
            if ((effects & 4) != 0)
            {
                font.SetUnderline(TextAlignment.Single);
            }
            font.SetStrikeout((effects & 8) != 0);
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.FontHeight)) != 0)
        {
            font.SetHeight(BitConverter.ToInt32(buffer, position));
            position = position + 4;
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.FontCharset)) != 0)
        {
            font.SetCharset(buffer[position]);
            position = position + 1;
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.FontPitchAndFamily)) != 0)
        {
            font.SetPitchAndFamily(buffer[position]);
            position = position + 1;
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.TextAlign)) != 0)
        {
            // Text alignment lies in the font block but is stored on the element data, not on the
            // font.
            element.Data.TextAlign = buffer[position];
            position = position + 1;
        }
        if ((mask & StatusCodes.MaskOf(PropertyId.FontWeight)) != 0)
        {
            position = position + StatusCodes.Align(position - blockStart, 2);
            font.SetWeight(BitConverter.ToInt16(buffer, position));
            position = position + 2;
        }
        // The face name text starts on a 4-byte boundary from the block start.
        position = position + StatusCodes.Align(position - blockStart, 4);
        if ((mask & StatusCodes.MaskOf(PropertyId.FontFace)) != 0)
        {
            font.SetName(ReadPackedString(buffer, ref position, blockStart, nameHeader));
        }
        blockStart += 4 + size;
    }
}
