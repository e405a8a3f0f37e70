using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

internal sealed class ItemCollection : IReadOnlyCollection<NodeReference>, ITextSerializer
{
    private readonly Dictionary<string, NodeReference> itemsByKey;

    private readonly List<IOwned> keys;

    public ItemCollection()
    {
        itemsByKey = new Dictionary<string, NodeReference>();
        keys = new List<IOwned>();
    }

    public ItemCollection(int capacity)
    {
        itemsByKey = new Dictionary<string, NodeReference>(capacity);
        keys = new List<IOwned>(capacity);
    }

    public int Count => itemsByKey.Count;

    public void Add(NodeReference item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678565982));
        }

        Insert(int.MaxValue, item);
    }

    public void Prepend(NodeReference item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678567851));
        }

        Insert(1, item);
    }

    public int Insert(int position, NodeReference item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678567840));
        }

        if (position == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678567869), position, StringTable.Lookup(678567818));
        }

        if (Count == int.MaxValue)
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678567897), int.MaxValue));
        }

        if (itemsByKey.ContainsKey(item.Node().ToString()))
        {
            int existingIndex = keys.IndexOf(item.Node());
            throw new ArgumentException(string.Format(StringTable.Lookup(678567753), item.Node().ToString(), existingIndex + 1), StringTable.Lookup(678567655));
        }

        int result;
        if (position > Count || position == -1)
        {
            keys.Add(item.Node());
            result = Count + 1;
        }
        else if (position == 1 || (position < 0 && Math.Abs(position) > Count))
        {
            keys.Insert(0, item.Node());
            result = 1;
        }
        else
        {
            int index = ((position > 0) ? (position - 1) : (Count + position + 1));
            keys.Insert(index, item.Node());
            result = index + 1;
        }

        itemsByKey.Add(item.Node().ToString(), item);
        return result;
    }

    public void AddOrMerge(NodeReference item, bool overwrite)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678567676));
        }

        NodeReference existing = GetByKey(item.Node(), throwIfMissing: false);
        if (existing == null)
        {
            Add(item);
        }
        else
        {
            existing.Children().MergeWith(item.Children(), overwrite);
        }
    }

    public bool Contains(IOwned key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678567625));
        }

        return itemsByKey.ContainsKey(key.ToString());
    }

    public int IndexOfKey(IOwned key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678567622));
        }

        if (!itemsByKey.ContainsKey(key.ToString()))
        {
            return 0;
        }

        return keys.IndexOf(key) + 1;
    }

    public NodeReference this[int index]
    {
        get
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567635), index, StringTable.Lookup(678567818));
            }

            if (index > Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567464), index, string.Format(StringTable.Lookup(678567461), Count));
            }

            if (index < 0 && Math.Abs(index) > Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567549), index, string.Format(StringTable.Lookup(678567498), Count));
            }

            int num = ((index > 0) ? (index - 1) : (Count + index));
            IOwned key = keys[num];
            return itemsByKey[key.ToString()];
        }
        set
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567298), index, StringTable.Lookup(678567818));
            }

            if (index > Count + 1)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567327), index, string.Format(StringTable.Lookup(678567316), Count));
            }

            if (index < 0 && Math.Abs(index) > Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678567227), index, string.Format(StringTable.Lookup(678567498), Count));
            }

            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Lookup(678567216));
            }

            int num = ((index > 0) ? (index - 1) : (Count + index));
            if (itemsByKey.ContainsKey(value.Node().ToString()))
            {
                int existingIndex = keys.IndexOf(value.Node());
                if (num != existingIndex)
                {
                    throw new ArgumentException(string.Format(StringTable.Lookup(678567181), value.Node().ToString(), existingIndex + 1), StringTable.Lookup(678567075));
                }
            }

            if (num == Count)
            {
                keys.Add(value.Node());
                itemsByKey.Add(value.Node().ToString(), value);
                return;
            }

            IOwned key = keys[num];
            keys[num] = value.Node();
            if (!itemsByKey.Remove(key.ToString()))
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678567096), key.ToString(), value.Node().ToString()));
            }

            itemsByKey.Add(value.Node().ToString(), value);
        }
    }

    public NodeReference GetByName(string name, bool throwIfMissing)
    {
        IOwned key = SelectorParser.ParseSelectorText(name);
        if (key == null)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678566966), name, StringTable.Lookup(678566915));
        }

        if (itemsByKey.TryGetValue(key.ToString(), out var value))
        {
            return value;
        }

        if (throwIfMissing)
        {
            throw new KeyNotFoundException(string.Format(StringTable.Lookup(678566988), Count, key.ToString()));
        }

        return null;
    }

    public NodeReference GetByKey(IOwned key, bool throwIfMissing)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678564842));
        }

        if (itemsByKey.TryGetValue(key.ToString(), out var value))
        {
            return value;
        }

        if (throwIfMissing)
        {
            throw new KeyNotFoundException(string.Format(StringTable.Lookup(678566988), Count, key.ToString()));
        }

        return null;
    }

    public NodeReference RemoveAt(int position)
    {
        if (position == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678564839), position, StringTable.Lookup(678567818));
        }

        if (position > Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678564860), position, string.Format(StringTable.Lookup(678564809), position, Count));
        }

        if (position < 0 && Math.Abs(position) > Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678564635), position, string.Format(StringTable.Lookup(678564624), position, Count));
        }

        int num = ((position > 0) ? (position - 1) : (Count + position));
        IOwned key = keys[num];
        keys.RemoveAt(num);
        if (!itemsByKey.TryGetValue(key.ToString(), out var value))
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678564514), key.ToString(), position));
        }

        itemsByKey.Remove(key.ToString());
        return value;
    }

    public bool Remove(IOwned key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678564412));
        }

        if (!itemsByKey.Remove(key.ToString()))
        {
            return false;
        }

        if (!keys.Remove(key))
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678564361), key.ToString(), itemsByKey.Count, keys.Count));
        }

        return true;
    }

    public int ClearAll()
    {
        int count = Count;
        itemsByKey.Clear();
        keys.Clear();
        return count;
    }

    public string Serialize(LayoutState state)
    {
        System.Text.StringBuilder stringBuilder = StringBuilderPool.RentBuilder();
        using (var sw = new System.IO.StringWriter(stringBuilder))
        {
            Serialize(state, sw);
        }

        return StringBuilderPool.ReturnBuilder(stringBuilder);
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        if (Count == 0)
        {
            return;
        }

        bool flag = true;
        NodeReference first = this[1];
        if (!first.Children().IsEmpty() || state.GetIsHighlighted())
        {
            first.Serialize(state, writer);
        }
        else
        {
            flag = false;
        }

        for (int i = 2; i <= Count; i++)
        {
            if (flag)
            {
                writer.WriteLine();
            }

            NodeReference item = this[i];
            if (!item.Children().IsEmpty() || state.GetIsHighlighted())
            {
                item.Serialize(state, writer);
                flag = true;
            }
            else
            {
                flag = false;
            }
        }
    }

    public IEnumerator<NodeReference> GetEnumerator()
    {
        return new Enumerator2(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private sealed class Enumerator2 : IEnumerator<NodeReference>, IDisposable, IEnumerator
    {
        private readonly ItemCollection owner;

        private NodeReference current;

        private int position;

        internal Enumerator2(ItemCollection collection)
        {
            owner = collection;
            position = 0;
            current = null;
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            position = 0;
            current = null;
        }

        public NodeReference Current => current;

        object IEnumerator.Current => current;

        public bool MoveNext()
        {
            if (position >= owner.Count)
            {
                current = null;
                return false;
            }

            position++;
            current = owner[position];
            return true;
        }
    }
}
internal sealed class RecordData : RecordDataBase
{
    private int count;

    private byte[] data;

    private long size;

    private int flags;

    public RecordData()
    {
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    public long GetSize()
    {
        return size;
    }

    public void SetSize(long value)
    {
        size = value;
    }

    public int Flags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }
}
internal sealed class BackgroundStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BackgroundStyle>
{
    public const string Name = "background";

    private ResourceContainer color;

    private CssValueList image;

    private BackgroundSize repeat;

    private BackgroundRepeat position;

    private ColorSetting size;

    public BackgroundStyle()
    {
        color = new ResourceContainer();
        this.image = CssValueList.CreateFromParts(StringTable.Lookup(678464290), StringTable.Lookup(678486529));
        repeat = BackgroundSize.Auto;
        position = BackgroundRepeat.RepeatRepeat;
        size = ColorSetting.Default;
    }

    public BackgroundStyle(ResourceContainer color, CssValueList image, BackgroundRepeat position)
    {
        if (color == null)
        {
            this.color = new ResourceContainer();
        }
        else
        {
            this.color = color;
        }

        this.image = image;
        repeat = BackgroundSize.Auto;
        this.position = position;
        size = ColorSetting.Default;
    }

    public BackgroundStyle(ResourceContainer color, CssValueList image, BackgroundSize repeat, BackgroundRepeat position, ColorSetting size)
    {
        if (color == null)
        {
            this.color = new ResourceContainer();
        }
        else
        {
            this.color = color;
        }

        this.image = image;
        this.repeat = repeat;
        this.position = position;
        this.size = size;
    }

    public string CssName()
    {
        return StringTable.Lookup(678590299);
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 ValueKind()
    {
        return ValueKind2.Shorthand;
    }

    public bool IsInitial()
    {
        return color.IsInitial() && image.IsDefault() && repeat.IsInitial() && position.IsInitial() && size.IsDefault();
    }

    public bool IsInherited()
    {
        return false;
    }

    public ResourceContainer Color()
    {
        return color;
    }

    public void Color(ResourceContainer value)
    {
        if (value == null)
        {
            color = new ResourceContainer();
            return;
        }

        if (value.IsInherited())
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574504)), StringTable.Lookup(678590108));
        }

        color = value;
    }

    public CssValueList Image()
    {
        return image;
    }

    public void Image(CssValueList value)
    {
        image = value;
    }

    public BackgroundSize Repeat()
    {
        return repeat;
    }

    public void Repeat(BackgroundSize value)
    {
        if (value.IsInherited())
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574580)), StringTable.Lookup(678590185));
        }

        repeat = value;
    }

    public BackgroundRepeat Position()
    {
        return position;
    }

    public void Position(BackgroundRepeat value)
    {
        if (value.IsInherited())
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574438)), StringTable.Lookup(678590182));
        }

        position = value;
    }

    public ColorSetting Size()
    {
        return size;
    }

    public void Size(ColorSetting value)
    {
        size = value;
    }

    public string ValueText()
    {
        if (IsInitial())
        {
            return StringTable.Lookup(678501645);
        }

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        if (!color.IsInitial() && !color.IsInherited())
        {
            stringBuilder.Append(color.ValueText());
        }

        if (!position.IsInitial() && !position.IsInherited())
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(position.ValueText());
        }

        if (!image.IsDefault())
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(image.Text());
        }

        if (!repeat.IsInitial() && !repeat.IsInherited())
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(repeat.ValueText());
        }

        if (!size.IsDefault())
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(size.Text());
        }

        return stringBuilder.ToString().Trim();
    }

    public string Serialize(LayoutState state)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(stringBuilder))
        {
            Serialize(state, stringWriter);
        }

        return stringBuilder.ToString();
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        if (IsInitial())
        {
            MarkupWriter.WriteTag(StringTable.Lookup(678590299), ValueText(), state, writer);
        }
        else
        {
            color.Serialize(state, writer);
            MarkupWriter.WriteTag(image.Kind().ToPropertyName(), image.Text(), state, writer);
            repeat.Serialize(state, writer);
            position.Serialize(state, writer);
            MarkupWriter.WriteTag(size.Kind().ToPropertyName(), size.Text(), state, writer);
        }
    }

    private static bool AreEqual(BackgroundStyle left, BackgroundStyle right)
    {
        if ((object)left == right)
        {
            return true;
        }

        if ((object)right == null)
        {
            return false;
        }

        if ((object)left == null)
        {
            return false;
        }

        if (left.color == right.color && left.image == right.image && left.repeat == right.repeat && left.position == right.position)
        {
            return left.size == right.size;
        }

        return false;
    }

    public bool Equals(BackgroundStyle obj)
    {
        return AreEqual(this, obj);
    }

    bool IEquatable<ITextNode>.Equals(ITextNode obj)
    {
        return Equals(obj);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        BackgroundStyle other = obj as BackgroundStyle;
        return AreEqual(this, other);
    }

    public static bool operator ==(BackgroundStyle left, BackgroundStyle right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(BackgroundStyle left, BackgroundStyle right)
    {
        return !AreEqual(left, right);
    }
}
internal sealed class PaddingTopValue : DiscriminatedValue, IEquatable<PaddingTopValue>
{
    public const string Name = "padding-top";

    public PaddingTopValue()
    {
    }

    private PaddingTopValue(byte kind)
        : base(kind)
    {
    }

    private PaddingTopValue(Measure value)
        : base(value)
    {
    }

    public static readonly PaddingTopValue Value0 = new PaddingTopValue(0);

    public static readonly PaddingTopValue Value1 = new PaddingTopValue(1);

    public static readonly PaddingTopValue Value2 = new PaddingTopValue(2);

    public static readonly PaddingTopValue Value3 = new PaddingTopValue(3);

    public override string CssName()
    {
        return StringTable.Lookup(678555459);
    }

    public bool Equals(PaddingTopValue obj)
    {
        return DiscriminatedValue.AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        return 888 * base.GetHashCode();
    }

    public static bool operator ==(PaddingTopValue left, PaddingTopValue right)
    {
        return DiscriminatedValue.AreEqual(left, right);
    }

    public static bool operator !=(PaddingTopValue left, PaddingTopValue right)
    {
        return !DiscriminatedValue.AreEqual(left, right);
    }

    public static PaddingTopValue FromRawValue(CssLength2 value)
    {
        return new PaddingTopValue(Measure.Create(value));
    }

    public static PaddingTopValue FromValue(Measure value)
    {
        return new PaddingTopValue(value);
    }
}
internal sealed class GifRenderer : HtmlViewBase
{
    private readonly ViewInfoLoader2 loader;

    private ViewInfoLoader2 Loader()
    {
        return loader;
    }

    protected override void RenderPage(int pageNumber, System.IO.Stream output)
    {
        StreamExtensions.RewindIfSeekable(Loader().OpenStream());
        StreamExtensions.CopyTo(Loader().OpenStream(), output);
    }

    protected override GalnoRas.Viewer.FileType GetFileType()
    {
        return GalnoRas.Viewer.FileType.GIF;
    }

    protected override PageOrientation GetPageOrientation(int pageNumber)
    {
        return Loader().GetOrientation();
    }
}
internal sealed class PageCounter : ContentComponentBase
{
    public PageCounter(StringSlice source)
        : base(source)
    {
    }

    public int GetCount()
    {
        return GetTarget().GetLength();
    }
}

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedStrings
{
    private static ResourceManager resourceManager;

    private static CultureInfo resourceCulture;

    internal LocalizedStrings()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(StringTable.Lookup(678699238), typeof(LocalizedStrings).Assembly);
        }

        return resourceManager;
    }

    internal static CultureInfo Culture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo culture)
    {
        resourceCulture = culture;
    }

    internal static string GetMessage1()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699251), resourceCulture);
    }

    internal static string GetMessage2()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699201), resourceCulture);
    }

    internal static string GetMessage3()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699055), resourceCulture);
    }

    internal static string GetMessage4()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699068), resourceCulture);
    }

    internal static string GetMessage5()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699034), resourceCulture);
    }

    internal static string GetMessage6()
    {
        return GetResourceManager().GetString(StringTable.Lookup(678699128), resourceCulture);
    }
}
internal sealed class PngPageRenderer7 : PdfViewRenderer
{
    private readonly TextViewRenderer renderer;

    private TextViewRenderer Renderer()
    {
        return renderer;
    }

    protected internal override void RenderPages(int[] pageNumbers, System.IO.Stream output)
    {
        QuavaLioptions options = CreateOptions(pageNumbers);
        Renderer().Payload().Render(output, options);
    }

    private QuavaLioptions CreateOptions(int[] pageNumbers)
    {
        QuavaLioptions options = Renderer().CreateRenderOptions();
        options.SetFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        options.SetPageNumbers(pageNumbers);
        return options;
    }
}
internal sealed class EntryList : List<PageOptionsHolder>
{
    public EntryList()
    {
    }
}
internal sealed class FileInfoProvider2 : IFileInfoProvider
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public FileInfoProvider2(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<System.IO.Stream> getStream, Action<System.IDisposable> registerDisposable)
    {
        return new GalnoRas.Viewer.Results.FileInfo(fileType)
        {
            Encrypted = IsEncrypted(getStream)
        };
    }

    private bool IsEncrypted(Func<System.IO.Stream> getStream)
    {
        bool result = false;
        System.IO.Stream stream = getStream();
        StreamExtensions.RewindIfSeekable(stream);
        try
        {
            new Aspose.Note.Document(stream);
        }
        catch (Aspose.Note.IncorrectPasswordException)
        {
            result = true;
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }

        return result;
    }
}
internal static class ReferenceResolver
{
    internal static NamespaceRule Resolve(BlockLocator rule, RuleCollection errors)
    {
        if (rule == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678531275));
        }

        if (rule.Block() != null)
        {
            errors.Add(new FileLocation(rule.Block().GetTarget(), string.Format(StringTable.Lookup(678531264), rule.Block().ToString())));
            return null;
        }

        if (EnumerableExtensions.IsEmptySequence<ComponentValueItem>(rule.Prelude()))
        {
            errors.Add(new FileLocation(rule.GetSpan(), StringTable.Lookup(678531169)));
            return null;
        }

        CssTokenStream tokens = new CssTokenStream(rule.Prelude());
        tokens.ConsumeWhitespace();
        ComponentValueItem first = tokens.Read();
        if (first == null)
        {
            errors.Add(new FileLocation(tokens.GetTarget(), StringTable.Lookup(678533047)));
            return null;
        }

        if (first.GetValueType() != 0)
        {
            errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678533111), first.GetValueType().ToString(), first.ToString())));
            return null;
        }

        if (first.GetPreservedToken().GetTokenType() == CssTokenType.UrlToken)
        {
            string uri = ((UrlFunctionToken)(object)first.GetPreservedToken()).GetName();
            if (TextFlow.IsBlank(uri))
            {
                errors.Add(new FileLocation(first.GetTarget(), StringTable.Lookup(678532934)));
                return null;
            }

            NamespaceRule result = new NamespaceRule(uri);
            return Complete(tokens, errors, result);
        }

        if (first.GetPreservedToken().GetTokenType() == CssTokenType.StringToken)
        {
            string uri2 = ((QuotedStringToken)(object)first.GetPreservedToken()).GetName();
            if (TextFlow.IsBlank(uri2))
            {
                errors.Add(new FileLocation(first.GetTarget(), StringTable.Lookup(678532755)));
                return null;
            }

            NamespaceRule result2 = new NamespaceRule(uri2);
            return Complete(tokens, errors, result2);
        }

        if (first.GetPreservedToken().GetTokenType() == CssTokenType.IdentifierToken)
        {
            string prefix = ((IdentifierNode)(object)first.GetPreservedToken()).GetName();
            FileLocation nameError = IdentifierRules.ValidateOptionName(prefix);
            if (nameError != null)
            {
                errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678532653), prefix, nameError.GetDisplayName())));
                return null;
            }

            tokens.ConsumeWhitespace();
            if (tokens.IsAtEnd())
            {
                errors.Add(new FileLocation(rule.GetSpan(), string.Format(StringTable.Lookup(678532723), prefix)));
                return null;
            }

            ComponentValueItem second = tokens.Read();
            if (second.GetValueType() != 0)
            {
                errors.Add(new FileLocation(second.GetTarget(), string.Format(StringTable.Lookup(678532549), prefix, second.GetValueType().ToString(), second.ToString())));
                return null;
            }

            if (second.GetPreservedToken().GetTokenType() == CssTokenType.UrlToken)
            {
                string uri3 = ((UrlFunctionToken)(object)second.GetPreservedToken()).GetName();
                if (TextFlow.IsBlank(uri3))
                {
                    errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678532238), prefix)));
                    return null;
                }

                NamespaceRule result3 = new NamespaceRule(uri3, prefix);
                return Complete(tokens, errors, result3);
            }

            if (second.GetPreservedToken().GetTokenType() == CssTokenType.StringToken)
            {
                string uri4 = ((QuotedStringToken)(object)second.GetPreservedToken()).GetName();
                if (TextFlow.IsBlank(uri4))
                {
                    errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678532157), prefix)));
                    return null;
                }

                NamespaceRule result4 = new NamespaceRule(uri4, prefix);
                return Complete(tokens, errors, result4);
            }

            errors.Add(new FileLocation(second.GetTarget(), string.Format(StringTable.Lookup(678554529), prefix, second.GetPreservedToken().GetTokenType().ToString(), second.GetPreservedToken().ToString())));
            return null;
        }

        errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678554466), first.GetPreservedToken().GetTokenType().ToString(), first.GetPreservedToken().ToString())));
        return null;
    }

    private static NamespaceRule Complete(CssTokenStream tokens, RuleCollection errors, NamespaceRule result)
    {
        tokens.ConsumeWhitespace();
        if (tokens.IsAtEnd())
        {
            return result;
        }

        errors.Add(new FileLocation(tokens.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678554145), result.Serialize(null), tokens.PeekNext().GetValueType().ToString(), tokens.PeekNext().ToString())));
        return null;
    }
}
internal sealed class PaddedBlockReader : IEntropySource, IDisposable
{
    private FailoverStream source;

    private byte[] buffer;

    private readonly int inputBlockSize;

    private readonly int outputBlockSize;

    public PaddedBlockReader(FailoverStream source)
    {
        if (source == null)
        {
            throw new ArgumentNullException();
        }

        if (source.IsEncrypting())
        {
            throw new NotSupportedException();
        }

        this.source = source;
        buffer = new byte[source.NextCount()];
        inputBlockSize = GetInputBlockSize();
        outputBlockSize = GetOutputBlockSize();
    }

    private int GetInputBlockSize()
    {
        return source.NextInt();
    }

    private int GetOutputBlockSize()
    {
        return source.NextCount() - 10;
    }

    public int NextInt()
    {
        return inputBlockSize;
    }

    public int NextCount()
    {
        return outputBlockSize;
    }

    public int NextInt(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, System.Security.Cryptography.RandomNumberGenerator random)
    {
        return DecodeBlock(input, inputOffset, inputLength, output, outputOffset, random);
    }

    private int DecodeBlock(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, System.Security.Cryptography.RandomNumberGenerator random)
    {
        int blockLength = source.NextCount();
        byte[] block = buffer;
        source.NextInt(input, inputOffset, inputLength, block, 0, random);
        byte blockType = block[0];
        int length;
        bool badType = blockType != 2;
        int start = FindSeparator(blockType, block, 0, blockLength);
        start++;
        if (badType | start < 10)
        {
            throw new InvalidOperationException(StringTable.Lookup(678437605));
        }

        length = blockLength - start;
        System.Buffer.BlockCopy(block, start, output, outputOffset, length);
        return length;
    }

    private static int FindSeparator(byte blockType, byte[] block, int offset, int length)
    {
        for (int i = offset + 1; i != offset + length; i++)
        {
            if (block[i] == 0)
            {
                return i;
            }
        }

        return -1;
    }

    public void Dispose()
    {
        if (source != null)
        {
            source.Dispose();
            source = null;
        }
    }
}
internal sealed class BorderRadiusValue : ComputedValue, IEquatable<BorderRadiusValue>
{
    public const string Name = "border-bottom-right-radius";

    public BorderRadiusValue()
    {
    }

    private BorderRadiusValue(byte kind, ValueRange range)
        : base(kind, range)
    {
    }

    public static readonly BorderRadiusValue Value1 = new BorderRadiusValue(1, ValueRange.Empty);

    public static readonly BorderRadiusValue Value2 = new BorderRadiusValue(2, ValueRange.Empty);

    public static readonly BorderRadiusValue Value3 = new BorderRadiusValue(3, ValueRange.Empty);

    public override string GetCssName()
    {
        return StringTable.Lookup(678579881);
    }

    public bool Equals(BorderRadiusValue obj)
    {
        return ValuesEqual(this, obj);
    }

    public override bool Equals(object obj)
    {
        return ValuesEqual(this, obj);
    }

    protected override bool EqualsBase(ComputedValue other)
    {
        return ValuesEqual(this, other);
    }

    public override bool Equals(ITextNode obj)
    {
        return ValuesEqual(this, obj);
    }

    public override int GetHashCode()
    {
        return 666 * base.GetHashCode();
    }

    public static bool operator ==(BorderRadiusValue left, BorderRadiusValue right)
    {
        return ValuesEqual(left, right);
    }

    public static bool operator !=(BorderRadiusValue left, BorderRadiusValue right)
    {
        return !ValuesEqual(left, right);
    }

    public static BorderRadiusValue FromStyle(ValueRange range)
    {
        return new BorderRadiusValue(0, range);
    }
}
