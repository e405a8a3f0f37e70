/*
 * Reads one WHIP token at a time from an IWhipDataReader and turns it into an empty drawing
 * object. WhipReader.ReadFrom first consumes a six-byte header. On later calls it runs a small
 * state machine: skip whitespace, read one opcode byte, then read the rest of any extended token
 * into a shared byte buffer. CreateObject dispatches on the token kind and on the buffer or tag to
 * build the matching DwfWhipObject subclass, and returns null for tokens it skips. WriteTo hands
 * the position saved at the token's start back to the reader. WhipRecordHeader packs a kind,
 * category, flag and extended value into one 32-bit word, and reads that word, a size and seven
 * Records from a BinaryReader.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;


/// <summary>
/// Holds the state of the current token. ReadFrom fills tag, buffer, tokenKind and the saved start
/// position, and CreateObject and WriteTo read them back, so ReadFrom must run first for each
/// token.
/// </summary>
class WhipReader
{
    /// <summary>
    /// Text of the current token: the six header bytes on the first call, the single opcode byte
    /// once it is read, or the opcode byte plus name characters once a delimiter ends a named
    /// token.
    /// </summary>
    private string tag;
    /// <summary>
    /// Number of bytes of the current token held in buffer; reset to one each time an opcode byte
    /// is read.
    /// </summary>
    private int bufferLength;
    /// <summary>
    /// Step ReadFrom has reached. The steps are tested with separate ifs rather than else-if, so
    /// one call normally falls through every step to Done.
    /// </summary>
    private WhipParseState parseState;
    private ObjectKind tokenKind;
    /// <summary>
    /// Holds the reader position taken when a new token begins, not a byte count; WriteTo passes it
    /// to reader.SetOffset.
    /// </summary>
    private int objectLength;

    /// <summary>
    /// After '{', a binary token has six more bytes (these two plus the four below). CreateObject
    /// takes its opcode from buffer[5] and buffer[6].
    /// </summary>
    private readonly static int ExtendedOpcodeSize = 0x2;
    private readonly static int ExtendedSizeLength = 0x4;
    /// <summary>
    /// Longest allowed token, counting its first byte; ReadFrom throws once a forty-first byte is
    /// stored.
    /// </summary>
    private readonly static int MaxTokenLength = 0x28;
    private readonly static byte NullByte = Convert.ToByte('\0');
    /// <summary>
    /// Sized 42 bytes. It holds a 40-byte token plus the zero written at buffer[bufferLength], and
    /// also the seven bytes of a binary token.
    /// </summary>
    private byte[] buffer = new byte[MaxTokenLength + ExtendedOpcodeSize];

    public WhipReader()
    {
        // Start position is zero until the first token is read.
        SetObjectLength(0);
    }

    internal WhipParseState GetParseState() => parseState;

    private void SetParseState(WhipParseState state) => parseState = state;

    internal ObjectKind GetTokenKind() => tokenKind;

    private void SetTokenKind(ObjectKind kind) => tokenKind = kind;

    public int GetObjectLength() => objectLength;

    private void SetObjectLength(int length) => objectLength = length;

    public string GetTag() => tag;

    public byte[] GetBuffer() => buffer;

    /// <summary>
    /// Advances through the token states for one token. The first call on a reader that is not yet
    /// complete instead reads the six-byte header and accepts it only if it equals one of two
    /// resource strings; any other header throws ImageLoadException. The nested flag decides how
    /// bytes other than '(', '{' and ')' are read: as the start of an unknown named token when
    /// nested, or as a complete one-byte opcode at top level.
    /// </summary>
    public void ReadFrom(IWhipDataReader reader, bool nested)
    {
        if (!reader.IsComplete())
        {
            // Header bytes are also copied to buffer[0..5], so buffer matches tag here too.
            var header = reader.ReadBytes(6);
            Array.Copy(header, 0, buffer, 0, header.Length);
            tag = Encoding.Default.GetString(header);

            // The header is compared as decoded text. A match is marked ExtendedAscii, so
            // CreateObject dispatches it by tag like any named token.
            if (tag == ResourceStrings2.GetString(-923393673) || tag == ResourceStrings2.GetString(-923393670))
            {
                SetTokenKind(ObjectKind.ExtendedAscii);
                SetParseState(WhipParseState.Done);
            }
            else
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923366600));
            }

            // Once complete is set, every later call skips this header branch and reads ordinary
            // tokens.
            reader.SetComplete(true);
            return;
        }

        // A fresh token starts only from Done or Initial. Its start position is saved here so
        // WriteTo can return to it.
        if (GetParseState() == WhipParseState.Done || GetParseState() == WhipParseState.Initial)
        {
            SetParseState(WhipParseState.PositionStored);
            SetObjectLength(reader.GetPosition());
        }

        if (GetParseState() == WhipParseState.PositionStored)
        {
            // Whitespace between tokens belongs to no token, so it is skipped before the opcode
            // byte is taken.
            reader.SkipWhitespace();

            SetParseState(WhipParseState.ReadingOpcode);
        }

        if (GetParseState() == WhipParseState.ReadingOpcode)
        {
            // The opcode byte stays at buffer[0] and counts as the token's first byte, so named
            // tokens keep their opening '(' in tag.
            var bytes = reader.ReadBytes(0x1);
            buffer[0] = bytes[0];
            bufferLength = 0x1;

            tag = Encoding.Default.GetString(bytes);

            // Convert.ToChar maps the byte straight to U+0000..U+00FF, so byte values above 0x7F
            // are compared as Latin-1 characters in the switches.
            var opcode = Convert.ToChar(buffer[0]);

            if (opcode == '(')
            {
                SetTokenKind(ObjectKind.ExtendedAscii);

                // For '(' the reader's ReadSize runs before the name characters are gathered.
                reader.ReadSize();

                SetParseState(WhipParseState.ReadingBody);
            }
            else if (opcode == '{')
            {
                // A '{' token has no name: its fixed six-byte binary part is read in the body
                // step.
                SetTokenKind(ObjectKind.ExtendedBinary);

                SetParseState(WhipParseState.ReadingBody);
            }
            else if (opcode == ')')
            {
                // A ')' is accepted only in a nested read. There the byte goes to
                // reader.WriteBytes and CreateObject returns null for ClosingParenthesis; at top
                // level it throws.
                if (nested)
                {
                    SetTokenKind(ObjectKind.ClosingParenthesis);
                    reader.WriteBytes(bytes);
                    SetParseState(WhipParseState.Done);
                    return;
                }

                throw new Exception(ResourceStrings2.GetString(-923366625));
            }
            else
            {
                // Inside a group, any other byte starts a named token gathered like a '(' token
                // but kinded UnknownToken, for which CreateObject returns null. At top level it is
                // a complete one-byte opcode.
                if (nested)
                {
                    SetTokenKind(ObjectKind.UnknownToken);
                    SetParseState(WhipParseState.ReadingBody);
                }
                else
                {
                    SetTokenKind(ObjectKind.SingleByte);
                    SetParseState(WhipParseState.Done);
                    return;
                }
            }
        }

        if (GetParseState() == WhipParseState.ReadingBody)
        {
            // Binary tokens store the six bytes in buffer[1..6] and finish at once; no delimiter
            // is looked for.
            if (GetTokenKind() == ObjectKind.ExtendedBinary)
            {
                var bytes = reader.ReadBytes(ExtendedOpcodeSize + ExtendedSizeLength);
                for (var index = 0; index < bytes.Length; index++)
                {
                    buffer[0x1 + index] = bytes[index];
                }

                SetParseState(WhipParseState.Done);
                return;
            }

            // Name characters are gathered one byte at a time until a delimiter. A byte that is
            // neither a token character nor a delimiter, such as '{' or any byte above 'z',
            // throws.
            while (true)
            {
                var bytes = reader.ReadBytes(0x1);
                if (IsTokenChar(bytes[0]))
                {
                    // The byte is stored before the limit test. With 40 bytes already held, the
                    // 41st is written at buffer[40] and then the throw fires, so at most 40 bytes
                    // reach a delimiter.
                    buffer[bufferLength++] = bytes[0];
                    if (bufferLength <= MaxTokenLength)
                    {
                        continue;
                    }
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }
                else if (IsDelimiter(bytes[0]))
                {
                    SetParseState(WhipParseState.Done);

                    // The zero marks the token's end in buffer. The decode below still covers the
                    // whole buffer, so Substring trims it: '(' followed by "Abc" gives
                    // bufferLength 4 and tag "(Abc".
                    buffer[bufferLength] = NullByte;
                    tag = Encoding.Default.GetString(buffer).Substring(0x0, bufferLength);

                    // The delimiter is passed to reader.WriteBytes instead of being stored, so it
                    // is never part of the tag.
                    reader.WriteBytes(bytes);
                    return;
                }
                else
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }
            }
        }
    }

    /// <summary>
    /// Builds an empty object for the token ReadFrom just read. ExtendedAscii tokens are matched by
    /// tag[1], the character after '(', and then by the full tag. SingleByte tokens are matched by
    /// the opcode byte, and ExtendedBinary tokens by the 16-bit opcode in buffer. Unmatched tags
    /// under a listed letter, skipped tags and other kinds return null; unlisted first letters
    /// throw.
    /// </summary>
    public virtual DwfWhipObject CreateObject(WhipStyleContext context)
    {
        switch (GetTokenKind())
        {
            case ObjectKind.ExtendedAscii:
                // A tag "(Xyz" has tag[1] == 'X'. No case lists it, so it reaches default and
                // throws.
                switch (tag[0x1])
                {
                    case 'A':
                        if (tag == ResourceStrings2.GetString(-923366198))
                        {
                            return new TrimmedStringObject();
                        }
                        break;
                    case 'V':
                        if (tag == ResourceStrings2.GetString(-923366180))
                        {
                            return new DwfWhipViewPort();
                        }
                        if (tag == ResourceStrings2.GetString(-923366228))
                        {
                            return new LogicalBoxAttribute();
                        }
                        break;
                    case 'W':
                        if (tag == ResourceStrings2.GetString(-923393673) || tag == ResourceStrings2.GetString(-923393670))
                        {
                            return new WhipVersionObject();
                        }
                        break;
                    case 'B':
                        if (tag == ResourceStrings2.GetString(-923366224))
                        {
                            return new MaterialIndexObject();
                        }
                        break;
                    case 'C':
                        if (tag == ResourceStrings2.GetString(-923366258))
                        {
                            // The draw state flag picks DwfWhipFilledEllipse or an unfilled type.
                            // The same test is made for the 'E' ellipse tag and the one-byte
                            // ellipse opcodes.
                            if (context.GetDrawState().IsFlagSet())
                            {
                                return new DwfWhipFilledEllipse();
                            }
                            return new DwfWhipEllipse();
                        }
                        if (tag == ResourceStrings2.GetString(-923366256))
                        {
                            return new DwfWhipContourSet((int[])null);
                        }
                        if (tag == ResourceStrings2.GetString(-923366303))
                        {
                            return new IndexedColorAttribute();
                        }
                        if (tag == ResourceStrings2.GetString(-923366284))
                        {
                            // Reads the version of the context's first object, so that object must
                            // be present before a palette tag is built.
                            return new PaletteAttribute(context.GetFirstObject().GetVersion());
                        }
                        if (tag == ResourceStrings2.GetString(-923366332))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923366315))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923366363))
                        {
                            // Tags that break here, like the matched ones under 'L' and 'T', pass
                            // through the outer break to the final return null, so they produce no
                            // object.
                            break;
                        }
                        if (tag == ResourceStrings2.GetString(-923366352))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923366385))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923366384))
                        {
                            return new PairedStringsObject();
                        }
                        break;
                    case 'D':
                        if (tag == ResourceStrings2.GetString(-923393673))
                        {
                            return new WhipVersionObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365903))
                        {
                            return new WhipStringAttribute();
                        }
                        if (tag == ResourceStrings2.GetString(-923365938))
                        {
                            return new DwfWhipDataObject();
                        }
                        break;
                    case 'E':
                        if (tag == ResourceStrings2.GetString(-923365925))
                        {
                            if (context.GetDrawState().IsFlagSet())
                            {
                                return new DwfWhipFilledEllipse();
                            }
                            return new DwfWhipEllipse();
                        }
                        if (tag == ResourceStrings2.GetString(-923365972))
                        {
                            return new DwfStringRecord();
                        }
                        if (tag == ResourceStrings2.GetString(-923365953))
                        {
                            return new MaterializedWhipObject2();
                        }
                        if (tag == ResourceStrings2.GetString(-923366001))
                        {
                            return new DwfWhipEmbeddedImage();
                        }
                        break;
                    case 'F':
                        if (tag == ResourceStrings2.GetString(-923366040))
                        {
                            return new DwfWhipFont();
                        }
                        if (tag == ResourceStrings2.GetString(-923366020))
                        {
                            return new ModelAttribute();
                        }
                        if (tag == ResourceStrings2.GetString(-923366071))
                        {
                            return new DwfStringAttribute();
                        }
                        break;
                    case 'G':
                        if (tag == ResourceStrings2.GetString(-923366108))
                        {
                            return new DwfWhipGouraudPolytriangle();
                        }
                        if (tag == ResourceStrings2.GetString(-923366091))
                        {
                            // Format 0xc equals binary opcode 12, which the ExtendedBinary branch
                            // also maps to DwfWhipPNGGroup4Image.
                            return new DwfWhipPNGGroup4Image{Format = 0xc};
                        }
                        break;
                    case 'I':
                        if (tag == ResourceStrings2.GetString(-923366129))
                        {
                            return new LogicalPointBlock();
                        }
                        if (tag == ResourceStrings2.GetString(-923366114))
                        {
                            // Format 0 lies outside the 2 to 8 range that the binary branch gives
                            // to DwfWhipImage.
                            return new DwfWhipImage{Format = 0x0};
                        }
                        break;
                    case 'K':
                        if (tag == ResourceStrings2.GetString(-923365663))
                        {
                            return new TrimmedStringObject();
                        }
                        break;
                    case 'L':
                        if (tag == ResourceStrings2.GetString(-923365647))
                        {
                            return new DwfWhipLayer();
                        }
                        if (tag == ResourceStrings2.GetString(-923365692) || tag == ResourceStrings2.GetString(-923365679))
                        {
                            break;
                        }
                        if (tag == ResourceStrings2.GetString(-923365717))
                        {
                            return new DwfWhipLineWeight();
                        }
                        if (tag == ResourceStrings2.GetString(-923365703))
                        {
                            return new DwfWhipLineStyle();
                        }
                        break;
                    case 'M':
                        if (tag == ResourceStrings2.GetString(-923365752))
                        {
                            return new PairedStringsObject();
                        }
                        break;
                    case 'N':
                        if (tag == ResourceStrings2.GetString(-923365781))
                        {
                            return new DwfBoxObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365766))
                        {
                            return new DwfStringAttribute2();
                        }
                        break;
                    case 'P':
                        if (tag == ResourceStrings2.GetString(-923365810))
                        {
                            return new DwfWhipPageHeader();
                        }
                        if (tag == ResourceStrings2.GetString(-923365794))
                        {
                            return new FlaggedWhipObject();
                        }
                        break;
                    case 'S':
                        if (tag == ResourceStrings2.GetString(-923365390))
                        {
                            return new PairedStringsObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365427))
                        {
                            return new PairedStringsObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365465))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365455))
                        {
                            return new TrimmedStringObject();
                        }
                        break;
                    case 'T':
                        if (tag == ResourceStrings2.GetString(-923365486))
                        {
                            return new DwfWhipText();
                        }
                        if (tag == ResourceStrings2.GetString(-923365530) || tag == ResourceStrings2.GetString(-923365516) || tag == ResourceStrings2.GetString(-923365566))
                        {
                            break;
                        }
                        if (tag == ResourceStrings2.GetString(-923365540))
                        {
                            return new TrimmedStringObject();
                        }
                        if (tag == ResourceStrings2.GetString(-923365585))
                        {
                            return new TrimmedStringObject();
                        }
                        break;
                    case 'U':
                        if (tag == ResourceStrings2.GetString(-923365620))
                        {
                            return new DwfWhipAttributeList();
                        }
                        if (tag == ResourceStrings2.GetString(-923365615))
                        {
                            return new DwfWhipGroup();
                        }
                        break;
                    case 'H':
                    case 'J':
                    case 'O':
                    case 'Q':
                    case 'R':
                    default:
                        // Letters with no named tokens, and any other character, throw.
                        throw new Exception(ResourceStrings2.GetString(-923369307));
                }
                // Reached only when a letter's tags fail to match or match a skipped tag; it falls
                // to return null.
                break;

            case ObjectKind.SingleByte:
                // One-byte opcodes are matched on the raw byte, in both cases and with their
                // control-character forms.
                var opcode = Convert.ToChar(buffer[0]);
                switch (opcode)
                {
                    case 'C':
                    case 'c':
                    case '\u0003':
                        return new IndexedColorAttribute();
                    case 'E':
                    case 'e':
                    case 'R':
                    case 'r':
                    case '\u0012':
                    case '\u0092':
                        // With the flag set these opcodes build the filled ellipse; otherwise they
                        // build DwfWhipOutlineEllipse.
                        if (context.GetDrawState().IsFlagSet())
                        {
                            return new DwfWhipFilledEllipse();
                        }
                        return new DwfWhipOutlineEllipse();
                    case 'F':
                    case 'f':
                        return new MaterializationMarkerAttribute();
                    case 'V':
                    case 'v':
                        return new FlagAttribute();
                    case 'x':
                    case '\u0018':
                        return new DwfWhipText();
                    case '\u0017':
                        return new DwfWhipLineWeight();
                    case 'l':
                    case '\u000C':
                    case 'L':
                        return new DwfWhipPolyline();
                    case '\u00AC':
                        return new DwfWhipLayer();
                    case 'P':
                    case 'p':
                    case '\u0010':
                        // With the flag set a polygon opcode builds DwfWhipPolygon; otherwise it
                        // is read as a polyline.
                        if (context.GetDrawState().IsFlagSet())
                        {
                            return new DwfWhipPolygon();
                        }
                        return new DwfWhipPolyline();
                    case 'T':
                    case 't':
                    case '\u0014':
                        return new DwfWhipPolytriangle();
                    case '\u0006':
                        return new DwfWhipFont();
                    case 'O':
                        return new LogicalPointObject();
                    case 'k':
                    case '\u000B':
                        return new DwfWhipContourSet((int[])null);
                    case 'n':
                    case 'N':
                    case '\u000E':
                        return new DwfStringAttribute2();
                    case '\u0007':
                    case 'g':
                    case 'G':
                        return new DwfWhipGouraudPolytriangle();
                    case '\u0011':
                    case 'q':
                        return new DwfWhipGouraudPolyline();
                    case '\u008D':
                    case 'M':
                    case 'm':
                        // Marker opcodes build DwfWhipPolymarker only when the first object's
                        // version is below 601. From 601 on they return null like unknown opcodes.
                        if (context.GetFirstObject().GetVersion() < 601)
                        {
                            return new DwfWhipPolymarker();
                        }
                        return null;
                    default:
                        return null;
                }

            case ObjectKind.ExtendedBinary:
                // The opcode is little-endian in buffer[5] and buffer[6]. For example
                // buffer[5]=0x3E and buffer[6]=0x01 give 0x013E = 318, an embedded image.
                int code = buffer[0x6] << 8 | buffer[0x5];
                switch (code)
                {
                    case 1:
                        return new PaletteAttribute(context.GetFirstObject().GetVersion());
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        return new DwfWhipImage{Format = code};
                    case 9:
                    case 12:
                    case 13:
                        return new DwfWhipPNGGroup4Image{Format = code};
                    case 16:
                    case 17:
                    case 291:
                        return new WhipIndexObject(code);
                    case 318:
                        return new DwfWhipEmbeddedImage();
                    case 352:
                        return new IndexedEntryObject();
                    default:
                        // Opcodes 335 through 350 share DwfWhipCompositeObject, which keeps the
                        // code. Any other unlisted opcode becomes EndMarkerObject rather than
                        // null.
                        if (code >= 335 && code <= 350)
                        {
                            return new DwfWhipCompositeObject(code);
                        }
                        return new EndMarkerObject();
                }
        }
        // ClosingParenthesis and UnknownToken kinds reach here and yield null.
        return null;
    }

    /// <summary>
    /// Passes the position saved when the current token began to reader.SetOffset. The value
    /// changes only when ReadFrom starts a new token.
    /// </summary>
    public void WriteTo(IWhipDataReader reader)
    {
        reader.SetOffset(GetObjectLength());
    }

    /// <summary>
    /// True for '!' (0x21) through 'z' (0x7A) except '(' and ')'. Space, control bytes, '{', '|',
    /// '}', '~' and every byte above 0x7A are rejected.
    /// </summary>
    private static bool IsTokenChar(byte value)
    {
        var ch = Convert.ToChar(value);

        if (ch >= '!')
        {
            if (ch <= 'z' && ch != '(' && ch != ')')
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// CharClassifier whitespace or either parenthesis ends a name. IsTokenChar excludes
    /// parentheses, so the two tests never both hold for one byte.
    /// </summary>
    private static bool IsDelimiter(byte value) => CharClassifier.IsWhitespace(value) || Convert.ToChar(value) == '(' || Convert.ToChar(value) == ')';
}

/// <summary>
/// Fixed-layout header: one packed 32-bit word, a 32-bit size and seven Records, read in that order
/// by Read.
/// </summary>
struct WhipRecordHeader
{
    /// <summary>
    /// Packed fields: bits 0-3 are kind, bits 4-7 category, bit 8 flag and bits 9-31 the extended
    /// value. For example 0x325 gives kind 5, category 2, flag 1 and extended 1.
    /// </summary>
    private uint bits;
    public uint size;

    public Record Value1;
    public Record Value2;
    public Record Value3;
    public Record Value4;
    public Record Value5;
    public Record Value6;
    public Record Value7;

    public uint GetKind() => bits & 0xF;

    /// <summary>
    /// Each setter clears only its own bits and masks its argument, so oversized values are
    /// truncated. SetKind(0x13) stores 3 and leaves the other fields unchanged.
    /// </summary>
    public void SetKind(uint kind) => bits = (bits & ~0xFu) | (kind & 0xF);

    public uint GetCategory() => (bits & 0xF0) >> 4;

    public void SetCategory(uint category) => bits = (bits & ~0xF0u) | ((category << 4) & 0xF0);

    public uint GetFlag() => (bits & 0x100) >> 8;

    public void SetFlag(uint flag) => bits = (uint)((bits & ~0x100) | (flag << 8 & 0x100));

    /// <summary>
    /// The extended value is the top 23 bits; SetExtendedBits drops any bits of its argument that
    /// would shift past bit 31.
    /// </summary>
    public uint GetExtendedBits() => (bits & ~0x1FFu) >> 9;

    public void SetExtendedBits(uint value) => bits = (0x1FF & bits) | (value << 9 & ~0x1FFu);

    /// <summary>
    /// Fills this struct from the stream: two little-endian uint32 values, as BinaryReader reads
    /// them, then the seven Records in field order, so the stream layout must match exactly.
    /// Returns a copy of the filled struct.
    /// </summary>
    public WhipRecordHeader Read(BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        this.size = reader.ReadUInt32();

        Value1 = new Record().ReadFrom(reader);
        Value2 = new Record().ReadFrom(reader);
        Value3 = new Record().ReadFrom(reader);
        Value4 = new Record().ReadFrom(reader);
        Value5 = new Record().ReadFrom(reader);
        Value6 = new Record().ReadFrom(reader);
        Value7 = new Record().ReadFrom(reader);

        return this;
    }
}
