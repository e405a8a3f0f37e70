    /// <summary>
    /// Bundles unrelated internal helpers: a command that captures a colour value and an anchor
    /// point, a map from field boundary nodes to their fields, a label key compared by text and
    /// index, a stack of level boundaries searched by binary search, a writer for a custom XML
    /// part's properties, a parser for text form field settings, a key material holder with
    /// character encoders, a visitor that adds a stroke-filled copy of each shape, and a detector
    /// of stacked, edge-aligned line groups. Each class keeps its own state and none shares fields
    /// with another. Order matters in places: NodeRange5 takes its base level from the first
    /// EnterWithValue, SettingsParser hands the form field to the reader only after every child
    /// setting is read, and LineGroupDetector accepts a group only after alignment, density, row or
    /// column, and gap checks all pass.
    /// </summary>
    internal sealed class PointCommand : AbstractBase
    {
        private ColorValue currentSelection;
        private System.Drawing.PointF anchorPoint;
        public PointCommand()
        {
        }
        /// <summary>
        /// Takes both values from the object aghx() returns, overwriting whatever an earlier load
        /// stored, so the getters report the state as of the most recent load.
        /// </summary>
        protected override void LoadSelectionState()
        {
            SetCurrentSelection(aghx().clye());
            SetAnchorPoint(aghx().clyj());
        }
        public ColorValue GetCurrentSelection()
        {
            return currentSelection;
        }
        private void SetCurrentSelection(ColorValue value)
        {
            currentSelection = value;
        }
        public System.Drawing.PointF GetAnchorPoint()
        {
            return anchorPoint;
        }
        private void SetAnchorPoint(System.Drawing.PointF value)
        {
            anchorPoint = value;
        }
    }
    /// <summary>
    /// Builds a dictionary from one kind of field boundary node to the field that owns it, so a
    /// caller holding a start, separator or end node can look up its field.
    /// </summary>
    internal sealed class FieldSeparatorMap : FieldCollector
    {
        /// <summary>
        /// With no argument, the map is keyed by each field's start node.
        /// </summary>
        internal FieldSeparatorMap() : this(ZenbeMex.NodeType.FieldStart)
        {
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.NodeType nodeType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.Dictionary<ZenbeMex.Node, ZenbeMex.Fields.Field> fieldsByNode = new System.Collections.Generic.Dictionary<ZenbeMex.Node, ZenbeMex.Fields.Field>();
        internal FieldSeparatorMap(ZenbeMex.NodeType nodeType)
        {
            this.nodeType = nodeType;
        }
        /// <summary>
        /// Returns the live dictionary and not a snapshot, so entries that IndexField adds later
        /// show up through the returned reference.
        /// </summary>
        internal System.Collections.Generic.IDictionary<ZenbeMex.Node, ZenbeMex.Fields.Field> GetFieldsByNode()
        {
            return fieldsByNode;
        }
        /// <summary>
        /// Runs once per field; cjeb() supplies the current field. The indexer assignment means a
        /// node reached twice keeps the last field stored and no duplicate-key exception is thrown.
        /// </summary>
        protected override void IndexField()
        {
            switch (nodeType)
            {
                case ZenbeMex.NodeType.FieldStart:
                    fieldsByNode[(ZenbeMex.Node)cjeb().Start] = cjeb();
                    return;
                // A field with no separator is skipped, so a separator-keyed map only holds fields
                // that have one.
                case ZenbeMex.NodeType.FieldSeparator:
                    if (cjeb().Separator != null)
                    {
                        fieldsByNode[(ZenbeMex.Node)cjeb().Separator] = cjeb();
                        return;
                    }
                    break;
                case ZenbeMex.NodeType.FieldEnd:
                    fieldsByNode[cjeb().End] = cjeb();
                    return;
                // Any node type other than the three boundary kinds fails here, the first time a
                // field is indexed, not in the constructor.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
    /// <summary>
    /// Key whose equality depends only on its text and index; the position passed to the base is
    /// ignored by Equals and GetHashCode.
    /// </summary>
    internal sealed class PositionedLabelKey : ObjectRecord
    {
        private readonly int index;
        public PositionedLabelKey(System.Drawing.PointF position, string text, int index) : base(position, text)
        {
            this.index = index;
        }
        /// <summary>
        /// Text is compared ordinally, so case or culture differences make keys unequal; for
        /// example the same text with index 0 and index 1 gives two distinct keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PositionedLabelKey;
            if (other == null)
                return false;
            return string.Equals(other.dgqv(), dgqv(), System.StringComparison.Ordinal) && index == other.index;
        }
        /// <summary>
        /// Hashes only the text, which stays consistent with Equals because equal keys always have
        /// equal text; keys differing only by index land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return dgqv().GetHashCode();
        }
    }
    internal abstract class ArrayBase
    {
        protected internal ArrayShape shape;
        protected internal int depth;
        protected internal ArrayBase(ArrayShape shape, int depth)
        {
            this.shape = shape;
            this.depth = depth;
        }
        /// <summary>
        /// Read once when the type is initialised and shared by every subclass, so all of them use
        /// the platform's line break.
        /// </summary>
        protected internal static readonly string NewLine = System.Environment.NewLine;
    }
    internal static class CustomXmlWriter
    {
        /// <summary>
        /// Writes a root element carrying the part's id and a namespace attribute picked by
        /// isStrict, then a container holding one child element per schema, then finishes the
        /// document. A part with no schemas still gets an empty container.
        /// </summary>
        internal static void WriteCustomXmlPart(ZenbeMex.Markup.CustomXmlPart part, XmlDocumentWriter writer, bool isStrict)
        {
            writer.WriteRootStart(StringTable.cgza(1247777323));
            writer.WriteAttribute(StringTable.cgza(1247777308), part.Id);
            writer.WriteAttribute(StringTable.cgza(1247777292), NamespaceRegistry.GetPartName(OpenXmlNamespace.CustomXml, isStrict));
            writer.WriteStartElement(StringTable.cgza(1247777277));
            // Schemas are written in the order the part lists them, each as its own child element
            // with the schema string as an attribute value.
            foreach (string schema in part.Schemas)
            {
                writer.WriteStartElement(StringTable.cgza(1247777249));
                writer.WriteAttribute(StringTable.cgza(1247777238), schema);
                writer.WriteEndElement(StringTable.cgza(1247777249));
            }
            writer.WriteEndElement(StringTable.cgza(1247777277));
            writer.FinishDocument();
        }
    }
    /// <summary>
    /// Keeps a sorted run of level boundaries plus a list of values; the first entry is a base
    /// level and each later one starts a span that runs up to the next boundary, so with levels 0,
    /// 5, 10 the spans are 0 to 5 and 5 to 10.
    /// </summary>
    internal class NodeRange5
    {
        private readonly IndexList levels = IndexList.djhq();
        private readonly System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
        public NodeRange5()
        {
        }
        public int GetBaseLevel()
        {
            // Reads the first boundary with no count check, so it needs at least one entry in
            // levels.
            return levels[0];
        }
        public int GetTopLevel()
        {
            // Returns 0 instead of failing when no levels have been pushed yet.
            if (levels.djhx() > 0)
                return levels[levels.djhx() - 1];
            return 0;
        }
        public void SetTopLevel(int level)
        {
            // Overwrites the last boundary in place, so it needs a non-empty stack.
            levels[levels.djhx() - 1] = level;
        }
        public int GetDepth()
        {
            return levels.djhx();
        }
        public int GetValueCount()
        {
            return values.Count;
        }
        /// <summary>
        /// Only the very first call stores baseLevel; later calls ignore it and just push, so the
        /// base is set once until Reset.
        /// </summary>
        public int EnterWithValue(int baseLevel, int level, object value)
        {
            if (levels.djhx() == 0)
                levels.djhr(baseLevel);
            return PushValue(level, value);
        }
        /// <summary>
        /// Returns the new value's position, which GetValue and PopValueAt accept; after the first
        /// EnterWithValue there is one more level than values, so value i lines up with level i
        /// plus one.
        /// </summary>
        public int PushValue(int level, object value)
        {
            levels.djhr(level);
            values.Add(value);
            return values.Count - 1;
        }
        /// <summary>
        /// Adds a boundary without a value, so levels and values no longer line up one past each
        /// other after this call.
        /// </summary>
        public void PushLevel(int level)
        {
            levels.djhr(level);
        }
        public void PopValueAt(int index)
        {
            levels.djhq(index);
            values.RemoveAt(index);
        }
        public void Reset()
        {
            levels.djhr();
            values.Clear();
        }
        /// <summary>
        /// Looks up the span holding level, not only an exact start. When level lies outside every
        /// span it falls back to the last span's index, and it throws if fewer than two levels
        /// exist.
        /// </summary>
        public int FindPreviousLevel(int level)
        {
            int index = SearchLevel(level, false);
            if (index < 0)
            {
                if (levels.djhx() > 1)
                    index = levels.djhx() - 2;
                else
                    throw new System.InvalidOperationException(StringTable.cgza(1247035814));
            }
            return index;
        }
        /// <summary>
        /// Valid means at least one full span, that is two boundaries, and a base that is not
        /// negative.
        /// </summary>
        public bool IsValidState()
        {
            if (levels.djhx() < 2)
                return false;
            if (levels[0] < 0)
                return false;
            return true;
        }
        /// <summary>
        /// Asks for an exact start match; despite the name nothing is inserted, a miss just returns
        /// the bitwise complement of the slot where level would go.
        /// </summary>
        public int FindOrInsertLevel(int level)
        {
            return SearchLevel(level, true);
        }
        public int FindLevelIndex(int level)
        {
            // Delegates to the level list's own search, so its result does not come from
            // SearchLevel.
            return levels.djhs(level);
        }
        /// <summary>
        /// Throws unless level equals the start of an existing span; with levels 0, 5, 10, level 5
        /// returns 1 and level 7 throws.
        /// </summary>
        public int RequireLevel(int level)
        {
            int index = FindOrInsertLevel(level);
            if (index < 0)
                throw new System.InvalidOperationException(StringTable.cgza(1247035814));
            return index;
        }
        /// <summary>
        /// Scans linearly for the first boundary at or above level; when none qualifies the cursor
        /// gets int.MaxValue for both its index and its level.
        /// </summary>
        public SequenceCursor LocateLevel(int level)
        {
            for (int i = 0; i < levels.djhx(); i++)
                if (levels[i] >= level)
                    return new SequenceCursor(this, i, levels[i]);
            return new SequenceCursor(this, int.MaxValue, int.MaxValue);
        }
        public int GetLevel(int index)
        {
            return levels[index];
        }
        public void SetLevel(int index, int level)
        {
            levels[index] = level;
        }
        public object GetValue(int index)
        {
            return values[index];
        }
        public override string ToString()
        {
            return levels.ToString();
        }
        /// <summary>
        /// Binary search over spans formed by adjacent boundaries, so the last index a span can
        /// start at is count minus two. Inside a span it returns the span index if level is the
        /// start or exactMatch is false; otherwise it returns the complement of low.
        /// </summary>
        private int SearchLevel(int level, bool exactMatch)
        {
            int low = 0;
            int high = levels.djhx() - 1;
            // Drops high by one more so that mid + 1 below is always a valid index.
            high--;
            while (low <= high)
            {
                int mid = (low + high) >> 1;
                int start = levels[mid];
                int end = levels[mid + 1];
                if (level < start)
                    high = mid - 1;
                else if (level >= end)
                    low = mid + 1;
                else
                {
                    if (level == start)
                        return mid;
                    if (!exactMatch)
                        return mid;
                    // Trace with levels 0, 5, 10 and level 7: mid 0 sends low to 1, mid 1 holds 7;
                    // exactMatch false returns 1, exactMatch true returns ~1, which is -2.
                    return ~low;
                }
            }
            // Reached when level falls outside every span; with levels 0, 5, 10 and level 12, low
            // ends at 2 and the result is ~2, which is -3.
            return ~low;
        }
    }
    /// <summary>
    /// Holds a key, an IV and an iteration count behind virtual accessors, and offers static
    /// helpers that turn character arrays into byte arrays in several ways.
    /// </summary>
    internal abstract class BlockCipherBase
    {
        protected byte[] key;
        protected byte[] iv;
        protected int iterationCount;
        protected BlockCipherBase()
        {
        }
        public abstract ICipherParameters2 CreateFromName(string p0, int p1);
        public abstract ICipherParameters2 CreateFromNameAndOffset(string p0, int p1, int p2);
        public abstract ICipherParameters2 CreateFromIndex(int p0);
        /// <summary>
        /// Both arrays must be non-null or ArgumentNullException is thrown before any field
        /// changes; the iteration count is stored as given with no range check.
        /// </summary>
        public virtual void SetKeyMaterial(byte[] key, byte[] iv, int iterationCount)
        {
            if (key == null)
                throw new System.ArgumentNullException(StringTable.cgza(1246145717));
            if (iv == null)
                throw new System.ArgumentNullException(StringTable.cgza(1246145698));
            // The stored arrays are whatever ByteUtil.bxfv returns for the inputs, and the getters
            // pass the stored arrays through the same call.
            this.key = ByteUtil.bxfv(key);
            this.iv = ByteUtil.bxfv(iv);
            this.iterationCount = iterationCount;
        }
        public virtual byte[] GetKey()
        {
            return ByteUtil.bxfv(key);
        }
        public virtual byte[] GetIv()
        {
            return ByteUtil.bxfv(iv);
        }
        public virtual int GetIterationCount()
        {
            return iterationCount;
        }
        /// <summary>
        /// Null and empty input both give a zero-length array; anything else goes to the ASCII
        /// encoder.
        /// </summary>
        public static byte[] EncodeCharsCompact(char[] chars)
        {
            if (chars == null || chars.Length < 1)
                return new byte[0];
            return AsciiEncoder.CharsToBytes(chars);
        }
        /// <summary>
        /// Same empty handling as EncodeCharsCompact, but the work is done by a different encoder
        /// method.
        /// </summary>
        public static byte[] EncodeCharsPadded(char[] chars)
        {
            if (chars == null || chars.Length < 1)
                return new byte[0];
            return AsciiEncoder.CharsToUtf8Bytes(chars);
        }
        /// <summary>
        /// Calls EncodeCharsBigEndian with terminateEmpty false, so empty input gives zero bytes
        /// while non-empty input still gets the two trailing bytes.
        /// </summary>
        public static byte[] EncodeCharsWithNul(char[] chars)
        {
            return EncodeCharsBigEndian(chars, false);
        }
        /// <summary>
        /// Encodes as big-endian UTF-16 into an array two bytes longer than needed; new arrays
        /// start zeroed, so the last two bytes are always 0. For the chars "AB" that is 4 data
        /// bytes plus 2, giving 6.
        /// </summary>
        public static byte[] EncodeCharsBigEndian(char[] chars, bool terminateEmpty)
        {
            if (chars == null || chars.Length < 1)
            {
                // For null or empty input, terminateEmpty picks between an empty array and a
                // two-byte array of zeros.
                if (!terminateEmpty)
                    return new byte[0];
                return new byte[2];
            }
            byte[] bytes = new byte[System.Text.Encoding.BigEndianUnicode.GetByteCount(chars) + 2];
            System.Text.Encoding.BigEndianUnicode.GetBytes(chars, 0, chars.Length, bytes, 0);
            return bytes;
        }
    }
    /// <summary>
    /// Visitor that builds a new group in which every visited shape is followed by a copy filled
    /// with a given stroke style and stretched and shifted by the shape's stroke width.
    /// </summary>
    internal sealed class OutlinedShapeDecorator : NodeVisitor2
    {
        private readonly GroupShape4 group;
        private readonly StrokeStyle stroke;
        private readonly System.Drawing.RectangleF bounds;
        /// <summary>
        /// The group is created here with a null argument and filled only by ApplyStyle, so it is
        /// empty until a source group is visited.
        /// </summary>
        private OutlinedShapeDecorator(StrokeStyle stroke, System.Drawing.RectangleF bounds)
        {
            this.stroke = stroke;
            this.bounds = bounds;
            group = new GroupShape4(null);
        }
        /// <summary>
        /// Each call uses a fresh decorator, so output groups never share shapes added by earlier
        /// calls.
        /// </summary>
        internal static GroupShape4 AttachShape(GroupShape4 source, StrokeStyle stroke, System.Drawing.RectangleF bounds)
        {
            var decorator = new OutlinedShapeDecorator(stroke, bounds);
            source.Accept(decorator);
            return decorator.group;
        }
        /// <summary>
        /// For each shape, the copy is filled with the stroke style and loses its stroke, then
        /// mapped from bounds onto a rectangle grown by the width that eiai() gives on the shape's
        /// fill, with the left and top kept. A shape with no fill uses width 0.
        /// </summary>
        public override void ApplyStyle(DrawingShape shape)
        {
            DrawingShape outline = shape.CloneShape();
            outline.SetFill(stroke);
            outline.SetStroke(null);
            float strokeWidth = 0f;
            if (shape.GetFill() != null)
                strokeWidth = shape.GetFill().eiai();
            System.Drawing.RectangleF rect = bounds;
            float height = rect.Height + strokeWidth;
            rect = bounds;
            float width = rect.Width + strokeWidth;
            rect = bounds;
            float left = rect.X;
            rect = bounds;
            // With bounds at 10, 20, size 100 by 50, and width 4, the target rectangle is at 10,
            // 20, size 104 by 54.
            AffineMatrix matrix = AffineMatrix.CreateRectMapping(bounds, new System.Drawing.RectangleF(left, rect.Y, width, height));
            float halfStroke = strokeWidth / 2f;
            // Prepends a shift of minus half the width on both axes, 2 in the example above, so
            // the growth is split across both sides of the shape.
            matrix.Translate(- halfStroke, - halfStroke, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            outline.Transform(matrix);
            // The original goes in before its outline, so when the group is drawn in order the
            // outline comes after the shape.
            group.bwow(shape);
            group.bwow(outline);
        }
    }
    internal static class SettingsParser
    {
        /// <summary>
        /// Reads the child settings of one form field element, matching names by length, then first
        /// character, then a full compare, so most names are compared against one candidate at
        /// most.
        /// </summary>
        internal static void ParseSettings(TokenReader3 reader, LoadContext context)
        {
            var formField = new TextFormFieldData();
            // Loops while aaux still finds a child of the element named by that table entry; each
            // iteration handles one child.
            while (reader.aaux(StringTable.cgza(1247652765)))
            {
                string name = reader.aavj();
                // Every path that matches a setting uses continue; a null name or any unmatched
                // name drops through to ReportFormattingLoss below.
                if (name != null)
                    switch (name.Length)
                    {
                        case 10:
                            switch (name[0])
                            {
                                case 'c':
                                    if (name == StringTable.cgza(1247654931))
                                    {
                                        formField.SetCalcOnExit(reader.ReadBoolValue());
                                        continue;
                                    }
                                    break;
                                case 'e':
                                    if (name == StringTable.cgza(1247654914))
                                    {
                                        formField.SetDefaultText(reader.ReadCurrentValue());
                                        continue;
                                    }
                                    break;
                                case 's':
                                    if (name == StringTable.cgza(1247652849))
                                    {
                                        // The flag is switched on first and only an attribute
                                        // equal to the table value switches it back off, so the
                                        // element alone enables it.
                                        formField.SetExitMacroEnabled(true);
                                        // Walks the element's attributes; names other than the two
                                        // compared here are skipped without any loss report.
                                        while (reader.aavb())
                                        {
                                            string attribute = reader.aavj();
                                            if (attribute == StringTable.cgza(1247136171))
                                            {
                                                formField.SetExitMacroEnabled(reader.aavm() == StringTable.cgza(1247207609));
                                                continue;
                                            }
                                            if (attribute == StringTable.cgza(1247260259))
                                            {
                                                formField.SetHelpText(reader.aavm());
                                                continue;
                                            }
                                        }
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 9:
                            switch (name[0])
                            {
                                case 'e':
                                    if (name == StringTable.cgza(1247652832))
                                    {
                                        formField.SetEntryMacro(reader.ReadCurrentValue());
                                        continue;
                                    }
                                    break;
                                case 't':
                                    if (name == StringTable.cgza(1247652816))
                                    {
                                        ParseTextInput(reader, formField);
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 8:
                            switch (name[0])
                            {
                                case 'c':
                                    if (name == StringTable.cgza(1247652785))
                                    {
                                        ParseCheckBox(reader, formField, context);
                                        continue;
                                    }
                                    break;
                                case 'h':
                                    if (name == StringTable.cgza(1247652800))
                                    {
                                        // Follows the same pattern as the length-10 branch:
                                        // enabled by presence, then possibly turned off by an
                                        // attribute.
                                        formField.SetEntryMacroEnabled(true);
                                        while (reader.aavb())
                                        {
                                            string attribute = reader.aavj();
                                            if (attribute == StringTable.cgza(1247136171))
                                            {
                                                formField.SetEntryMacroEnabled(reader.aavm() == StringTable.cgza(1247207609));
                                                continue;
                                            }
                                            if (attribute == StringTable.cgza(1247260259))
                                            {
                                                formField.SetExitMacro(reader.aavm());
                                                continue;
                                            }
                                        }
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 4:
                            if (name == StringTable.cgza(1247144043))
                            {
                                formField.SetBookmarkName(reader.ReadCurrentValue());
                                continue;
                            }
                            break;
                        case 7:
                            if (name == StringTable.cgza(1247654945))
                            {
                                formField.SetEnabled(reader.ReadBoolValue());
                                continue;
                            }
                            break;
                        case 6:
                            if (name == StringTable.cgza(1247652770))
                            {
                                ParseDropDown(reader, formField);
                                continue;
                            }
                            break;
                    }
                // Unknown or null setting names are reported rather than rejected, and the loop
                // goes on with the next child.
                reader.ReportFormattingLoss();
            }
            // Runs only after every child has been read, so the reader gets the fully populated
            // form field.
            reader.PushContainer(formField);
        }
        /// <summary>
        /// Reads the children of one nested element into the form field, reporting any name it does
        /// not recognise.
        /// </summary>
        private static void ParseTextInput(TokenReader3 reader, TextFormFieldData formField)
        {
            while (reader.aaux(StringTable.cgza(1247652816)))
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1247652744))
                {
                    formField.SetMaxLength(reader.ReadIntValue());
                    continue;
                }
                if (name == StringTable.cgza(1247136171))
                {
                    // The raw string is turned into the text form field type through EnumTextMaps
                    // before it is stored.
                    formField.SetType(EnumTextMaps.ParseTextFormFieldType(reader.ReadCurrentValue()));
                    continue;
                }
                if (name == StringTable.cgza(1246931041))
                {
                    formField.SetStatusText(reader.ReadCurrentValue());
                    continue;
                }
                if (name == StringTable.cgza(1247652728))
                {
                    formField.SetFormatString(reader.ReadCurrentValue());
                    continue;
                }
                reader.ReportFormattingLoss();
            }
        }
        /// <summary>
        /// Reads another nested element; the first match both sets the fill-in flag to false and
        /// stores a width read through ReadLeftIndent with the load context.
        /// </summary>
        private static void ParseCheckBox(TokenReader3 reader, TextFormFieldData formField, LoadContext context)
        {
            while (reader.aaux(StringTable.cgza(1247652785)))
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1247183844))
                {
                    formField.SetFillInEnabled(false);
                    formField.SetMaxWidth(reader.ReadLeftIndent(context));
                    continue;
                }
                if (name == StringTable.cgza(1247652715))
                {
                    formField.SetFillInEnabled(reader.ReadBoolValue());
                    continue;
                }
                if (name == StringTable.cgza(1246931041))
                {
                    formField.SetReadonly(reader.ReadBoolValue());
                    continue;
                }
                if (name == StringTable.cgza(1247103030))
                {
                    formField.SetLocked(reader.ReadBoolValue());
                    continue;
                }
                reader.ReportFormattingLoss();
            }
        }
        /// <summary>
        /// Reads size, spacing and list items; every item child is appended, so repeated items keep
        /// document order and duplicates stay.
        /// </summary>
        private static void ParseDropDown(TokenReader3 reader, TextFormFieldData formField)
        {
            while (reader.aaux(StringTable.cgza(1247652770)))
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1246931041))
                {
                    formField.SetWidth(reader.ReadIntValue());
                    continue;
                }
                if (name == StringTable.cgza(1247652708))
                {
                    formField.SetSpacing(reader.ReadIntValue());
                    continue;
                }
                if (name == StringTable.cgza(1247652695))
                {
                    formField.DropDownItems().Add(reader.ReadCurrentValue());
                    continue;
                }
                reader.ReportFormattingLoss();
            }
        }
    }
    internal sealed partial class LineGroupDetector : LineGroupingBase
    {
        /// <summary>
        /// Passes both edge lists and the input straight to the base class; no checks or work
        /// happen here.
        /// </summary>
        internal LineGroupDetector(EdgeList primaryEdges, EdgeList secondaryEdges, EntryInput input) : base(primaryEdges, secondaryEdges, input)
        {
        }
        /// <summary>
        /// Finds runs of three or more entries from bpqo() that share left and right edges within
        /// tolerance, then keeps each run that TryAddGroup accepts. Fewer than two entries give an
        /// empty list.
        /// </summary>
        internal ShapeList2 FindAlignedGroups(float minValue, float maxValue, float tolerance)
        {
            if (bpqo().Count < 2)
                return new ShapeList2();
            var groups = new ShapeList2();
            // Tracks entries already taken into a run, so no entry can start a new run once it is
            // used; it stays marked even if that run is later rejected.
            var used = new bool[bpqo().Count];
            var group = new EdgeList();
            for (var i = 0; i < bpqo().Count; i++)
            {
                EntryNodeValue first = bpqo()[i];
                // Only entries whose emhk() lies in the closed range from minValue to maxValue and
                // that are not yet used may start a run.
                if (!(first.emhk() < minValue) && !(first.emhk() > maxValue) && !used[i])
                {
                    group.Clear();
                    for (int j = i + 1; j < bpqo().Count; j++)
                    {
                        EntryNodeValue next = bpqo()[j];
                        // Later entries below minValue are skipped and the scan goes on; maxValue
                        // is not checked for them.
                        if (next.emhk() < minValue)
                            continue;
                        // The run ends at the first entry whose left or right edge differs from
                        // the first entry's by more than tolerance; with tolerance 1 and a first
                        // left edge of 10, a left edge of 10.5 passes and 12 ends the run.
                        if (System.Math.Abs(next.emhc() - first.emhc()) > tolerance || System.Math.Abs(next.emhd() - first.emhd()) > tolerance)
                            break;
                        // Spans the next entry's left and right edges, from the first entry's y
                        // value down to the next entry's, and asks enpo whether that area allows
                        // the run to continue; a false answer ends the scan.
                        System.Drawing.RectangleF between = System.Drawing.RectangleF.FromLTRB(next.emhc(), first.emhb(), next.emhd(), next.emhb());
                        if (!enpo(between))
                            break;
                        group.Add(next);
                        used[j] = true;
                    }
                    // The run holds only entries after the first, so at least two of them means at
                    // least three aligned entries in all.
                    if (group.Count >= 2)
                    {
                        EntryNodeValue last = group[group.Count - 1];
                        TryAddGroup(first, last, groups, tolerance);
                    }
                }
            }
            return groups;
        }
        /// <summary>
        /// Checks the entries a query returned: none counts as aligned, and exactly one fails.
        /// Otherwise the first one's emhd() must be below the midpoint of the two y values, its
        /// emhc() must be within tolerance of top's y, and every other entry must match its emhc()
        /// and emhd() within tolerance.
        /// </summary>
        private bool AreEdgesAligned(EntryNodeValue top, EntryNodeValue bottom, EdgeList edges, float tolerance)
        {
            if (edges.Count == 0)
                return true;
            if (edges.Count > 1 && edges[0].emhd() < (bottom.emhb() + top.emhb()) / 2f && System.Math.Abs(edges[0].emhc() - top.emhb()) <= tolerance)
            {
                for (int i = 1; i < edges.Count; i++)
                {
                    if (System.Math.Abs(edges[0].emhc() - edges[i].emhc()) > tolerance || System.Math.Abs(edges[0].emhd() - edges[i].emhd()) > tolerance)
                        return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only when every element touching the area lies inside it grown by 0.3 on each side
        /// and at least ten such elements exist; any element that crosses that border returns false
        /// at once.
        /// </summary>
        private bool HasDenseContent(System.Drawing.RectangleF area)
        {
            var contained = new System.Collections.Generic.List<System.Drawing.RectangleF>();
            System.Drawing.RectangleF inflated = System.Drawing.RectangleF.Inflate(area, 0.3f, 0.3f);
            foreach (TransformedElement element in bpqq().bebz())
            {
                System.Drawing.RectangleF clip = element.GetClipBoundsOrDefault();
                // Elements that only touch the area's edge or lie fully outside are ignored, since
                // all four comparisons are strict.
                if (clip.Right <= area.Left || (clip.Left >= area.Right || clip.Bottom <= area.Top) || clip.Top >= area.Bottom)
                    continue;
                if (clip.Left >= inflated.Left && clip.Right <= inflated.Right && clip.Top >= inflated.Top && clip.Bottom <= inflated.Bottom)
                {
                    contained.Add(clip);
                    continue;
                }
                return false;
            }
            return contained.Count >= 10;
        }
        /// <summary>
        /// Allowed gap is half of bpqq().bebt(); with a value of 20 the limit is 10. A gap wider
        /// than that passes only if HasDenseContent holds for the strip it covers.
        /// </summary>
        private bool AreGapsFilled(System.Drawing.RectangleF area, EdgeList edges)
        {
            float maxGap = bpqq().bebt() * 0.5f;
            if (edges.Count > 0)
            {
                float lastY = System.Linq.Enumerable.Last(edges).emhb();
                float firstY = edges[0].emhb();
                // Checks the strip from the area's top to the first entry and the strip from the
                // last entry to the bottom; for example with a top of 100 and a first y of 105 the
                // gap is 5, which passes with a limit of 10.
                if (firstY - area.Top > maxGap && !HasDenseContent(new System.Drawing.RectangleF(area.X, area.Y, area.Width, firstY - area.Top)) || area.Bottom - lastY > maxGap && !HasDenseContent(new System.Drawing.RectangleF(area.X, lastY, area.Width, area.Bottom - lastY)))
                    return false;
                // Then checks each strip between neighbouring entries; y values of 112 and 130
                // give a gap of 18, so with a limit of 10 that strip must be dense. An empty list
                // skips every check and passes.
                for (int i = 1; i < edges.Count; i++)
                {
                    float currentY = edges[i].emhb();
                    float previousY = edges[i - 1].emhb();
                    System.Drawing.RectangleF gap = new System.Drawing.RectangleF(area.X, previousY, area.Width, currentY - previousY);
                    if (currentY - previousY > maxGap && !HasDenseContent(gap))
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the acceptance checks in order, cheapest first, and returns at the first failure,
        /// so a group is added only when all pass.
        /// </summary>
        private void TryAddGroup(EntryNodeValue top, EntryNodeValue bottom, ShapeList2 groups, float tolerance)
        {
            // Queries bpqp() with a left and right band widened by tolerance around top's edges
            // and a vertical window between the two y values, using twice the tolerance there.
            EdgeList inner = bpqp().befp(top.emhc() - tolerance, top.emhd() + tolerance, float.MinValue, bottom.emhb() - tolerance * 2f, top.emhb() + tolerance * 2f, float.MaxValue, 0f);
            if (!AreEdgesAligned(top, bottom, inner, tolerance))
                return;
            // Left and top come from the top entry and right and bottom from the bottom entry.
            System.Drawing.RectangleF bounds = System.Drawing.RectangleF.FromLTRB(top.emhc(), top.emhb(), bottom.emhd(), bottom.emhb());
            if (!HasDenseContent(bounds))
                return;
            // Rows are entries from bpqo() within the bounds widened by twice the tolerance
            // vertically and by the tolerance sideways; columns come from bpqp() within the bounds
            // narrowed sideways by twice the tolerance and near both the top and bottom edges.
            EdgeList rows = bpqo().befp(bounds.Top - tolerance * 2f, bounds.Bottom + tolerance * 2f, bounds.Left - tolerance, bounds.Right + tolerance, bounds.Left - tolerance, bounds.Right + tolerance, 0f);
            EdgeList columns = bpqp().befp(bounds.Left + tolerance * 2f, bounds.Right - tolerance * 2f, bounds.Top - tolerance, bounds.Top + tolerance, bounds.Bottom - tolerance, bounds.Bottom + tolerance, 0f);
            // At least one row or column must be found, otherwise no group is added.
            if (!(System.Linq.Enumerable.Any(rows) || System.Linq.Enumerable.Any(columns)))
                return;
            if (!AreGapsFilled(bounds, rows))
                return;
            // A different overload of bpqo takes the bounds, the tolerance and true; its result
            // goes into the new layout together with the rows and columns.
            EdgeList contained = bpqo(bounds, tolerance, true);
            // The layout is built with null in two slots and NaN as its last argument, next to the
            // top and bottom entries, the bounds and the three lists.
            groups.Add(new ShapeLayout5(null, top, null, bottom, bounds, rows, columns, contained, float.NaN));
        }
    }
