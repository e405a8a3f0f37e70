/*
 * Groups five unrelated helper types. TransformValue2 is an immutable transform value: either one
 * of four keywords or an ordered list of transform functions, with text output and value equality.
 * ImageSignatureHandler narrows which search, verify and modify operations a base signature
 * handler accepts for image documents. GroupStateTracker keeps a stack of saved view-transform and
 * clip states and restores them when a group ends. ConversionRules publishes 3D conversion pairs,
 * and KeyboardLayoutSet builds typo variants of a text by retyping its key positions on other
 * keyboard layouts, with binary load and save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalnoRas.Search.Dictionaries;

/// <summary>
/// The state byte selects the form: 0 is none, 1 is a function list, 2 inherit, 3 initial and 4
/// unset, which matches the keywords Revision returns.
/// </summary>
internal sealed class TransformValue2 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<TransformValue2>
{
    public const string Name = "transform";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte state;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PointList<IRotatableItem> functions;

    /// <summary>
    /// Used by the four static keyword instances; it leaves the function list unset.
    /// </summary>
    private TransformValue2(byte state)
    {
        this.state = state;
    }

    /// <summary>
    /// A single function becomes a one-element list in state 1; a null function throws instead of
    /// producing an empty list.
    /// </summary>
    public TransformValue2(IRotatableItem transformFunc)
    {
        if (transformFunc == null)
        {
            throw new System.ArgumentNullException("transformFunc");
        }

        this.state = 1;
        this.functions = new PointList<IRotatableItem>(transformFunc);
    }

    /// <summary>
    /// A null list throws, but an empty list is accepted and still yields state 1.
    /// </summary>
    public TransformValue2(System.Collections.Generic.IList<IRotatableItem> transformFunctions)
    {
        if (transformFunctions == null)
        {
            throw new System.ArgumentNullException("transformFunctions");
        }

        this.state = 1;
        this.functions = new PointList<IRotatableItem>((System.Collections.Generic.IEnumerable<IRotatableItem>)transformFunctions);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TransformValue2 None = new TransformValue2((byte)0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TransformValue2 Inherit = new TransformValue2((byte)2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TransformValue2 Initial = new TransformValue2((byte)3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TransformValue2 Unset = new TransformValue2((byte)4);

    [System.Runtime.CompilerServices.SpecialName]
    public string Version() => Name;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDeprecated() => false;

    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind Origin() => ValueKind.Transform;

    /// <summary>
    /// True only for the none keyword (state 0).
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey() => this.state == 0;

    /// <summary>
    /// True for inherit, initial and unset (states 2 to 4) and false for none and for function
    /// lists.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStable() => this.state >= 2 && this.state <= 4;

    /// <summary>
    /// Callers should first rule out the keyword states, for example when both HashKey and IsStable
    /// are false; otherwise this throws.
    /// </summary>
    public PointList<IRotatableItem> GetFunctions()
    {
        if (this.state != 1)
        {
            throw new System.InvalidOperationException("Cannot return transform list, as this instance is in another state (default or global)");
        }

        return this.functions;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Revision()
    {
        // Keyword states map straight to their keyword; a list state joins the text of each
        // function with single spaces.
        switch (this.state)
        {
            case 0: return "none";
            case 2: return "inherit";
            case 3: return "initial";
            case 4: return "unset";
            case 1:
                System.Text.StringBuilder builder = StringBuilderPool2.Rent();
                builder.Append(((IEquatableText)this.functions.zzj()).ToString());
                // The loop starts at index 1 and puts the space before each later function, so
                // functions with texts A, B and C give "A B C" with no leading or trailing space.
                for (int i = 1; i < this.functions.Count; i += 1)
                {
                    builder.Append(' ');
                    IRotatableItem function = this.functions[i];
                    builder.Append(((IEquatableText)function).ToString());
                }

                return StringBuilderPool2.Return(builder);
        }

        // Reached only for a state outside 0 to 4, which no constructor shown here creates.
        throw new System.InvalidOperationException(System.String.Format("Unexpected value '{0}' has occurred", this.state));
    }

    public string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        // Passes the fixed name and the Revision text to the writer helper; the overload below
        // writes the same output to a TextWriter instead of returning a string.
        return CssWriter.vqd(Name, Revision(), options);
    }

    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.vqd(Name, Revision(), options, writer);
    }

    /// <summary>
    /// Object overload: the same reference is equal; otherwise both must be non-null, and a right
    /// operand of another type becomes null through the as cast, so the typed overload returns
    /// false.
    /// </summary>
    private static bool AreEqual(TransformValue2 left, object right)
    {
        return (object)left == right || right != null && (object)left != null && TransformValue2.AreEqual(left, right as TransformValue2);
    }

    private static bool AreEqual(TransformValue2 left, TransformValue2 right)
    {
        if ((object)left == (object)right)
        {
            return true;
        }

        if ((object)right == null || (object)left == null)
        {
            return false;
        }

        if (left.state != right.state)
        {
            return false;
        }

        // Keyword states carry no list, so matching states are enough for equality.
        if (left.state == 0 || left.state == 2 || left.state == 3 || left.state == 4)
        {
            return true;
        }

        if (left.state == 1)
        {
            // Lists are compared element by element in order, so the same functions in a different
            // order compare unequal.
            if (left.functions.Count != right.functions.Count)
            {
                return false;
            }

            for (int i = 0; i < left.functions.Count; i += 1)
            {
                IRotatableItem leftFunction = left.functions[i];
                IRotatableItem rightFunction = right.functions[i];
                // Each function decides equality through its own Equals, taken as IEquatableText.
                if (!leftFunction.Equals((IEquatableText)rightFunction))
                {
                    return false;
                }
            }

            return true;
        }

        throw new System.InvalidOperationException(System.String.Format("Unexpected value '{0}' has occurred", left.state));
    }

    public bool Equals(TransformValue2 other) => TransformValue2.AreEqual(this, other);

    /// <summary>
    /// Routed through the object overload so that an IVersionedItem of another type compares false
    /// rather than throwing.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) => TransformValue2.AreEqual(this, (object)other);

    public override bool Equals(object obj) => TransformValue2.AreEqual(this, obj);

    /// <summary>
    /// Both operators share AreEqual, so two null operands compare equal and a null against an
    /// instance does not.
    /// </summary>
    public static bool operator ==(TransformValue2 left, TransformValue2 right) => TransformValue2.AreEqual(left, right);

    public static bool operator !=(TransformValue2 left, TransformValue2 right) => !TransformValue2.AreEqual(left, right);
}

/// <summary>
/// Image documents: the base is built with DocumentType.Image, and the overrides below only narrow
/// what the base already allows.
/// </summary>
internal abstract class ImageSignatureHandler : SignatureHandlerBase2
{
    /// <summary>
    /// Every type listed here blocks search; Metadata is absent, so metadata search is allowed
    /// except for the formats checked in AreSearchTypesSupported.
    /// </summary>
    private System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> unsupportedSearchTypes = new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType>() { GalnoRas.Signature.Domain.SignatureType.Text, GalnoRas.Signature.Domain.SignatureType.Image, GalnoRas.Signature.Domain.SignatureType.Digital, GalnoRas.Signature.Domain.SignatureType.Stamp, GalnoRas.Signature.Domain.SignatureType.FormField };
    /// <summary>
    /// Verification also blocks Metadata, unlike search.
    /// </summary>
    private System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> unsupportedVerifyTypes = new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType>() { GalnoRas.Signature.Domain.SignatureType.Text, GalnoRas.Signature.Domain.SignatureType.Image, GalnoRas.Signature.Domain.SignatureType.Stamp, GalnoRas.Signature.Domain.SignatureType.Digital, GalnoRas.Signature.Domain.SignatureType.FormField, GalnoRas.Signature.Domain.SignatureType.Metadata };

    protected ImageSignatureHandler(GalnoRas.Signature.Signature signature, DocumentFormat2 format, SignatureDocument document, SignatureSaver saver, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(signature, format, GalnoRas.Signature.Domain.DocumentType.Image, document, saver, loadOptions, saveOptions)
    {
    }

    private System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetUnsupportedSearchTypes()
    {
        return this.unsupportedSearchTypes;
    }

    private void SetUnsupportedSearchTypes(System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> types)
    {
        this.unsupportedSearchTypes = types;
    }

    private System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetUnsupportedVerifyTypes()
    {
        return this.unsupportedVerifyTypes;
    }

    private void SetUnsupportedVerifyTypes(System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> types)
    {
        this.unsupportedVerifyTypes = types;
    }

    /// <summary>
    /// The base check runs first; after that, a single unsupported option makes the whole
    /// collection unsupported, and the loop stops at the first one. An empty collection keeps the
    /// base result.
    /// </summary>
    internal override bool AreSearchTypesSupported(SearchOptionsCollection options)
    {
        bool supported = base.AreSearchTypesSupported(options);
        if (supported)
        {
            foreach (GalnoRas.Signature.Options.SearchOptions option in options)
            {
                if (GetUnsupportedSearchTypes().Contains(option.GetSearchType()))
                {
                    supported = false;
                    break;
                }

                // Metadata search is refused when the source format is one of the eight formats
                // listed.
                if (option.GetSearchType() == GalnoRas.Signature.Domain.SignatureType.Metadata)
                {
                    if (GetSource() == DocumentFormat2.Psd || GetSource() == DocumentFormat2.Svg || GetSource() == DocumentFormat2.Xps || GetSource() == DocumentFormat2.Ico || GetSource() == DocumentFormat2.Cdr || GetSource() == DocumentFormat2.Cmx || GetSource() == DocumentFormat2.Webp || GetSource() == DocumentFormat2.Wmf)
                    {
                        supported = false;
                        break;
                    }
                }
            }
        }

        return supported;
    }

    /// <summary>
    /// Same pattern as search, but with no format-specific exception.
    /// </summary>
    internal override bool AreVerifyTypesSupported(VerifyOptionsCollection options)
    {
        bool supported = base.AreVerifyTypesSupported(options);
        if (supported)
        {
            foreach (GalnoRas.Signature.Options.VerifyOptions option in options)
            {
                if (GetUnsupportedVerifyTypes().Contains(option.GetSignatureType()))
                {
                    supported = false;
                    break;
                }
            }
        }

        return supported;
    }

    /// <summary>
    /// Modification is never supported here, and the modify process factory returns null to match.
    /// </summary>
    internal override bool AreModifyTypesSupported(SignatureCollection signatures) => false;

    protected override SignatureOperation2 CreateModifyProcess(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, SignatureCollection signatures, GalnoRas.Signature.SignatureSettings settings) => null;
}

/// <summary>
/// Each group start pushes a RenderContext holding its level, kind, transform and clip state; a
/// matching end pops back to it and rebuilds the view transform and clip from the groups still
/// open.
/// </summary>
internal sealed class GroupStateTracker
{
    private readonly ClipRegion clipRegion;
    private readonly ViewTransform viewTransform;
    private readonly System.Collections.Generic.Stack<RenderContext> groups = new System.Collections.Generic.Stack<RenderContext>();

    public GroupStateTracker(ClipRegion clipRegion, ViewTransform viewTransform)
    {
        this.clipRegion = clipRegion;
        this.viewTransform = viewTransform;
    }

    public void BeginGroup(int level)
    {
        // Undefined groups record the current transform and clip state and change neither.
        var context = new RenderContext(level, GroupKind.Undefined, this.viewTransform.GetTransform(), this.clipRegion.GetState());
        this.groups.Push(context);
    }

    public void EndGroup(int level) => CloseGroup(level, GroupKind.Undefined);

    public void BeginGroupWithArgs(int level, TransformMatrix matrix)
    {
        // Defined groups store what Concatenate with the given matrix and the clip Reset return,
        // and only these groups count in ComputeTransform and ComputeClip.
        RenderContext context = new RenderContext(level, GroupKind.Defined, this.viewTransform.Concatenate(matrix), this.clipRegion.Reset());
        this.groups.Push(context);
    }

    public void EndGroupWithArgs(int level) => CloseGroup(level, GroupKind.Defined);

    /// <summary>
    /// An end with no matching open group is ignored, so the view and clip stay as they are.
    /// </summary>
    private void CloseGroup(int level, GroupKind kind)
    {
        RenderContext context = PopGroup(level, kind);
        if (context == null)
        {
            return;
        }

        // Restores each part from the saved context plus a value recomputed from the defined
        // groups still on the stack after the pop.
        this.viewTransform.SetState(context.GetConfig(), ComputeTransform());
        this.clipRegion.SetState(context.GetSession(), ComputeClip());
    }

    /// <summary>
    /// Stack enumeration runs from top to bottom, so the last match kept is the deepest one. With
    /// stack A(1,Defined), B(2,Undefined), C(1,Defined) from the bottom up, ending level 1 Defined
    /// finds A and pops C, B and A, discarding unclosed inner groups.
    /// </summary>
    private RenderContext PopGroup(int level, GroupKind kind)
    {
        RenderContext found = null;
        foreach (var context in this.groups)
        {
            if (context.GetLevel() == level && context.GetStyle() == kind)
            {
                found = context;
            }
        }

        if (found == null)
        {
            return null;
        }

        while (this.groups.Count > 0)
        {
            RenderContext context = this.groups.Pop();
            if ((object)context == (object)found)
            {
                return context;
            }
        }

        return null;
    }

    /// <summary>
    /// Starts from a new matrix and folds in the matrix of each remaining defined group, visiting
    /// from the top of the stack down; undefined groups are skipped.
    /// </summary>
    private TransformMatrix ComputeTransform()
    {
        TransformMatrix matrix = new TransformMatrix();
        foreach (var context in this.groups)
        {
            if (context.GetStyle() != GroupKind.Defined)
            {
                continue;
            }

            matrix.aqce(context.GetConfig().akos());
        }

        return matrix;
    }

    /// <summary>
    /// Starts unbounded and intersects the clip of each remaining defined group, so with no defined
    /// group open the result stays infinite.
    /// </summary>
    private Region2 ComputeClip()
    {
        Region2 region = Region2.CreateInfinite();
        foreach (var context in this.groups)
        {
            if (context.GetStyle() != GroupKind.Defined)
            {
                continue;
            }

            region = region.Intersect(context.GetSession().cfzb());
        }

        return region;
    }
}

/// <summary>
/// Only the static pair list has content: 3D file types minus their excluded source types, paired
/// with 3D file types minus their excluded target types. Every processor sequence is empty.
/// </summary>
internal sealed class ConversionRules : ConversionPipeline3
{
    /// <summary>
    /// Gets a list of supported conversions.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ThreeDFileType>(GalnoRas.Conversion.FileTypes.ThreeDFileType.ExcludedSourceTypes), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ThreeDFileType>(GalnoRas.Conversion.FileTypes.ThreeDFileType.ExcludedTargetTypes));

    /// <summary>
    /// yield break produces an empty sequence rather than null; the two overrides below do the
    /// same.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}

/// <summary>
/// Layouts are indexed two ways: by language, and by character then language, so typo lookup can
/// start from the characters in the input.
/// </summary>
internal sealed class KeyboardLayoutSet
{
    /// <summary>
    /// Holds every Language value and serves as the default language set for GetVariants.
    /// </summary>
    private Language[] allLanguages;
    /// <summary>
    /// Outer index is the integer value of a Language, so each enum value must be below the number
    /// of enum names that Build uses as the array length.
    /// </summary>
    private LanguageDictionary[][] layoutsByLanguage;
    /// <summary>
    /// Maps a character to per-language arrays of the layouts that contain it; languages without
    /// such a layout hold empty arrays, never null.
    /// </summary>
    private Dictionary<char, LanguageDictionary[][]> layoutsByChar;

    internal KeyboardLayoutSet(LanguageDictionary[][] layouts, Dictionary<char, LanguageDictionary[][]> lut)
    {
        this.allLanguages = (Language[])Enum.GetValues(typeof(Language));
        this.layoutsByLanguage = layouts;
        this.layoutsByChar = lut;
    }

    internal LanguageDictionary[][] GetLayouts()
    {
        return this.layoutsByLanguage;
    }

    public string[] GetVariants(string key)
    {
        return GetVariantsForLanguages(key, allLanguages);
    }

    /// <summary>
    /// Returns a list of typo variants for a text according to keyboard layouts and languages
    /// </summary>
    /// <param name="key">Source text</param>
    /// <param name="languages">Languages to use</param>
    public string[] GetVariantsForLanguages(string key, Language[] languages)
    {
        // Step one collects, as a set, every layout of the requested languages that contains at
        // least one character of the key; the bool values are unused. A null key throws here on
        // Length.
        Dictionary<LanguageDictionary, bool> layouts = new Dictionary<LanguageDictionary, bool>(164);
        for (int i = 0; i < key.Length; i++)
        {
            char ch = key[i];
            if (this.layoutsByChar.ContainsKey(ch))
            {
                LanguageDictionary[][] layoutsForChar = this.layoutsByChar[ch];
                for (int l = 0; l < languages.Length; l++)
                {
                    int ind = (int)languages[l];
                    LanguageDictionary[] layoutsForLanguage = layoutsForChar[ind];
                    for (int j = 0; j < layoutsForLanguage.Length; j++)
                    {
                        layouts[layoutsForLanguage[j]] = false;
                    }
                }
            }
        }

        // Step two turns the key into key codes on each candidate layout; a layout missing any
        // character (code -1) is dropped entirely.
        List<int[]> layoutsIndexes = new List<int[]>(layouts.Count);
        foreach (LanguageDictionary layout in layouts.Keys)
        {
            bool hasErrors = false;
            int[] layoutIndexes = new int[key.Length];
            for (int i = 0; i < key.Length; i++)
            {
                int index = layout.GetCode(key[i]);
                if (index == -1)
                {
                    hasErrors = true;
                    break;
                }

                layoutIndexes[i] = index;
            }

            if (!hasErrors)
            {
                layoutsIndexes.Add(layoutIndexes);
            }
        }

        // Step three retypes each code sequence on every layout of the requested languages. If a
        // source layout gives codes 5 and 9 and a target layout has 'q' and 'w' at those codes,
        // "qw" is added. A GetChar result of 0 means no character, so that layout is skipped.
        Dictionary<string, bool> result = new Dictionary<string, bool>(500);
        for (int i = 0; i < layoutsIndexes.Count; i++)
        {
            int[] indexes = layoutsIndexes[i];
            for (int l = 0; l < languages.Length; l++)
            {
                int ind = (int)languages[l];
                LanguageDictionary[] layoutsForLanguage = this.layoutsByLanguage[ind];
                for (int j = 0; j < layoutsForLanguage.Length; j++)
                {
                    bool fail = false;
                    LanguageDictionary layout = layoutsForLanguage[j];
                    char[] chars = new char[indexes.Length];
                    for (int k = 0; k < indexes.Length; k++)
                    {
                        char character = layout.GetChar(indexes[k]);
                        if (character == 0)
                        {
                            fail = true;
                            break;
                        }

                        chars[k] = character;
                    }
                    if (!fail)
                    {
                        // Keying the dictionary by the string removes duplicate variants; the key
                        // itself appears when its own layout is among the targets. An empty key
                        // gives an empty array.
                        result[new string(chars)] = false;
                    }
                }
            }
        }

        // Order follows dictionary key order, which callers should not rely on.
        string[] resultKeys = new string[result.Count];
        result.Keys.CopyTo(resultKeys, 0);
        return resultKeys;
    }

    /// <summary>
    /// Writes the total layout count first and then the layouts language by language; Load reads
    /// the same flat sequence and Build regroups it, so per-language order survives a round trip.
    /// </summary>
    public void Save(Stream stream)
    {
        int count = 0;
        for (int i = 0; i < this.layoutsByLanguage.Length; i++)
        {
            count += this.layoutsByLanguage[i].Length;
        }

        StreamIntegerCodec.WriteInt32(stream, count);
        for (int i = 0; i < this.layoutsByLanguage.Length; i++)
        {
            foreach (LanguageDictionary layout in this.layoutsByLanguage[i])
            {
                layout.Write(stream);
            }
        }
    }

    /// <summary>
    /// Order-sensitive structural comparison: same number of languages, same layout count per
    /// language, and pairwise-equal layouts at each position.
    /// </summary>
    public bool IsSameAs(KeyboardLayoutSet layouts)
    {
        if (layouts == null || this.layoutsByLanguage.Length != layouts.layoutsByLanguage.Length)
        {
            return false;
        }

        for (int i = 0; i < this.layoutsByLanguage.Length; i++)
        {
            if (this.layoutsByLanguage[i].Length != layouts.layoutsByLanguage[i].Length)
            {
                return false;
            }

            for (int j = 0; j < this.layoutsByLanguage[i].Length; j++)
            {
                if (!this.layoutsByLanguage[i][j].IsEqualTo(layouts.layoutsByLanguage[i][j]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Reads the count written by Save, then that many layouts in sequence, and derives both
    /// indexes through Build.
    /// </summary>
    public static KeyboardLayoutSet Load(Stream stream)
    {
        int length = StreamIntegerCodec.ReadInt32(stream);
        LanguageDictionary[] layouts = new LanguageDictionary[length];
        for (int i = 0; i < length; i++)
        {
            LanguageDictionary layout = new LanguageDictionary(stream);
            layouts[i] = layout;
        }

        return Build(layouts);
    }

    public static KeyboardLayoutSet LoadDefault()
    {
        // Reads the layout data embedded in this assembly under a fixed resource name, in the
        // format Load expects.
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Search.Dictionaries.KeyboardLayouts.Layouts.dat"))
        {
            return Load(stream);
        }
    }

    /// <summary>
    /// Fills per-language lists and per-character lists using object arrays sized to the Language
    /// name count and indexed by the integer language value. The lists are created on first use,
    /// and FromLists then turns each array into the jagged arrays the instance holds.
    /// </summary>
    internal static KeyboardLayoutSet Build(LanguageDictionary[] layouts)
    {
        int count = Enum.GetNames(typeof(Language)).Length;
        object[] arrays = new object[count];
        Dictionary<char, object[]> arraysForChars = new Dictionary<char, object[]>(2500);
        foreach (LanguageDictionary layout in layouts)
        {
            int language = (int)layout.GetLanguage();
            List<LanguageDictionary> list = (List<LanguageDictionary>)arrays[language];
            if (list == null)
            {
                list = new List<LanguageDictionary>(11);
                arrays[language] = list;
            }

            list.Add(layout);
            // Each character a layout reports adds the layout to that character's list for the
            // layout's language, so a layout appears under every character it contains.
            foreach (char chr in layout.GetChars())
            {
                object[] charArrays;
                if (arraysForChars.ContainsKey(chr))
                {
                    charArrays = arraysForChars[chr];
                }
                else
                {
                    charArrays = new object[count];
                    arraysForChars.Add(chr, charArrays);
                }

                List<LanguageDictionary> charList = (List<LanguageDictionary>)charArrays[language];
                if (charList == null)
                {
                    charList = new List<LanguageDictionary>(11);
                    charArrays[language] = charList;
                }

                charList.Add(layout);
            }
        }

        LanguageDictionary[][] layoutsMatrix = FromLists(arrays);

        Dictionary<char, LanguageDictionary[][]> lut = new Dictionary<char, LanguageDictionary[][]>(arraysForChars.Count);
        foreach (KeyValuePair<char, object[]> pair in arraysForChars)
        {
            LanguageDictionary[][] layoutsForChar = FromLists(pair.Value);
            lut.Add(pair.Key, layoutsForChar);
        }

        return new KeyboardLayoutSet(layoutsMatrix, lut);
    }

    /// <summary>
    /// Slots with no list become empty arrays, so later lookups by language index can iterate
    /// without null checks.
    /// </summary>
    private static LanguageDictionary[][] FromLists(object[] lists)
    {
        LanguageDictionary[][] index = new LanguageDictionary[lists.Length][];
        for (int i = 0; i < lists.Length; i++)
        {
            List<LanguageDictionary> layouts = (List<LanguageDictionary>)lists[i];
            if (layouts == null)
            {
                index[i] = new LanguageDictionary[0];
            }
            else
            {
                index[i] = layouts.ToArray();
            }
        }

        return index;
    }
}
