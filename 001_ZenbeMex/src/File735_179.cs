/// <summary>
/// Holds several unrelated helpers. FormFieldWriter emits form-field markup through the RTF writer
/// that a RtfDocumentWriter4 supplies: it writes a header destination, then keyword and destination
/// pairs whose names come from StringTable2, and closes destinations in the order it opened them.
/// BlockTransform64 buffers exactly 64 input bytes, mixes them through forty keyed Transform calls
/// with a fixed word shuffle between rounds, and writes 32 output bytes before resetting.
/// StringOrderComparer adapts StringHelper.Compare to IComparer&lt;string&gt;, LoadContext bundles
/// the reader and settings shared during a load, and CompositeNode5 keeps an ordered child list
/// whose members get this node as their parent.
/// </summary>
internal sealed class FormFieldWriter {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly RtfDocumentWriter4 documentWriter;
    internal FormFieldWriter(RtfDocumentWriter4 writer) {
        documentWriter = writer;
    }
    /// <summary>
    /// Emits an opening destination, two boolean keywords carrying first and then second, and a
    /// further destination, each as a separate writer call. How a false value is rendered is left
    /// to the WriteKeyword overload.
    /// </summary>
    internal void WriteBoolFlags(bool first, bool second) {
        documentWriter.GetRtfWriter().WriteDestination(StringTable2.Lookup(-2076620960));
        documentWriter.GetRtfWriter().WriteKeyword(StringTable2.Lookup(-2076610563), first);
        documentWriter.GetRtfWriter().WriteKeyword(StringTable2.Lookup(-2076610611), second);
        documentWriter.GetRtfWriter().WriteDestination(StringTable2.Lookup(-2076641074));
    }
    /// <summary>
    /// Writes the flags block with the second flag always false. The code text follows inside its
    /// own StartGroup/EndGroup pair, so the font written for it is scoped to that group.
    /// </summary>
    internal void WriteFieldCode(string code, FontProperties font, bool flag) {
        WriteBoolFlags(flag, false);
        documentWriter.GetRtfWriter().StartGroup();
        documentWriter.GetParagraphWriter().WriteFont(font, true);
        documentWriter.GetRtfWriter().WriteText(code);
        documentWriter.GetRtfWriter().EndGroup();
    }
    /// <summary>
    /// Closes one open destination and opens another with the same lookup key that
    /// WriteOptionalBlock uses. The new destination is left open for the caller to close.
    /// </summary>
    internal void WriteEmptyField() {
        documentWriter.GetRtfWriter().CloseDestination();
        documentWriter.GetRtfWriter().WriteDestination(StringTable2.Lookup(-2076620916));
    }
    /// <summary>
    /// Always makes two outer CloseDestination calls. When skip is false, an empty destination is
    /// opened and closed at once between them.
    /// </summary>
    internal void WriteOptionalBlock(bool skip) {
        documentWriter.GetRtfWriter().CloseDestination();
        if (!skip) {
            documentWriter.GetRtfWriter().WriteDestination(StringTable2.Lookup(-2076620916));
            documentWriter.GetRtfWriter().CloseDestination();
        }
        documentWriter.GetRtfWriter().CloseDestination();
    }
    /// <summary>
    /// Writes one form field's data block. Keywords, the name, help and status destinations, and
    /// the macro destinations are written for every type, followed by settings specific to the
    /// field's Type. When the field has default text, the whole block sits in a group that first
    /// sets the result font.
    /// </summary>
    internal void WriteFormField(ZenbeMex.Fields.FormField formField) {
        Emitter emitter = documentWriter.GetRtfWriter();
        FormFieldData data = formField.GetFormFieldData();
        int i;
        ZenbeMex.Fields.FieldType fieldType;
        bool hasDefaultText = StringHelper.IsValid(data.GetDefaultText());
        if (hasDefaultText) {
            emitter.StartGroup();
            FontProperties font = formField.GetFontProperties(FontSlot.Result);
            documentWriter.GetParagraphWriter().WriteFont(font);
        }
        emitter.WriteDestination(StringTable2.Lookup(-2076641027));
        emitter.WriteKeyword(StringTable2.Lookup(-2076614223), System.Convert.ToInt32(formField.GetFieldKind()));
        emitter.WriteKeyword(StringTable2.Lookup(-2076614146), data.GetOwnHelp());
        emitter.WriteKeyword(StringTable2.Lookup(-2076614163), data.GetOwnStatus());
        // The keyword carries the negation of Enabled, so an enabled field writes false here.
        emitter.WriteKeyword(StringTable2.Lookup(-2076614237), !data.GetEnabled());
        emitter.WriteKeyword(StringTable2.Lookup(-2076614644), data.GetCalculateOnExit());
        emitter.WriteDestination(StringTable2.Lookup(-2076641054), data.GetName());
        emitter.WriteDestination(StringTable2.Lookup(-2076640494), data.GetHelpText());
        emitter.WriteDestination(StringTable2.Lookup(-2076640506), data.GetStatusText());
        emitter.WriteDestination(StringTable2.Lookup(-2076640470), data.GetEntryMacro());
        emitter.WriteDestination(StringTable2.Lookup(-2076640418), data.GetExitMacro());
        emitter.WriteKeyword(StringTable2.Lookup(-2076614612), FormFieldSerializer.GetFieldDataCode(data, formField.GetFieldKind()));
        fieldType = formField.Type;
        // Switches on formField.Type, not on the GetFieldKind value written above. Any Type other
        // than the three form types throws InvalidOperationException after the common keywords are
        // already emitted, with the destination and any group still open.
        switch (fieldType) {
        case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            emitter.WriteKeyword(StringTable2.Lookup(-2076614193), System.Convert.ToInt32(data.GetTextInputType()));
            emitter.WriteKeyword(StringTable2.Lookup(-2076614628), data.GetMaxLength());
            emitter.WriteDestination(StringTable2.Lookup(-2076640445), data.GetDefaultText());
            emitter.WriteDestination(StringTable2.Lookup(-2076640400), data.GetTextFormat());
            break;
        case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            // The keyword holds the negation of the auto-size flag, and the explicit size is
            // written whether or not auto-size is on.
            emitter.WriteKeyword(StringTable2.Lookup(-2076640410), !data.GetCheckBoxSizeAuto());
            emitter.WriteKeyword(StringTable2.Lookup(-2076614561), data.GetCheckBoxSize());
            // Checked state is written as 1 or 0. The same lookup key is reused for the drop-down
            // default index.
            emitter.WriteKeyword(StringTable2.Lookup(-2076614596), data.GetDefaultChecked() ? 1 : 0);
            break;
        case ZenbeMex.Fields.FieldType.FieldFormDropDown:
            // With an empty item list nothing type-specific is written, not even the default
            // index. With three items, the marker keyword, the default index and then three item
            // destinations are written in list order.
            if (data.GetDropDownItems().Count > 0) {
                emitter.WriteKeyword(StringTable2.Lookup(-2076640361));
                emitter.WriteKeyword(StringTable2.Lookup(-2076614596), data.GetDefaultDropDownIndex());
                for (i = 0; i < data.GetDropDownItems().Count; i++) {
                    emitter.WriteDestination(StringTable2.Lookup(-2076640325), data.GetDropDownItems()[i]);
                }
            }
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076780466));
        }
        // Closes the destination opened by the field header; this is reached for all three
        // accepted types.
        emitter.CloseDestination();
        // Must mirror the StartGroup above. Testing the saved flag, rather than querying the data
        // again, keeps both decisions identical so the groups stay balanced.
        if (hasDefaultText) {
            emitter.EndGroup();
        }
    }
}
/// <summary>
/// Accumulates exactly one 64-byte block. DoFinal refuses to run until the write position is
/// exactly 64, then computes and resets.
/// </summary>
internal sealed class BlockTransform64 : HashTransformBase {
    private readonly byte[] buffer;
    /// <summary>
    /// Next free index into buffer, ranging from 0 to 64; Reset returns it to 0.
    /// </summary>
    private int position;
    public BlockTransform64() {
        buffer = new byte[64];
        position = 0;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string AlgorithmName() {
        return StringTable2.Lookup(-2077999318);
    }
    public override int BlockSize() {
        return 64;
    }
    /// <summary>
    /// Accepts positions 0 to 63 and rejects the write once all 64 bytes are stored.
    /// </summary>
    public override void WriteByte(byte value) {
        if (position > 63) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077999271));
        }
        buffer[position++] = value;
    }
    public override void WriteBytes(byte[] source, int offset, int count) {
        // Checks the remaining space before copying. At position 60 a count of 4 fits, since 60 is
        // not above 60, while a count of 5 throws, leaving buffer and position unchanged.
        if (position > 64 - count) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077999271));
        }
        System.Array.Copy(source, offset, buffer, position, count);
        position += count;
    }
    /// <summary>
    /// Requires a full block and at least 32 writable bytes from offset; for a 40-byte output
    /// array, offset may be at most 8.
    /// </summary>
    public override int DoFinal(byte[] output, int offset) {
        if (position != 64) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077999254));
        }
        if (output.Length - offset < 32) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077999341));
        }
        // Reset runs only after Compute returns, so if Compute throws, the buffered bytes stay in
        // place.
        int written = Compute(buffer, output, offset);
        Reset();
        return written;
    }
    public override void Reset() {
        position = 0;
        // Clears all 64 stored bytes as well as the position, so no input from the finished block
        // remains in the buffer.
        System.Array.Clear(buffer, 0, 64);
    }
    /// <summary>
    /// Splits the 64 input bytes into four 16-byte lanes and applies two keyed Transform rounds per
    /// lane, then a Shuffle. This repeats five times, so RoundKeys 0 to 39 are each used once, with
    /// lane i taking keys i, i+4, i+8 and so on up to i+36.
    /// </summary>
    private static int Compute(byte[] input, byte[] output, int offset) {
        byte[][] state = new byte[4][];
        state[0] = new byte[16];
        state[1] = new byte[16];
        state[2] = new byte[16];
        state[3] = new byte[16];
        // Scratch lanes that Shuffle overwrites completely on every call, so their earlier
        // contents never matter.
        byte[][] shuffled = new byte[4][];
        shuffled[0] = new byte[16];
        shuffled[1] = new byte[16];
        shuffled[2] = new byte[16];
        shuffled[3] = new byte[16];
        System.Array.Copy(input, 0, state[0], 0, 16);
        System.Array.Copy(input, 16, state[1], 0, 16);
        System.Array.Copy(input, 32, state[2], 0, 16);
        System.Array.Copy(input, 48, state[3], 0, 16);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[0]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[1]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[2]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[3]);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[4]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[5]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[6]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[7]);
        Shuffle(state, shuffled);
        // After each shuffle the next round reads from shuffled rather than state, so the
        // rearranged words are what get keyed.
        state[0] = HashTransformBase.Transform(shuffled[0], HashTransformBase.RoundKeys[8]);
        state[1] = HashTransformBase.Transform(shuffled[1], HashTransformBase.RoundKeys[9]);
        state[2] = HashTransformBase.Transform(shuffled[2], HashTransformBase.RoundKeys[10]);
        state[3] = HashTransformBase.Transform(shuffled[3], HashTransformBase.RoundKeys[11]);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[12]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[13]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[14]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[15]);
        Shuffle(state, shuffled);
        state[0] = HashTransformBase.Transform(shuffled[0], HashTransformBase.RoundKeys[16]);
        state[1] = HashTransformBase.Transform(shuffled[1], HashTransformBase.RoundKeys[17]);
        state[2] = HashTransformBase.Transform(shuffled[2], HashTransformBase.RoundKeys[18]);
        state[3] = HashTransformBase.Transform(shuffled[3], HashTransformBase.RoundKeys[19]);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[20]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[21]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[22]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[23]);
        Shuffle(state, shuffled);
        state[0] = HashTransformBase.Transform(shuffled[0], HashTransformBase.RoundKeys[24]);
        state[1] = HashTransformBase.Transform(shuffled[1], HashTransformBase.RoundKeys[25]);
        state[2] = HashTransformBase.Transform(shuffled[2], HashTransformBase.RoundKeys[26]);
        state[3] = HashTransformBase.Transform(shuffled[3], HashTransformBase.RoundKeys[27]);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[28]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[29]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[30]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[31]);
        Shuffle(state, shuffled);
        state[0] = HashTransformBase.Transform(shuffled[0], HashTransformBase.RoundKeys[32]);
        state[1] = HashTransformBase.Transform(shuffled[1], HashTransformBase.RoundKeys[33]);
        state[2] = HashTransformBase.Transform(shuffled[2], HashTransformBase.RoundKeys[34]);
        state[3] = HashTransformBase.Transform(shuffled[3], HashTransformBase.RoundKeys[35]);
        state[0] = HashTransformBase.Transform(state[0], HashTransformBase.RoundKeys[36]);
        state[1] = HashTransformBase.Transform(state[1], HashTransformBase.RoundKeys[37]);
        state[2] = HashTransformBase.Transform(state[2], HashTransformBase.RoundKeys[38]);
        state[3] = HashTransformBase.Transform(state[3], HashTransformBase.RoundKeys[39]);
        Shuffle(state, shuffled);
        // Each final shuffled lane is XORed with the matching 16 input bytes at offsets 0, 16, 32
        // and 48, and the copy below reads the results from state.
        BlockCopier.Xor(16, shuffled[0], 0, input, 0, state[0], 0);
        BlockCopier.Xor(16, shuffled[1], 0, input, 16, state[1], 0);
        BlockCopier.Xor(16, shuffled[2], 0, input, 32, state[2], 0);
        BlockCopier.Xor(16, shuffled[3], 0, input, 48, state[3], 0);
        // Output takes the upper halves (bytes 8 to 15) of lanes 0 and 1 and the lower halves
        // (bytes 0 to 7) of lanes 2 and 3, filling output[offset] through output[offset+31].
        System.Array.Copy(state[0], 8, output, offset, 8);
        System.Array.Copy(state[1], 8, output, offset + 8, 8);
        System.Array.Copy(state[2], 0, output, offset + 16, 8);
        System.Array.Copy(state[3], 0, output, offset + 24, 8);
        return HashTransformBase.HashSize;
    }
    /// <summary>
    /// Treats each source lane as four 4-byte words and regathers them. Target lane 0 takes word 3
    /// of lanes 0, 2, 1, 3; lane 1 takes word 0 of lanes 2, 0, 3, 1; lane 2 takes word 1 of lanes
    /// 2, 0, 3, 1; lane 3 takes word 2 of lanes 0, 2, 1, 3. Source and target must be distinct
    /// arrays, because sources are still read after target lanes start filling.
    /// </summary>
    private static void Shuffle(byte[][] source, byte[][] target) {
        System.Array.Copy(source[0], 12, target[0], 0, 4);
        System.Array.Copy(source[2], 12, target[0], 4, 4);
        System.Array.Copy(source[1], 12, target[0], 8, 4);
        System.Array.Copy(source[3], 12, target[0], 12, 4);
        System.Array.Copy(source[2], 0, target[1], 0, 4);
        System.Array.Copy(source[0], 0, target[1], 4, 4);
        System.Array.Copy(source[3], 0, target[1], 8, 4);
        System.Array.Copy(source[1], 0, target[1], 12, 4);
        System.Array.Copy(source[2], 4, target[2], 0, 4);
        System.Array.Copy(source[0], 4, target[2], 4, 4);
        System.Array.Copy(source[3], 4, target[2], 8, 4);
        System.Array.Copy(source[1], 4, target[2], 12, 4);
        System.Array.Copy(source[0], 8, target[3], 0, 4);
        System.Array.Copy(source[2], 8, target[3], 4, 4);
        System.Array.Copy(source[1], 8, target[3], 8, 4);
        System.Array.Copy(source[3], 8, target[3], 12, 4);
    }
}
/// <summary>
/// Singleton comparer: the private constructor leaves Instance as the only way to obtain one. Both
/// strings are passed as object, which selects the object overload of StringHelper.Compare.
/// </summary>
internal sealed class StringOrderComparer : System.Collections.Generic.IComparer<string> {
    private StringOrderComparer() {
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StringOrderComparer Instance = new StringOrderComparer();
    public int Compare(string first, string second) {
        return StringHelper.Compare((object)first, (object)second);
    }
}
/// <summary>
/// Bundle of state passed through a binary load. Create fills every field except loadOptions, which
/// stays null until assigned directly, so IsLoadOptionsEnabled reports false until then.
/// </summary>
internal sealed class LoadContext {
    internal System.IO.BinaryReader reader;
    internal ColorScheme colorScheme;
    internal CompatSettings stream;
    internal ZenbeMex.Fonts.FontInfoCollection fontInfos;
    internal ZenbeMex.Loading.LoadOptions loadOptions;
    internal ZenbeMex.IWarningCallback warningCallback;
    private LoadContext() {
    }
    internal static LoadContext Create(System.IO.BinaryReader binaryReader, ZenbeMex.Fonts.FontInfoCollection fonts, ColorScheme scheme, CompatSettings settings, ZenbeMex.IWarningCallback callback) {
        return new LoadContext(){reader = binaryReader, colorScheme = scheme, stream = settings, fontInfos = fonts, warningCallback = callback};
    }
    internal bool IsCompatibilityMode() {
        // Compatibility mode is decided by CompatHelper.IsWide on the settings held in the field
        // named stream.
        return CompatHelper.IsWide(stream);
    }
    internal bool IsLoadOptionsEnabled() {
        return loadOptions != null && loadOptions.IsEnabled();
    }
}
/// <summary>
/// Owns an ordered child list. Adding or inserting sets the child's parent to this node before the
/// child joins the list, while the removal methods only take entries out of the list and leave the
/// child's Parent as it was.
/// </summary>
internal abstract class CompositeNode5 : IDeepCopyable {
    private string name;
    private string label;
    [ZenbeMex.XAttr.LinkAttribute]
    private IDeepCopyable parent;
    private readonly System.Collections.Generic.List<IDeepCopyable> children = new System.Collections.Generic.List<IDeepCopyable>();
    protected CompositeNode5() {
    }
    /// <summary>
    /// Visits children in list order only; the node itself is not passed to the visitor here.
    /// </summary>
    public virtual void Accept(NodeVisitor2 visitor) {
        foreach (IDeepCopyable child in children) {
            child.Accept(visitor);
        }
    }
    public void InsertChild(int index, IDeepCopyable child) {
        child.Parent(this);
        children.Insert(index, child);
    }
    /// <summary>
    /// Returns the new child's index, which is Count minus 1 after the append; with two children
    /// already present it returns 2.
    /// </summary>
    public int AddChild(IDeepCopyable child) {
        child.Parent(this);
        children.Add(child);
        return children.Count - 1;
    }
    /// <summary>
    /// Valid indexes run from 0 to Count minus 1. The range is checked here so a bad index raises
    /// the exception with a string-table message.
    /// </summary>
    public void RemoveChildAt(int index) {
        if (0 > index || index >= children.Count) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076937334));
        }
        children.RemoveAt(index);
    }
    /// <summary>
    /// Per List.Remove, this takes out only the first match if the same child was added twice, and
    /// does nothing when the child is absent.
    /// </summary>
    public void RemoveChild(IDeepCopyable child) {
        children.Remove(child);
    }
    public void ClearChildren() {
        children.Clear();
    }
    /// <summary>
    /// Returns -1 when the child is not in the list, per List.IndexOf.
    /// </summary>
    public int IndexOfChild(IDeepCopyable child) {
        return children.IndexOf(child);
    }
    /// <summary>
    /// Has no range check of its own; List raises ArgumentOutOfRangeException for an index outside
    /// 0 to Count minus 1.
    /// </summary>
    public IDeepCopyable this[int index] {
        get {
            return children[index];
        }
    }
    public int ChildCount() {
        return children.Count;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public IDeepCopyable Parent() {
        return parent;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void Parent(IDeepCopyable value) {
        parent = value;
    }
    public string Name2() {
        return name;
    }
    public void SetName2(string value) {
        name = value;
    }
    public string Label2() {
        return label;
    }
    public void SetLabel2(string value) {
        label = value;
    }
}
/// <summary>
/// Has no members, and its protected constructor means only subclasses can create instances.
/// </summary>
internal abstract class EmptyNodeBase {
    protected EmptyNodeBase() {
    }
}
