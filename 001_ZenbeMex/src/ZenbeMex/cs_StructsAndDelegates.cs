/*
 * Groups several helpers that work independently of one another. A mutable value-type state record
 * carries binding fields, and its methods clear parts of them or track which tracked sources were
 * marked. An index walks a chain of fixed-size blocks in a binary stream and keys the entries it
 * finds by name. A base class handles unmanaged ANSI strings and pointer arrays. A text reader
 * turns lines into paragraphs, using per-parser history to link list items. A table codec reads
 * and writes a glyph-name table and remaps it to a new glyph order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenbeMex
{
    /// <summary>
    /// Auto layout lets the runtime order the fields. Because this is a struct, callers must change
    /// it through a variable, field or ref; calling these methods on a copy leaves the original as
    /// it was.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ParseState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BindingSource Source;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BindingState Kind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsReady;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte[] Buffer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public object Context;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Position;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public object State;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public CallState PrimaryTarget;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public LookupTable4 Lookup;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool HasData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BindingContext2 StartNode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BindingContext2 EndNode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BindingMode Selector;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public CallState SecondaryTarget;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Depth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FormatInfo Format;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public OutputSink Sink;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Nullable<SchemaContext> Limit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BitArray SetBits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDirty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsComplete;

        /// <summary>
        /// Only BindingMode.Alias selects SecondaryTarget; every other mode, including the default
        /// value, yields PrimaryTarget.
        /// </summary>
        public CallState GetActiveTarget() { return Selector != BindingMode.Alias ? PrimaryTarget : SecondaryTarget; }

        /// <summary>
        /// Keeps Source and Text but drops the buffer and the sink's data, unlike ResetAll, which
        /// leaves Sink alone and also clears Source and Text.
        /// </summary>
        public void ClearSource()
        {
            Sink.Data = null;
            Buffer = null;
            Kind = BindingState.Uninitialized;
        }

        public void ResetAll()
        {
            Source = null;
            Buffer = null;
            Text = null;
            Kind = BindingState.Uninitialized;
        }

        public void ClearText()
        {
            Text = null;
            Kind = BindingState.Uninitialized;
        }

        /// <summary>
        /// This check and IsEnumerable read PrimaryTarget directly, so Selector has no effect on
        /// them, and PrimaryTarget must be set.
        /// </summary>
        public bool IsDictionary() { return PrimaryTarget.GetCollectionKind() == CollectionKind.Dictionary; }

        public bool IsEnumerable() { return PrimaryTarget.GetCollectionKind() == CollectionKind.Enumerable; }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MarkBit(BindingSource source) { if (source.IsTracked()) SetBits[source.GetIndex()] = true; }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void AllocateBits(CallState call) { if (call.GetBitCount() > 0) SetBits = new BitArray(call.GetBitCount()); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void ResetBits(CallState call) { if (call.GetBitCount() > 0 && !BitArrayUtil.AreAllSet(SetBits)) Diagnostics2.Report(call, SetBits); }

        /// <summary>
        /// A null PrimaryTarget passes null for both format arguments instead of throwing.
        /// </summary>
        private string GetDebugString() { return string.Format(StringTable2.Lookup(-2077877439), PrimaryTarget?.Owner.GetName(), PrimaryTarget?.Method.Name); }
    }

    /// <summary>
    /// Immutable once built; ReadFrom is the only way to create one, and lookups are ordinal and
    /// case-sensitive through the dictionary's default comparer.
    /// </summary>
    internal sealed class RecordIndex
    {
        private readonly Dictionary<string, EntryRecord> entries;
        /// <summary>
        /// Counts indexed entries whose names end with either of the two suffixes tested in
        /// ReadFrom.
        /// </summary>
        private readonly int suffixCount;

        private RecordIndex(Dictionary<string, EntryRecord> entries, int suffixCount)
        {
            this.entries = entries;
            this.suffixCount = suffixCount;
        }

        /// <summary>
        /// Blocks are numbered from the reader's position at entry. Skip blocks advance to the next
        /// index in sequence, while table blocks hand over their own next index. A negative index
        /// ends the walk, and an unknown signature aborts it with no partial result.
        /// </summary>
        internal static RecordIndex ReadFrom(BinaryReader reader, ReaderContext2 context)
        {
            EntryRecord entry;
            int blockIndex, count;
            Dictionary<string, EntryRecord> entries = new Dictionary<string, EntryRecord>();
            blockIndex = context.GetFirstBlockIndex();
            long blockStart;
                string signature;
                TableHeader header;
            // The stream must be seekable, because every block is reached by setting Position
            // relative to this origin.
            long origin = reader.BaseStream.Position;
            count = 0;
            while (blockIndex >= 0)
                {
                    // Example: origin 512, block size 4096 and index 2 give a block start of 512 +
                    // 8192 = 8704.
                    blockStart = origin + context.GetBlockSize() * blockIndex;
                    reader.BaseStream.Position = blockStart;
                    signature = new string(reader.ReadChars(4));
                    if (signature == StringTable2.Lookup(-2076320539))
                        {
                            // This signature marks a block to skip. The stream moves to the block
                            // end, and blockIndex moves on to the block that follows.
                            reader.BaseStream.Position += context.GetBlockSize() - 4u;
                            blockIndex++;
                        }
                    else if (signature == StringTable2.Lookup(-2076319982))
                        {
                            header = TableHeader.Read(reader);
                            // Example: a block at 8704 with size 4096 and 96 unused bytes stops
                            // entry reading at 12704; the unused tail is never parsed.
                            long blockEnd = blockStart + context.GetBlockSize() - header.GetUnusedSize();
                            // The bound is checked only between entries, so an entry that starts
                            // before blockEnd is read in full even if it runs past it.
                            while (reader.BaseStream.Position < blockEnd)
                                {
                                    entry = EntryRecord.Read(reader);
                                    // Entries whose names fail the check are still read, which
                                    // keeps the stream aligned, but they are not indexed or
                                    // counted.
                                    if (StringHelper.IsValid(entry.GetName()))
                                        {
                                            // Add throws on a repeated name, including one
                                            // repeated in a later block, which ends the whole
                                            // read.
                                            entries.Add(entry.GetName(), entry);
                                            if (entry.GetName().EndsWith(StringTable2.Lookup(-2076319947), StringComparison.Ordinal) ||
                                                entry.GetName().EndsWith(StringTable2.Lookup(-2076319967), StringComparison.Ordinal))
                                                count++;
                                        }
                                }

                            blockIndex = header.GetNextIndex();
                        }
                    else
                        {
                            throw new InvalidOperationException(StringTable2.Lookup(-2076319985));
                        }
                }

            return new RecordIndex(entries, count);
        }

        internal bool Contains(string name) { return Find(name) != null; }

        /// <summary>
        /// Names that fail the validity check yield null just as absent names do, without reaching
        /// the dictionary.
        /// </summary>
        internal EntryRecord Find(string name)
        {
            EntryRecord entry;
            if (!StringHelper.IsValid(name) || !entries.TryGetValue(name, out entry))
                entry = null;
            return entry;
        }

        internal int GetCount() { return entries.Count; }

        internal int GetSuffixCount() { return suffixCount; }
    }

    internal abstract partial class NativeBinding2
    {
        protected readonly SortedList<string, System.Reflection.MethodInfo> Methods;
        protected readonly Type InterfaceType;
        protected readonly Type TargetType;

        protected abstract IntPtr ResolveSymbol(string name);
        protected abstract object CreateTarget();

        internal abstract void Execute();
        /// <summary>
        /// Starts true; derived classes toggle it through the protected accessors.
        /// </summary>
        private bool enabled = true;

        public NativeBinding2()
        {
        }

        protected bool GetEnabled() { return enabled; }
        protected void SetEnabled(bool value) { enabled = value; }

        /// <summary>
        /// Each byte up to the first zero becomes one char by direct widening, with no code page.
        /// For example, bytes 41 42 00 give "AB". The builder is emptied first, so it holds only
        /// this string afterward, and a missing terminator leaves the loop reading past the
        /// intended data.
        /// </summary>
        protected static void ReadAnsiString(IntPtr pointer, StringBuilder builder)
        {
            if (pointer == IntPtr.Zero)
                throw new ArgumentException(StringTable2.Lookup(-2076531040));
            if (builder == null)
                throw new ArgumentNullException(StringTable2.Lookup(-2076530978));
            builder.Length = 0;
            int offset = 0;
            for (;;)
                {
                    byte value = Marshal.ReadByte(pointer, offset);
                    if (value == 0)
                        break;
                    builder.Append((char)value);
                    ++offset;
                }
        }

        protected static void FreeBuffer(IntPtr pointer) { Marshal.FreeHGlobal(pointer); }

        /// <summary>
        /// Null or empty input returns IntPtr.Zero. Otherwise one pointer slot per string is filled
        /// with a separately allocated string, and the caller releases everything with FreeArray
        /// using values.Length.
        /// </summary>
        protected static IntPtr AllocStringArray(string[] values)
        {
            IntPtr array = IntPtr.Zero;
            if (values != null && values.Length != 0)
                {
                    array = Marshal.AllocHGlobal(values.Length * IntPtr.Size);
                    if (array == IntPtr.Zero)
                        throw new OutOfMemoryException();
                    int i = 0;
                    try
                        {
                            for (i = 0; i < values.Length; ++i)
                                {
                                    IntPtr item = AllocAnsiString(values[i]);
                                    Marshal.WriteIntPtr(array, i * IntPtr.Size, item);
                                }
                        }
                    catch (OutOfMemoryException)
                        {
                            // The slot at i was never written when its allocation threw, so
                            // cleanup starts one below it. For example, a failure at i = 2 frees
                            // slots 1 and 0, then the array, and rethrows.
                            --i;
                            for (; i >= 0; --i)
                                Marshal.FreeHGlobal(Marshal.ReadIntPtr(array, i * IntPtr.Size));
                            Marshal.FreeHGlobal(array);
                            throw;
                        }
                }

            return array;
        }

        /// <summary>
        /// The count must match the number of slots written by AllocStringArray; each string is
        /// freed before the array that holds its pointer.
        /// </summary>
        protected static void FreeArray(IntPtr array, int count)
        {
            for (int i = 0; i < count; ++i)
                Marshal.FreeHGlobal(Marshal.ReadIntPtr(array, i * IntPtr.Size));
            Marshal.FreeHGlobal(array);
        }
    }

    /// <summary>
    /// Lines are read one at a time and classified as empty, separator, list item or normal text.
    /// List items are linked to earlier items of the same numbering parser, through a map that
    /// grows as paragraphs are added.
    /// </summary>
    internal sealed class TextLineReader
    {
        internal TextLineReader(StreamReader reader, Loading.TxtLoadOptions options)
        {
            if (reader == null)
                throw new ArgumentNullException(StringTable2.Lookup(-2076667065));
            this.reader = reader;
            this.options = options;
        }

        /// <summary>
        /// Uses a freshly constructed options object, so default trimming and list settings apply.
        /// </summary>
        internal TextLineReader(StreamReader reader) : this(reader, new Loading.TxtLoadOptions())
        {
        }

        internal ParagraphNode2[] ReadAll() { return ReadAllTracked(null); }

        /// <summary>
        /// The paragraph list is recreated on each call, while itemsByParser keeps list items added
        /// by earlier calls. The loop stops only at BlockEnd, which ReadNextLine returns at end of
        /// stream.
        /// </summary>
        internal ParagraphNode2[] ReadAllTracked(ElementHandler2 handler)
        {
            paragraphs = new List<ParagraphNode2>();
            TextLine line;
            LineKind2 kind;
            for (line = ReadNextLine(handler); line.GetKind() != LineKind2.BlockEnd; line = ReadNextLine(handler))
                {
                    kind = line.GetKind();
                    switch (kind)
                        {
                        case LineKind2.Normal:
                        case LineKind2.ListItem:
                        case LineKind2.EmptyLine:
                        case LineKind2.BlockStart:
                            AddParagraph(line);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                        }
                }

            ParagraphNode2[] result = new ParagraphNode2[paragraphs.Count];
            for (int i = 0; i < paragraphs.Count; i++)
                result[i] = paragraphs[i];
            return result;
        }

        /// <summary>
        /// Progress is reported after every read, including the final one that returns null.
        /// Trimming removes only space characters, never tabs.
        /// </summary>
        private TextLine ReadNextLine(ElementHandler2 handler)
        {
            Loading.TxtTrailingSpacesOptions trailing = options.TrailingSpacesOptions;
            Loading.TxtLeadingSpacesOptions leading = options.LeadingSpacesOptions;
            string line = reader.ReadLine();
            if (handler != null)
                handler.ReportProgress(reader.BaseStream);
            if (line == null)
                return new TextLine(LineKind2.BlockEnd);
            if (trailing == Loading.TxtTrailingSpacesOptions.Trim)
                line = line.TrimEnd(' ');
            if (leading == Loading.TxtLeadingSpacesOptions.Trim)
                line = line.TrimStart(' ');
            string text = line.Trim(' ');
            // A line of only spaces, or an empty line, becomes EmptyLine, while a line holding
            // "\f" stays non-empty because Trim(' ') keeps it.
            if (text == string.Empty)
                {
                    TextLine emptyLine = new TextLine(LineKind2.EmptyLine);
                    MarkPageBreak(line, emptyLine);
                    return emptyLine;
                }

            LineKind2 kind = LineKind2.Normal;
            ListInfo listInfo = null;
            // Separator detection uses the fully trimmed text, so surrounding spaces do not stop
            // "=====" from starting a block.
            if (IsSeparatorLine(text))
                kind = LineKind2.BlockStart;
            int indent = CountIndent(line);
            // With Preserve and any leading indent, the raw line becomes the text, the indent is
            // reported as 0, and list detection is skipped entirely.
            if (leading == Loading.TxtLeadingSpacesOptions.Preserve && indent > 0)
                {
                    // Need to preserve those spaces.
                    text = line;
                    indent = 0;
                }
            else
                {
                    // Just ignore them.
                    text = line.TrimStart(' ');
                    // Separator lines are never tested as list items.
                    if (kind != LineKind2.BlockStart)
                        {
                            listInfo = DetectList(text, indent);
                            if (listInfo != null)
                                {
                                    kind = LineKind2.ListItem;
                                    // Example: text "1.  Item" with marker "1." gives markerEnd 2,
                                    // then 4 after the two spaces, leaving "Item" and adding 4 to
                                    // the indent.
                                    int markerEnd = listInfo.GetMarker().Length;
                                    while (markerEnd < text.Length && text[markerEnd] == ' ')
                                        markerEnd++;
                                    text = text.Remove(0, markerEnd);
                                    indent += markerEnd;
                                }
                        }
                }

            TextLine result = new TextLine(text, indent, kind);
            MarkPageBreak(line, result);
            result.SetListInfo(listInfo);
            return result;
        }

        /// <summary>
        /// Only a form feed as the very last character counts. For example, "abc\f  " sets a page
        /// break only when trailing spaces were trimmed first.
        /// </summary>
        private static void MarkPageBreak(string line, TextLine textLine)
        {
            if (line.Length != 0 && line[line.Length - 1] == '\f')
                textLine.SetPageBreak(true);
        }

        /// <summary>
        /// Spaces add 1 and tabs add 4 until the first other character, so " \t x" gives 1 + 4 + 1
        /// = 6.
        /// </summary>
        private static int CountIndent(string line)
        {
            int indent = 0;
            int i = 0;
            for (bool counting = true; counting && i < line.Length; ++i)
                {
                    if (line[i] == ' ')
                        {
                            ++indent;
                        }
                    else if (line[i] == '\t')
                        {
                            indent += 4;
                        }
                    else
                        {
                            counting = false;
                        }
                }

            return indent;
        }

        /// <summary>
        /// Scans same-parser items from newest to oldest and stops at stopAt. A strict parser
        /// returns the first match at exactly the same indent. A lenient parser keeps the match
        /// with the nearest indent, and on ties the newer item wins because the comparison is
        /// strict. For example, with target indent 4, an older item at 2 beats a newer one at 8.
        /// </summary>
        private ParagraphNode2 FindMatchingItem(ListInfo info, ParagraphNode2 stopAt)
        {
            List<ParagraphNode2> items;
            if (!itemsByParser.TryGetValue(info.GetParser(), out items))
                return null;
            ParagraphNode2 closest = null;
            for (int i = items.Count - 1; i >= 0; i--)
                {
                    ParagraphNode2 item = items[i];
                    if (ReferenceEquals(stopAt, item))
                        break;
                    if (item.GetListInfo() != null && item.GetListInfo().Matches(info))
                        {
                            if (item.GetListInfo().GetParser().IsStrict() && item.GetListInfo().GetIndent() == info.GetIndent())
                                return item;
                            if (item.GetListInfo().GetParser().IsLenient())
                                {
                                    if (closest == null || Math.Abs(item.GetListInfo().GetIndent() - info.GetIndent()) < Math.Abs(
                                            closest.GetListInfo().GetIndent() - info.GetIndent()))
                                        closest = item;
                                }
                        }

                    // Without stopAt, the scan ends after examining a top-level item that starts a
                    // list, so searches do not reach back into earlier lists.
                    if (stopAt == null && item.GetListInfo() != null && item.GetListInfo().GetParentItem() == null && item.GetListInfo().IsStart())
                        break;
                }

            return closest;
        }

        /// <summary>
        /// Only the most recent item of the same parser is considered, and only when the new info
        /// continues it.
        /// </summary>
        private ParagraphNode2 FindLastItem(ListInfo info)
        {
            List<ParagraphNode2> items;
            if (!itemsByParser.TryGetValue(info.GetParser(), out items))
                return null;
            if (items.Count == 0)
                return null;
            ParagraphNode2 last = items[items.Count - 1];
            if (last == null || !info.Continues(last.GetListInfo()))
                return null;
            return last;
        }

        /// <summary>
        /// At least five characters, all equal to a first character of *, -, = or ~. For example,
        /// "=====" qualifies, while "====" and "==-==" do not.
        /// </summary>
        private static bool IsSeparatorLine(string text)
        {
            if (text.Length < 5 || text[0] != '*' && text[0] != '-' && text[0] != '=' && text[0] != '~')
                {
                    return false;
                }

            string value = text;
            for (int i = 0; i < value.Length; ++i)
                {
                    if (value[i] != text[0])
                        {
                            return false;
                        }
                }

            return true;
        }

        /// <summary>
        /// List paragraphs are also appended, in document order, to their parser's list, which
        /// FindLastItem and FindMatchingItem read from the end.
        /// </summary>
        private void AddParagraph(TextLine line)
        {
            ParagraphNode2 paragraph = new ParagraphNode2();
            paragraph.SetText(line.GetText());
            paragraph.SetPageBreak(line.GetPageBreak());
            paragraph.SetListInfo(line.GetListInfo());
            paragraph.SetIndent(line.GetIndent());
            paragraphs.Add(paragraph);
            if (line.GetListInfo() != null)
                {
                    List<ParagraphNode2> items;
                    if (!itemsByParser.TryGetValue(line.GetListInfo().GetParser(), out items))
                        {
                            items = new List<ParagraphNode2>();
                            itemsByParser.Add(line.GetListInfo().GetParser(), items);
                        }

                    items.Add(paragraph);
                }
        }

        /// <summary>
        /// The previous item is found first, then the parent, bounded by whatever parent Detect
        /// already set. A numbered line that neither starts a list nor links to a previous item or
        /// a parent is rejected, so it stays normal text.
        /// </summary>
        private ListInfo DetectList(string text, int indent)
        {
            ListInfo info = ListNumberingDetector.Detect(text, options);
            if (info == null)
                return null;
            info.SetIndent(indent);
            info.SetPreviousItem(FindLastItem(info));
            info.SetParentItem(FindMatchingItem(info, info.GetParentItem()));
            if (info.GetPreviousItem() == null && !info.IsStart() && info.GetParentItem() == null)
                return null;
            return info;
        }

        private readonly Dictionary<NumberParserBase, List<ParagraphNode2>> itemsByParser = new Dictionary<NumberParserBase, List<ParagraphNode2>>();
        private readonly StreamReader reader;
        private readonly Loading.TxtLoadOptions options;
        private List<ParagraphNode2> paragraphs;
    }

    /// <summary>
    /// Header fields are read and written in the same fixed order. Only version 131072 carries
    /// glyph name indices and a name list, where indices 258 through 32767 refer to Names[index −
    /// 258].
    /// </summary>
    internal sealed class CodeTable3 : ByteSerializer2
    {
        internal int Version;
        internal int ItalicAngle;
        internal short UnderlinePosition;
        internal short UnderlineThickness;
        internal int IsFixedPitch;
        internal int Maximum;
        internal int Base;
        internal int Extra;
        internal int Limit;
        internal int GlyphCount;
        internal int[] NameIndices;
        internal IList<string> Names;

        /// <summary>
        /// Writes one length byte and then the ASCII bytes; Encoding.ASCII turns non-ASCII
        /// characters into '?'.
        /// </summary>
        private static void WritePascalString(string value, RecordWriter5 writer)
        {
            if (value.Length > 255)
                throw new InvalidOperationException(StringTable2.Lookup(-2076915055));
            byte[] bytes = Encoding.ASCII.GetBytes(value);
            writer.WriteByte((byte)bytes.Length);
            writer.WriteBytes(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Name reading is bounded by the length given here, counted from the stream position at
        /// entry.
        /// </summary>
        internal CodeTable3(EndianBinaryReader reader, long length)
        {
            long start = reader.BaseStream.Position;
            Version = reader.ReadInt32();
            ItalicAngle = reader.ReadInt32();
            UnderlinePosition = reader.ReadInt16();
            UnderlineThickness = reader.ReadInt16();
            IsFixedPitch = reader.ReadInt32();
            Maximum = reader.ReadInt32();
            Base = reader.ReadInt32();
            Extra = reader.ReadInt32();
            Limit = reader.ReadInt32();
            int version = Version;
            switch (version)
                {
                    case 131072:
                        GlyphCount = reader.ReadUInt16();
                        NameIndices = new int[GlyphCount];
                        int maxIndex = 0;
                        int i;
                        for (i = 0; i < NameIndices.Length; i++)
                            {
                                ushort index = reader.ReadUInt16();
                                NameIndices[i] = index;
                                // Indices above 32767 are stored but left out of the maximum, so
                                // they never enlarge the name list.
                                if (index <= 32767)
                                    maxIndex = Math.Max(index, maxIndex);
                            }

                        // Example: a maximum index of 260 expects 3 names, for 258, 259 and 260. A
                        // maximum below 258, including the initial 0, clamps to 0 names.
                        int nameCount = maxIndex - 258 + 1;
                        nameCount = nameCount < 0 ? 0 : nameCount;
                        Names = new List<string>(nameCount);
                        // Reading also stops at the table end, so Names can hold fewer entries
                        // than expected.
                        for (int nameIndex = 258; nameIndex <= maxIndex && reader.BaseStream.Position < start + length; nameIndex++)
                            {
                                Names.Add(ReadPascalString(reader));
                            }

                        break;
                    case 65536:
                        break;
                    case 196608:
                        break;
                    // Any unrecognised version is replaced by 196608, with nothing more read, so a
                    // later WriteTo emits only the header.
                    default:
                        Version = 196608;
                        break;
                }
        }

        /// <summary>
        /// Versions other than the three accepted ones throw. Because Version is a public field,
        /// this happens only for values assigned after construction.
        /// </summary>
        internal override void WriteTo(RecordWriter5 writer)
        {
            writer.WriteInt32(Version);
            writer.WriteInt32(ItalicAngle);
            writer.WriteInt16(UnderlinePosition);
            writer.WriteInt16(UnderlineThickness);
            writer.WriteInt32(IsFixedPitch);
            writer.WriteInt32(Maximum);
            writer.WriteInt32(Base);
            writer.WriteInt32(Extra);
            writer.WriteInt32(Limit);
            int version = Version;
            switch (version)
                {
                    case 131072:
                        writer.WriteInt16(GlyphCount);
                        foreach (int index in NameIndices)
                            {
                                writer.WriteInt16(index);
                            }

                        for (int i = 0; i < Names.Count; i++)
                            WritePascalString(Names[i], writer);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable2.Lookup(-2076915132));
                    case 65536:
                    case 196608:
                        break;
                }
        }

        /// <summary>
        /// The four fields are zeroed before the version check, so they are cleared even when the
        /// default branch throws.
        /// </summary>
        internal void ResetAndParse(IndexedList2<int> mapping)
        {
            Maximum = 0;
            Base = 0;
            Extra = 0;
            Limit = 0;
            switch (Version)
                {
                    case 131072:
                        ReorderGlyphs(mapping);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable2.Lookup(-2076915132));
                    case 65536:
                    case 196608:
                        break;
                }
        }

        /// <summary>
        /// Builds a new index array sized by the mapping and addresses it by new glyph, so each new
        /// index must lie below the mapping count. Custom names are copied in mapping order and
        /// renumbered from 258. For example, the first custom name met, at old index 260, becomes
        /// 258, and two glyphs sharing a name each get their own copy.
        /// </summary>
        private void ReorderGlyphs(IndexedList2<int> mapping)
        {
            int[] indices = new int[mapping.GetCount()];
            List<string> names = new List<string>();
            for (int i = 0; i < mapping.GetCount(); i++)
                {
                    int oldGlyph = mapping.GetOldIndex(i);
                    int newGlyph = mapping.GetNewIndex(i);
                    int nameIndex;
                    // Old glyphs past GlyphCount get index 0.
                    nameIndex = oldGlyph < GlyphCount ? NameIndices[oldGlyph] : 0;
                    if (nameIndex < 258 || nameIndex > 32767)
                        {
                            indices[newGlyph] = (ushort)nameIndex;
                            continue;
                        }

                    int customIndex = nameIndex - 258;
                    // Indices pointing past the names that were actually read fall back to 0.
                    if (customIndex >= Names.Count)
                        {
                            indices[newGlyph] = 0;
                            continue;
                        }

                    string name = Names[customIndex];
                    names.Add(name);
                    int newCustomIndex = names.Count - 1;
                    indices[newGlyph] = (ushort)(newCustomIndex + 258);
                }

            // The count is truncated to 16 bits, matching how it is written.
            GlyphCount = (ushort)mapping.GetCount();
            NameIndices = indices;
            Names = names;
        }

        /// <summary>
        /// Example: at position 1000 in a 1010-byte stream, a length byte of 20 reads only the
        /// remaining 10 bytes.
        /// </summary>
        private static string ReadPascalString(EndianBinaryReader reader)
        {
            int length = reader.ReadUInt8();
            if (reader.BaseStream.Position + length > reader.BaseStream.Length)
                length = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
            byte[] bytes = reader.ReadBytes(length);
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
