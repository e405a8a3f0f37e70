/*
 * Holds several viewer building blocks that share this file. A chain of resource sinks counts its
 * own length. There are CSS property values: padding-right, border-bottom-left-radius, a packed
 * width/height struct and a non-negative length wrapper. Reflection helpers split a type's array,
 * pointer and by-ref modifiers into a stack and rebuild them. Image and PDF writers render pages
 * into streams, and an API client builds request keys from one cached token. A spreadsheet
 * exporter writes one CSS resource per sheet and also serves Aspose.Cells as the stream provider
 * for files that library emits during each save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Interfaces;
using SelneNo.ImageOptions;

/// <summary>
/// Node in a singly linked chain of resource sinks, where each node holds only its successor.
/// </summary>
internal abstract class LinkedNode
{
    /// <summary>
    /// Successor sink; null marks the end of the chain, which is what IsLast tests.
    /// </summary>
    private IResourceSink next;

    protected LinkedNode()
    {
    }

    public bool IsLast
    {
        get { return this.next == null; }
    }

    public IResourceSink Next
    {
        get { return this.next; }
        set { this.next = value; }
    }

    /// <summary>
    /// Counts this node plus every successor. A lone node gives 1, and a node with two followers
    /// gives 3. Each successor must derive from LinkedNode or the cast throws InvalidCastException.
    /// The chain must end in null, or the loop never stops.
    /// </summary>
    public int ChainLength
    {
        get
        {
            int length = 1;
            for (IResourceSink node = this.next; node != null; node = ((LinkedNode) node).Next)
            {
                length++;
            }

            return length;
        }
    }
}

/// <summary>
/// Value of the padding-right property: either one of four predefined kinds or a length wrapped in
/// Measure, with equality delegated to DiscriminatedValue.
/// </summary>
internal sealed class PaddingRight : DiscriminatedValue, IEquatable<PaddingRight>
{
    public const string Name = "padding-right";

    public PaddingRight()
    {
    }

    private PaddingRight(byte kind) : base(kind)
    {
    }

    private PaddingRight(Measure value) : base(value)
    {
    }

    /// <summary>
    /// Shared predefined kinds 0 to 3, built through the byte constructor so they carry no length.
    /// </summary>
    public static readonly PaddingRight Auto = new PaddingRight((byte) 0);
    public static readonly PaddingRight Pixels = new PaddingRight((byte) 1);
    public static readonly PaddingRight Percent = new PaddingRight((byte) 2);
    public static readonly PaddingRight Inherit = new PaddingRight((byte) 3);

    public override string CssName
    {
        get { return "padding-right"; }
    }

    public bool Equals(PaddingRight other)
    {
        return DiscriminatedValue.ValuesEqual(this, other);
    }

    /// <summary>
    /// Scales the base hash so padding-right values hash apart from other DiscriminatedValue types
    /// that carry the same payload.
    /// </summary>
    public override int GetHashCode()
    {
        return 777 * base.GetHashCode();
    }

    public static bool operator ==(PaddingRight left, PaddingRight right)
    {
        return DiscriminatedValue.ValuesEqual(left, right);
    }

    public static bool operator !=(PaddingRight left, PaddingRight right)
    {
        return !DiscriminatedValue.ValuesEqual(left, right);
    }

    /// <summary>
    /// Goes through Measure.Create, so a percentage or negative length throws
    /// ArgumentOutOfRangeException before any instance exists.
    /// </summary>
    public static PaddingRight FromRaw(CssLength2 length)
    {
        return new PaddingRight(Measure.Create(length));
    }

    /// <summary>
    /// Takes a Measure that was already checked, without validating it again.
    /// </summary>
    public static PaddingRight FromBox(Measure value)
    {
        return new PaddingRight(value);
    }
}

internal abstract class HtmlViewBase : HtmlPageViewBase
{
    protected HtmlViewBase(IViewerDocument document, GalnoRas.Viewer.Options.HtmlViewOptions options) : base(document, options)
    {
    }

    /// <summary>
    /// Supplies the page body stylesheet, which always keeps overflow-x visible and height auto.
    /// When the resource flag is set it also forces wrapping: break-word, break-all and pre-wrap,
    /// all marked important.
    /// </summary>
    protected override string GetTemplate()
    {
        if (!ResourceLoader.ReadFlagOne())
        {
            return "body {overflow-x:visible;height:auto;}";
        }

        return "body {overflow-x:visible;height:auto; overflow-wrap: break-word !important;word-break: break-all !important;white-space: pre-wrap !important;}";
    }
}

/// <summary>
/// Cursor over content components that also exposes one text slice spanning all of them.
/// </summary>
internal sealed class SpanList : SequenceCursor<ContentComponentBase>, IHasTarget
{
    internal SpanList(IReadOnlyList<ContentComponentBase> items) : base(items, 0, null, null)
    {
    }

    /// <summary>
    /// Builds a slice in the first item's source, from the first item's start to the last item's
    /// end. It needs at least one item, and it assumes the last item shares the first item's
    /// source.
    /// </summary>
    public StringSlice GetTarget()
    {
        return StringSlice.CreateBetween(this.GetItems()[0].GetTarget().GetSource(),
            this.GetItems()[0].GetTarget().GetStart(),
            this.GetItems()[this.GetItems().Count - 1].GetTarget().GetEnd());
    }
}

internal static class ImagePageWriter2
{
    /// <summary>
    /// Same as the options overload with default PNG rasterization.
    /// </summary>
    public static void WriteImagePages(Stream output, int height, int width, SelneNo.Image[] images)
    {
        WriteImagePagesWithOptions(output, height, width, images, null);
    }

    /// <summary>
    /// Lays the images side by side on one canvas of height pixels and count × width pixels. For
    /// example, 3 images of width 200 give a 600-wide canvas with tiles at x = 0, 200 and 400. Each
    /// image is encoded to PNG, reloaded and drawn, and then the whole canvas becomes a data URI.
    /// That URI fills the header template.
    /// </summary>
    public static void WriteImagePagesWithOptions(Stream output, int height, int width, SelneNo.Image[] images, VectorRasterizationOptions rasterizationOptions)
    {
        string dataUri = string.Empty;
        int count = images.Length;
        using (BitmapEncoder canvas = BitmapEncoder.Create(width * count, height))
        {
            int index = 0;
            foreach (SelneNo.Image image in images)
            {
                using (MemoryStream pngStream = new MemoryStream())
                {
                    PngOptions pngOptions = new PngOptions();
                    // When no rasterization options are given, PngOptions keeps its own defaults.
                    if (rasterizationOptions != null)
                    {
                        pngOptions.VectorRasterizationOptions = rasterizationOptions;
                    }

                    image.Save(pngStream, pngOptions);
                    // Rewinds the PNG stream so the load reads from the beginning of what Save
                    // just wrote.
                    pngStream.Position = 0;
                    using (BitmapEncoder tile = BitmapEncoder.Load(pngStream))
                    {
                        // Each tile starts where the previous one ended, because the offset is
                        // index × width.
                        canvas.Draw(tile, index * width, 0);
                    }
                }

                index++;
            }

            using (MemoryStream combined = new MemoryStream())
            {
                canvas.Save(combined, Image2DFormat.Png);
                // Rewinds the combined PNG so the data URI conversion reads it from the start.
                combined.Position = 0;
                dataUri = ImageUtils.ToDataUri(combined, "<Image xmlns=\"{{namespace}}\" width=\"{{width}}\" height=\"{{height}}\"><IconData></IconData></Image>");
            }
        }

        string template = LocalizedStrings.GetMessage2();
        // The data URI replaces the {namespace} placeholder, and the width and height of one tile
        // fill their own placeholders.
        string header = LocalizedStrings.GetMessage1().Replace("{namespace}", dataUri).Replace("{width}", width.ToString()).Replace("{height}", height.ToString());
        string countToken = "{count}";
        string withCount = header.Replace(countToken, images.Length.ToString());
        string totalWidthToken = "{total-width}";
        // {total-width} receives the canvas width, so 3 images of width 200 yield 600.
        string content = withCount.Replace(totalWidthToken, (images.Length * width).ToString());
        // The template is a composite format string: the filled header is argument 0, and the
        // third message is argument 1.
        StreamExtensions.WriteText(string.Format(template, content, LocalizedStrings.GetMessage3()), output, null);
    }

    /// <summary>
    /// Single-image variant that writes no canvas. The stream becomes a data URI for the {iconData}
    /// placeholder, width and height fill the fourth message, and both parts are formatted into the
    /// fifth message.
    /// </summary>
    public static void WriteHtmlPages(Stream output, int height, int width, Stream image)
    {
        string dataUri = ImageUtils.ToDataUri(image, "<Image xmlns=\"{{namespace}}\" width=\"{{width}}\" height=\"{{height}}\"><IconData>{{iconData}}</IconData></Image>");
        StreamExtensions.WriteText(string.Format(LocalizedStrings.GetMessage5(), LocalizedStrings.GetMessage4().Replace("{width}", width.ToString()).Replace("{height}", height.ToString()), LocalizedStrings.GetMessage6().Replace("{iconData}", dataUri)), output, null);
    }
}

/// <summary>
/// Saves the renderer's payload as one PDF whose page size matches the payload.
/// </summary>
internal sealed class PdfPageRenderer3 : PdfViewRenderer
{
    private readonly SvgPageRenderer renderer;

    private SvgPageRenderer GetRenderer()
    {
        return this.renderer;
    }

    /// <summary>
    /// The requested page numbers are not used here; the whole payload is written to output.
    /// </summary>
    protected internal override void RenderPages(int[] pageNumbers, Stream output)
    {
        SelneNo.ImageOptions.PdfOptions options = this.CreatePdfOptions();
        this.GetRenderer().Payload().Save(output, options);
    }

    /// <summary>
    /// The page width and height come from the payload, so the PDF page matches the source
    /// dimensions one to one.
    /// </summary>
    private SelneNo.ImageOptions.PdfOptions CreatePdfOptions()
    {
        SelneNo.ImageOptions.PdfOptions options = new SelneNo.ImageOptions.PdfOptions();
        SvgRasterizationOptions rasterization = new SvgRasterizationOptions();
        rasterization.PageWidth = this.GetRenderer().Payload().Width;
        rasterization.PageHeight = this.GetRenderer().Payload().Height;
        options.VectorRasterizationOptions = rasterization;
        options.DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions();
        return options;
    }
}

internal sealed partial class ViewerApiClient
{
    /// <summary>
    /// Client that performs every request.
    /// </summary>
    private readonly ApiClient client;
    /// <summary>
    /// Read once in the constructor and embedded in every request key, so all later calls use that
    /// token.
    /// </summary>
    private readonly string token;

    public ViewerApiClient(ApiClient client)
    {
        this.client = client;
        this.token = client.GetToken().GetValue();
    }

    /// <summary>
    /// Builds the key from the cached token and the id. For example, token "t" and id 42 give
    /// "DocumentEntity:t_/42".
    /// </summary>
    public DocumentState GetPage(long id)
    {
        return this.client.GetDocumentInfo(string.Format("DocumentEntity:{0}_/{1}", this.token, id));
    }

    /// <summary>
    /// Builds a METADATA query from the joined parameters, size limits, password and font name. A
    /// null maxWidth or maxHeight formats as an empty value.
    /// </summary>
    public EntryList Search(string name, List<string> parameters, int? maxWidth, int? maxHeight, string password, string fontName)
    {
        string query = this.JoinParameters(parameters);
        // A password longer than 32 characters replaces the name with everything before its last
        // 32 characters. A 40-character password, for example, yields its first 8 characters.
        // Otherwise the given name is kept.
        name = this.StripHash(password) ?? name;
        return this.client.GetFileList(string.Format("METADATA:{0}_/{1}?{2}&maxWidth={3}&maxHeight={4}&password={5}&defaultDocumentFontName={6}", new object[]
        {
            this.token,
            name,
            query,
            maxWidth,
            maxHeight,
            password,
            fontName
        }));
    }

    /// <summary>
    /// Starts from an empty string and hands each parameter to the accumulator's Append, in list
    /// order. A null list gives an empty string.
    /// </summary>
    private string JoinParameters(List<string> parameters)
    {
        Accumulator accumulator = new Accumulator();
        accumulator.Text = string.Empty;
        if (parameters != null)
        {
            parameters.ForEach(accumulator.Append);
        }

        return accumulator.Text;
    }

    /// <summary>
    /// Returns null for null, empty, or any value of 32 characters or fewer. Otherwise it drops the
    /// last 32 characters, so "abc" followed by 32 characters yields "abc".
    /// </summary>
    private string StripHash(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        int length = value.Length - 32;
        if (length <= 0)
        {
            return null;
        }

        return value.Substring(0, length);
    }

    /// <summary>
    /// Posts the data under the same key format that GetPage and GetEntry read.
    /// </summary>
    public void StoreEntry(long id, ActXmlCollection data)
    {
        this.client.SendPost(string.Format("DocumentEntity:{0}_/{1}", this.token, id), data);
    }

    public ActXmlCollection GetEntry(long id)
    {
        return this.client.GetStorageSummary(string.Format("DocumentEntity:{0}_/{1}", this.token, id));
    }

    private sealed partial class Accumulator
    {
        /// <summary>
        /// Running result of JoinParameters, which sets it to empty before the first Append.
        /// </summary>
        public string Text;
    }
}

/// <summary>
/// Reports a file type fixed at construction and ignores the stream factory and disposal callback
/// it is handed.
/// </summary>
internal sealed class FileInfoProvider3 : IFileInfoProvider
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public FileInfoProvider3(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<Stream> getStream, Action<IDisposable> register)
    {
        return new GalnoRas.Viewer.Results.FileInfo(this.fileType);
    }
}

internal static class DocumentBuilder2
{
    /// <summary>
    /// Parses the locator's values into a comma-separated list stored as the rule's declarations.
    /// It then applies the same values through the tree builder, so the values are read twice from
    /// the locator.
    /// </summary>
    internal static MediaRule CreateDocument(BlockLocator locator)
    {
        MediaRule rule = new MediaRule();
        CommaSeparatedList list = CommaSeparatedList.Parse(locator.GetValues());
        rule.SetDeclarations(list);
        CssTreeBuilder.ApplyDeclarations(locator.GetValues(), rule, null);
        return rule;
    }
}

internal sealed class Placeholder3
{
    public Placeholder3()
    {
    }
}

internal static class TypeHelper
{
    /// <summary>
    /// Cached type handles shared by the checks below.
    /// </summary>
    public static readonly Type ObjectType = typeof(object);
    public static readonly Type ValueTypeType = typeof(ValueType);
    public static readonly Type EnumType = typeof(Enum);
    public static readonly Type NullableType = typeof(Nullable<>);
    public static readonly Type VoidType = typeof(void);
    public static readonly Assembly LibraryAssembly = typeof(TypeHelper).Assembly;

    /// <summary>
    /// True only for a closed Nullable&lt;T&gt; such as int?; the open Nullable&lt;&gt; definition
    /// itself is excluded.
    /// </summary>
    public static bool IsNullableType(Type type)
    {
        return type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == NullableType;
    }

    /// <summary>
    /// Strips every element layer, so int[][]* and int&amp; both come back as int.
    /// </summary>
    public static Type GetRootElementType(Type type)
    {
        while (type.HasElementType)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Strips one layer only for by-ref and pointer types; arrays are returned unchanged, so int*[]
    /// stays int*[] while int* becomes int.
    /// </summary>
    public static Type UnwrapElementType(Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }

        return type;
    }

    /// <summary>
    /// Walks from the outer type inward and pushes one entry per modifier. Line holds the kind (0
    /// pointer, 1 by-ref, 2 array) and Column holds the array rank. For int*[], it pushes array
    /// rank 1, then pointer, then stops at int, so the innermost modifier ends on top of the stack.
    /// </summary>
    public static Stack<SourcePosition> GetTypeModifiers(Type type)
    {
        Stack<SourcePosition> modifiers = new Stack<SourcePosition>();
        Type current = type;

        while (true)
        {
            if (current.IsArray)
            {
                modifiers.Push(new SourcePosition {Line = 2, Column = current.GetArrayRank()});
            }
            else if (current.IsByRef)
            {
                modifiers.Push(new SourcePosition {Line = 1});
            }
            else
            {
                if (!current.IsPointer)
                {
                    // Anything that is not array, by-ref or pointer is the base type, so the walk
                    // ends.
                    break;
                }

                modifiers.Push(new SourcePosition {Line = 0});
            }

            current = current.GetElementType();
        }

        return modifiers;
    }

    /// <summary>
    /// Does the same job as GetTypeModifiers but works on a type name, peeling suffixes from the
    /// end. Only the modifier stack is returned.
    /// </summary>
    public static Stack<SourcePosition> ParseModifiers(string typeName)
    {
        string name = typeName;
        int position;
        Stack<SourcePosition> modifiers = new Stack<SourcePosition>();

        while (true)
        {
            if (name.EndsWith("&", StringComparison.Ordinal))
            {
                modifiers.Push(new SourcePosition {Line = 1});
                name = name.Substring(0, name.Length - 1);
            }
            else if (name.EndsWith("*", StringComparison.Ordinal))
            {
                modifiers.Push(new SourcePosition {Line = 0});
                name = name.Substring(0, name.Length - 1);
            }
            else if (name.EndsWith("[]", StringComparison.Ordinal))
            {
                modifiers.Push(new SourcePosition {Line = 2, Column = 1});
                name = name.Substring(0, name.Length - 2);
            }
            else
            {
                if (!name.EndsWith("]", StringComparison.Ordinal))
                {
                    break;
                }

                // Scans back from just before the closing bracket: each comma adds one to the
                // rank, and "[" ends the scan. For "int[,]" this gives rank 2 and leaves "int".
                int rank = 1;
                int openIndex = -1;
                for (position = name.Length - 2; position >= 0; position--)
                {
                    switch (name[position])
                    {
                        case ',':
                            rank++;
                            break;
                        case '[':
                            openIndex = position;
                            // Setting the index to -1 ends the for loop once the opening bracket
                            // is found.
                            position = -1;
                            break;
                        // Only commas are allowed between the brackets, so a name such as
                        // "List[int]" throws here.
                        default:
                            throw new InvalidOperationException(
                                "Invalid token in array type specification");
                    }
                }

                if (openIndex < 0)
                {
                    throw new InvalidOperationException(
                        "No matching opening brace found in array type specification");
                }

                name = name.Substring(0, openIndex);
                modifiers.Push(new SourcePosition {Line = 2, Column = rank});
            }
        }

        return modifiers;
    }

    /// <summary>
    /// Pops the stack, which applies the innermost modifier first, and empties it in the process.
    /// For "int*[,]&amp;" on int, it builds int*, then int*[,], then int*[,]&amp;. Entries with an
    /// unknown Line are skipped.
    /// </summary>
    public static Type ApplyModifiers(Type type, Stack<SourcePosition> modifiers)
    {
        Type result = type;
        while (modifiers.Count > 0)
        {
            SourcePosition modifier = modifiers.Pop();
            switch (modifier.Line)
            {
                case 2:
                    // Rank 1 uses MakeArrayType(), which gives a vector int[]; MakeArrayType(1)
                    // would instead give a multidimensional type of rank 1.
                    if (modifier.Column == 1)
                    {
                        result = result.MakeArrayType();
                    }
                    else
                    {
                        result = result.MakeArrayType(modifier.Column);
                    }

                    break;
                case 1:
                    result = result.MakeByRefType();
                    break;
                case 0:
                    result = result.MakePointerType();
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up the listed primitive types, object and string in the table. Other types fall back
    /// by category: arrays, then enums, then nullable value types, then other value types, then
    /// reference types. Because the array test comes first, an array of enums gets the array code.
    /// </summary>
    public static int GetTypeCode(Type type)
    {
        int code;
        if (TypeHelper.TypeCodeTable.CodeByType.TryGetValue(type, out code))
        {
            return code;
        }

        if (type.IsArray)
        {
            return 9;
        }

        if (type.IsValueType)
        {
            // The enum test uses IsSubclassOf(Enum), so a nullable enum is not caught here and
            // falls through to the nullable code.
            if (type.IsSubclassOf(EnumType))
            {
                return 19;
            }

            if (IsNullableType(type))
            {
                return 5;
            }

            return 25;
        }

        return 4;
    }

    private static class TypeCodeTable
    {
        public static readonly Dictionary<Type, int> CodeByType = new Dictionary<Type, int>
        {
            { typeof(object), 7 },
            { typeof(byte), 12 },
            { typeof(sbyte), 17 },
            { typeof(short), 26 },
            { typeof(int), 1 },
            { typeof(long), 13 },
            { typeof(ushort), 16 },
            { typeof(uint), 3 },
            { typeof(ulong), 14 },
            { typeof(IntPtr), 0 },
            { typeof(UIntPtr), 20 },
            { typeof(float), 22 },
            { typeof(double), 8 },
            { typeof(bool), 15 },
            { typeof(char), 6 },
            { typeof(string), 10 }
        };
    }
}

/// <summary>
/// Value of the border-bottom-left-radius property: a kind byte plus a value range, with every
/// equality path delegated to ComputedValue.ValuesEqual.
/// </summary>
internal sealed class BorderBottomLeftRadius : ComputedValue, IEquatable<BorderBottomLeftRadius>
{
    public const string Name = "border-bottom-left-radius";

    public BorderBottomLeftRadius()
    {
    }

    private BorderBottomLeftRadius(byte kind, ValueRange range) : base(kind, range)
    {
    }

    /// <summary>
    /// Named kinds 1 to 3 carry an empty range. Kind 0 is reserved for values built by FromFlags.
    /// </summary>
    public static readonly BorderBottomLeftRadius Absolute = new BorderBottomLeftRadius(1, ValueRange.Empty);
    public static readonly BorderBottomLeftRadius Relative = new BorderBottomLeftRadius(2, ValueRange.Empty);
    public static readonly BorderBottomLeftRadius Inherit = new BorderBottomLeftRadius(3, ValueRange.Empty);

    public override string GetCssName()
    {
        return "border-bottom-left-radius";
    }

    public bool Equals(BorderBottomLeftRadius other)
    {
        return ComputedValue.ValuesEqual(this, other);
    }

    public override bool Equals(object other)
    {
        return ComputedValue.ValuesEqual(this, other);
    }

    protected override bool EqualsBase(ComputedValue other)
    {
        return ComputedValue.ValuesEqual(this, other);
    }

    public override bool Equals(ITextNode other)
    {
        return ComputedValue.ValuesEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Scales the base hash so this property's values hash apart from other ComputedValue types
        // with equal content.
        return 551 * base.GetHashCode();
    }

    public static bool operator ==(BorderBottomLeftRadius left, BorderBottomLeftRadius right)
    {
        return ComputedValue.ValuesEqual(left, right);
    }

    public static bool operator !=(BorderBottomLeftRadius left, BorderBottomLeftRadius right)
    {
        return !ComputedValue.ValuesEqual(left, right);
    }

    /// <summary>
    /// Wraps an explicit range as kind 0.
    /// </summary>
    public static BorderBottomLeftRadius FromFlags(ValueRange range)
    {
        return new BorderBottomLeftRadius(0, range);
    }
}

/// <summary>
/// Width and height stored in 12 bytes. The int and float views of each dimension share the same
/// four bytes, and flags records which view is meaningful.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal struct CssSize : IValueNode, IIdentifier, IEquatable<IIdentifier>, IEquatable<CssSize>
{
    /// <summary>
    /// Zero means empty, which reads as 1 × 1. Otherwise bit 1 is always set, bit 2 marks a float
    /// height, bit 4 marks a float width, and bit 8 marks width equal to height.
    /// </summary>
    [FieldOffset(0)] private readonly byte flags;
    /// <summary>
    /// Overlaps floatWidth, so whichever of the two is written last in a constructor holds the
    /// stored bits.
    /// </summary>
    [FieldOffset(4)] private readonly int intWidth;
    [FieldOffset(4)] private readonly float floatWidth;
    /// <summary>
    /// Overlaps floatHeight, in the same way as the width slot.
    /// </summary>
    [FieldOffset(8)] private readonly int intHeight;
    [FieldOffset(8)] private readonly float floatHeight;

    public static readonly CssSize Empty;

    /// <summary>
    /// (1, 1) collapses to empty, (5, 5) gives flags 9, and (2, 3) gives flags 1. The float view is
    /// written before the int view so that the int value survives in the shared slot.
    /// </summary>
    public CssSize(int width, int height)
    {
        bool same = width == height;
        if ((!same || width != 1))
        {
            this.floatWidth = 0f;
            this.intWidth = width;
            this.floatHeight = 0f;
            this.intHeight = height;
            this.flags = (byte) (!same ? 1 : 9);
        }
        else
        {
            this.flags = 0;
            this.floatWidth = 0f;
            this.intWidth = 0;
            this.floatHeight = 0f;
            this.intHeight = 0;
        }
    }

    /// <summary>
    /// Nearly equal values give flags 15 and distinct values give flags 7. A pair near (1, 1)
    /// collapses to empty. Here the int view is zeroed first so that the float value survives.
    /// </summary>
    public CssSize(float width, float height)
    {
        bool same = MathUtils.IsNearlyEqual(width, height);
        if ((!same || !MathUtils.IsNearlyEqual(width, 1f)))
        {
            this.intWidth = 0;
            this.intHeight = 0;
            this.floatWidth = width;
            this.floatHeight = height;
            this.flags = (byte) (!same ? 7 : 15);
        }
        else
        {
            this.flags = 0;
            this.floatWidth = 0f;
            this.intWidth = 0;
            this.floatHeight = 0f;
            this.intHeight = 0;
        }
    }

    /// <summary>
    /// The int width is compared against the float height. A nearly equal pair such as (2, 2.0f) is
    /// stored as ints with flags 9. A distinct pair keeps the height as a float, with flags 3.
    /// </summary>
    public CssSize(int width, float height)
    {
        bool same = MathUtils.IsNearlyEqual(width, height);
        if ((!same || !MathUtils.IsNearlyEqual(width, 1f)))
        {
            this.floatWidth = 0f;
            this.intWidth = width;
            if (!same)
            {
                this.intHeight = 0;
                this.floatHeight = height;
                this.flags = 3;
                return;
            }

            this.floatHeight = 0f;
            this.intHeight = width;
            this.flags = 9;
        }
        else
        {
            this.flags = 0;
            this.floatWidth = 0f;
            this.intWidth = 0;
            this.floatHeight = 0f;
            this.intHeight = 0;
        }
    }

    /// <summary>
    /// Mirrors the int-and-float constructor. A distinct pair keeps the width as a float, with
    /// flags 5, and a nearly equal pair is stored as ints, using height for both dimensions.
    /// </summary>
    public CssSize(float width, int height)
    {
        bool same = MathUtils.IsNearlyEqual(width, height);
        if (!same || !MathUtils.IsNearlyEqual(width, 1f))
        {
            this.floatHeight = 0f;
            this.intHeight = height;
            if (!same)
            {
                this.intWidth = 0;
                this.floatWidth = width;
                this.flags = 5;
                return;
            }

            this.floatWidth = 0f;
            this.intWidth = height;
            this.flags = 9;
        }
        else
        {
            this.flags = 0;
            this.floatWidth = 0f;
            this.intWidth = 0;
            this.floatHeight = 0f;
            this.intHeight = 0;
        }
    }

    static CssSize()
    {
    }

    public bool IsEmpty
    {
        get { return this.flags == 0; }
    }

    /// <summary>
    /// Flags 8 to 15 shift to 1, so only values with the equal-dimensions bit pass, plus empty.
    /// </summary>
    public bool IsSingleValue()
    {
        return IsEmpty || (int) this.flags >> 3 == 1;
    }

    /// <summary>
    /// Empty counts as integer because it reads as 1.
    /// </summary>
    public bool IsIntegerWidth()
    {
        return IsEmpty || ((int) this.flags & 4) == 0;
    }

    public bool IsIntegerHeight()
    {
        return IsEmpty || ((int) this.flags & 2) == 0;
    }

    /// <summary>
    /// Throws when width is stored as a float, as in flags 7, 15 or 5. Use GetWidth, which accepts
    /// both views.
    /// </summary>
    public int GetIntWidth()
    {
        if (IsEmpty)
        {
            return 1;
        }

        if (this.IsIntegerWidth())
        {
            return this.intWidth;
        }

        throw new InvalidOperationException("Length is not integer");
    }

    /// <summary>
    /// Reads through the view the flags select and widens an integer width to float.
    /// </summary>
    public float GetWidth()
    {
        if (IsEmpty)
        {
            return 1f;
        }

        if (this.IsIntegerWidth())
        {
            return this.intWidth;
        }

        return this.floatWidth;
    }

    /// <summary>
    /// Throws when height is stored as a float, as in flags 7, 15 or 3.
    /// </summary>
    public int GetIntHeight()
    {
        if (IsEmpty)
        {
            return 1;
        }

        if (this.IsIntegerHeight())
        {
            return this.intHeight;
        }

        throw new InvalidOperationException("Length is not integer");
    }

    public float GetHeight()
    {
        if (IsEmpty)
        {
            return 1f;
        }

        if (this.IsIntegerHeight())
        {
            return this.intHeight;
        }

        return this.floatHeight;
    }

    /// <summary>
    /// Empty prints "length(Auto)", and a single value prints one number, such as "length(2.5)" for
    /// flags 15. Otherwise it prints both numbers, such as "length(2, 3)". Floats use the invariant
    /// culture, so the decimal point never depends on locale.
    /// </summary>
    public override string ToString()
    {
        if (IsEmpty)
        {
            return string.Format("length({0})", "Auto");
        }

        if (this.IsSingleValue())
        {
            string single;
            if (!this.IsIntegerWidth())
            {
                float floatValue = this.GetWidth();
                single = floatValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                int intValue = this.GetIntWidth();
                single = intValue.ToString();
            }

            string value = single;
            return string.Format("length({0})", value);
        }

        string widthText;
        if (!this.IsIntegerWidth())
        {
            float floatValue = this.GetWidth();
            widthText = floatValue.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            int intValue = this.GetIntWidth();
            widthText = intValue.ToString();
        }

        string width = widthText;
        string heightText;
        if (!this.IsIntegerHeight())
        {
            float floatValue = this.GetHeight();
            heightText = floatValue.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            int intValue = this.GetIntHeight();
            heightText = intValue.ToString();
        }

        string height = heightText;
        return string.Format("length({0})", width + ", " + height);
    }

    private static bool AreEqual(CssSize left, CssSize right)
    {
        // Values with different flags never compare equal, so int (2, 2) with flags 9 and float
        // (2f, 2f) with flags 15 differ.
        if (left.flags != right.flags)
        {
            return false;
        }

        // Each slot is compared through the view that the flags mark as meaningful: integers
        // exactly, floats within tolerance.
        return (left.IsIntegerWidth() ? left.intWidth == right.intWidth : MathUtils.IsNearlyEqual(left.floatWidth, right.floatWidth)) &&
               (left.IsIntegerHeight() ? left.intHeight == right.intHeight : MathUtils.IsNearlyEqual(left.floatHeight, right.floatHeight));
    }

    /// <summary>
    /// Only a boxed CssSize can match; any other identifier compares unequal.
    /// </summary>
    private static bool AreEqual(CssSize left, object right)
    {
        return right is CssSize && AreEqual(left, (CssSize) right);
    }

    public static bool operator ==(CssSize left, CssSize right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(CssSize left, CssSize right)
    {
        return !AreEqual(left, right);
    }

    public bool Equals(CssSize other)
    {
        return AreEqual(this, other);
    }

    public bool Equals(IIdentifier other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        return other is CssSize && this.Equals((CssSize) other);
    }

    public override int GetHashCode()
    {
        // Mixes both views of each shared slot together with the flags.
        return (((this.flags.GetHashCode() * 397 ^ this.intWidth) * 397 ^ this.floatWidth.GetHashCode()) * 397 ^ this.intHeight) * 397 ^
               this.floatHeight.GetHashCode();
    }

    /// <summary>
    /// Uses one number for both dimensions, keeping its int or float kind.
    /// </summary>
    public static CssSize FromReader(NumericValue2 value)
    {
        if (value.GetKind() == NumericValue2.NumericKind.Integer)
        {
            return new CssSize(value.GetInt(), value.GetInt());
        }

        return new CssSize(value.GetFloat(), value.GetFloat());
    }

    /// <summary>
    /// Picks the constructor that matches the two kinds. Any pairing not caught by the three
    /// integer cases goes to the float-and-float constructor.
    /// </summary>
    public static CssSize FromReaders(NumericValue2 width, NumericValue2 height)
    {
        if (width.GetKind() == NumericValue2.NumericKind.Integer && height.GetKind() == NumericValue2.NumericKind.Integer)
        {
            return new CssSize(width.GetInt(), height.GetInt());
        }

        if (width.GetKind() == NumericValue2.NumericKind.Integer && height.GetKind() == NumericValue2.NumericKind.Float)
        {
            return new CssSize(width.GetInt(), height.GetFloat());
        }

        if (width.GetKind() == NumericValue2.NumericKind.Float && height.GetKind() == NumericValue2.NumericKind.Integer)
        {
            return new CssSize(width.GetFloat(), height.GetInt());
        }

        return new CssSize(width.GetFloat(), height.GetFloat());
    }
}

/// <summary>
/// Length wrapper whose Create factory admits only non-negative, non-percentage values.
/// </summary>
internal struct Measure : IEquatable<Measure>
{
    private readonly CssLength2 value;

    private Measure(CssLength2 value)
    {
        this.value = value;
    }

    public static readonly Measure Zero = new Measure(CssLength2.Zero);

    public bool IsValid()
    {
        return this.value.IsValid();
    }

    public CssLength2 GetValue()
    {
        return this.value;
    }

    public bool Equals(Measure other)
    {
        return this.value.Equals(other.value);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        return other is Measure && this.Equals((Measure) other);
    }

    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    public static bool operator ==(Measure left, Measure right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Measure left, Measure right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// The percentage check comes first, so a negative percentage reports the percentage error.
    /// </summary>
    public static Measure Create(CssLength2 length)
    {
        if (length.IsPercentage())
        {
            throw new ArgumentOutOfRangeException("length", length.ToString(), "Percentage is not supported by border radii");
        }

        if (length.IsNegative())
        {
            throw new ArgumentOutOfRangeException("length", length.ToString(), "Value must be equal or greater than 0");
        }

        return new Measure(length);
    }
}

/// <summary>
/// Exports the renderer's sheets as HTML. It writes one CSS resource per sheet and acts as the
/// Aspose.Cells stream provider, so extra files produced during each workbook save become tracked
/// resources.
/// </summary>
internal sealed class WorkbookHtmlExporter : HtmlResourceViewBase, Aspose.Cells.IStreamProvider
{
    /// <summary>
    /// Numbers resources per extension. It is assigned only inside WriteStyleLinks, so InitStream
    /// works only while that method runs.
    /// </summary>
    private NameCounter nameCounter;
    /// <summary>
    /// Holds every opened resource stream until the using block in WriteStyleLinks ends.
    /// </summary>
    private ResourceReleaser releaser;
    private readonly SpreadsheetRenderer renderer;

    private SpreadsheetRenderer GetRenderer()
    {
        return this.renderer;
    }

    /// <summary>
    /// The page number is not used, because every sheet job goes into one document. The writer is
    /// flushed rather than disposed, since disposing a StreamWriter also closes output.
    /// </summary>
    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        List<SheetRenderJob> jobs = GetRenderer().GetSheetJobs();
        System.IO.StreamWriter writer = new System.IO.StreamWriter(output, Encoding.UTF8);
        writer.Write("<head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1\"><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><style>");
        this.WriteStyleLinks(writer, jobs);
        writer.Write("</style></head>");
        this.WriteScriptTags(writer, jobs);
        writer.Write("</body>");
        writer.Flush();
    }

    private void WriteStyleLinks(System.IO.StreamWriter writer, List<SheetRenderJob> jobs)
    {
        // Assigning the fields inside the using statements makes them available to InitStream.
        // Aspose.Cells calls InitStream from the save inside RenderSheetCss, so the fields must be
        // set before the loop begins.
        using (NameCounter counter = this.nameCounter = new NameCounter())
        using (ResourceReleaser resourceReleaser = this.releaser = new ResourceReleaser(new ReleaseResourceStream(this.ReleaseResourceStream2)))
        {
            // One-based index, matching the numbers written into the link and script text.
            for (int index = 1; index <= jobs.Count; index++)
            {
                SheetRenderJob job = jobs[index - 1];
                // The CSS resource takes its number before the sheet is saved, so files the
                // library requests during that save get later numbers.
                GalnoRas.Viewer.Results.Resource resource = this.CreateCssResource();
                System.IO.Stream stream = this.OpenResourceStream(1, resource);
                // The stream is registered before anything is written to it, so the releaser
                // already holds it when the rendered CSS is written.
                this.releaser.AddEntry(1, resource, stream);
                StreamExtensions.WriteText(this.RenderSheetCss(index, job), stream, Encoding.UTF8);
                string url = this.GetResourceUrl(1, resource);
                string prefix = (index == 1) ? "<link rel=\"stylesheet\" type=\"text/css\" href=\"" : string.Empty;
                // Arguments are reordered by the format: the prefix comes first, then the index
                // and url. Index 1 yields the link opening followed by "1.css?attachmentFileName="
                // and the url. Later sheets start directly with their number.
                writer.Write("{1}{0}.css?attachmentFileName={2}\" />", index, prefix, url);
            }
        }
    }

    /// <summary>
    /// For each sheet it writes "&lt;body&gt;", then the script opening (first sheet only), then
    /// the index with ".js" and the HTML-encoded sheet name, so a sheet name such as "A&lt;B" is
    /// emitted as "A&amp;lt;B".
    /// </summary>
    private void WriteScriptTags(System.IO.StreamWriter writer, List<SheetRenderJob> jobs)
    {
        for (int index = 1; index <= jobs.Count; index++)
        {
            SheetRenderJob job = jobs[index - 1];
            string prefix = (index == 1) ? "<script type=\"text/javascript\" src=\"" : string.Empty;
            writer.Write(
                "<body>{0}{1}.js\"></script>{2}", prefix, index,
                System.Net.WebUtility.HtmlEncode(job.SheetName()));
        }
    }

    /// <summary>
    /// Saves the job's workbook as HTML into memory with options specific to that sheet, reads the
    /// CSS back as text and rewrites its table selector.
    /// </summary>
    private string RenderSheetCss(int index, SheetRenderJob job)
    {
        Aspose.Cells.HtmlSaveOptions options = this.CreateSaveOptions(index);
        using (MemoryStream stream = new MemoryStream())
        {
            job.SaveWorkbook(stream, options);
            string css = StreamExtensions.ReadAllText(stream, null);
            return this.ReplaceTableSelector(css);
        }
    }

    /// <summary>
    /// Scopes the generated "table.waffle" rules to tables under the #viewport element, so each
    /// occurrence becomes "#viewport table".
    /// </summary>
    private string ReplaceTableSelector(string css)
    {
        StringBuilder builder = new StringBuilder(css);
        builder.Replace("table.waffle", "#viewport table");
        return builder.ToString();
    }

    /// <summary>
    /// Resources created here pass false to CreateResource, while resources that Aspose.Cells
    /// requests pass true.
    /// </summary>
    private GalnoRas.Viewer.Results.Resource CreateCssResource()
    {
        string extension = ".css";
        int number = this.nameCounter.Next(extension);
        return this.CreateResource(extension, number, false);
    }

    /// <summary>
    /// Exports only the active worksheet's print area, with its CSS kept separate. Comments,
    /// default font, headings, grid lines and text overflow come from the viewer options. Setting
    /// StreamProvider to this routes extra output files through InitStream. The cell CSS prefix
    /// comes from the sheet index, so class names from different sheets stay apart.
    /// </summary>
    private Aspose.Cells.HtmlSaveOptions CreateSaveOptions(int index)
    {
        return new Aspose.Cells.HtmlSaveOptions(Aspose.Cells.SaveFormat.Html)
        {
            ExportPrintAreaOnly = true,
            ExportActiveWorksheetOnly = true,
            ExportWorksheetCSSSeparately = true,
            ExportDataOptions = Aspose.Cells.HtmlExportDataOptions.All,
            IsExportComments = this.htmlOptions.RenderComments,
            DefaultFontName = this.htmlOptions.DefaultFontName,
            ExportHeadings = this.htmlOptions.SpreadsheetOptions.RenderHeadings,
            ExportExtraHeadings = true,
            ExportGridLines = this.htmlOptions.SpreadsheetOptions.RenderGridLines,
            HtmlCrossStringType = SpreadsheetRenderer.ToHtmlCrossType(this.htmlOptions.SpreadsheetOptions.TextOverflowMode),
            StreamProvider = this,
            CellCssPrefix = this.GetResourceName(index)
        };
    }

    /// <summary>
    /// Called by Aspose.Cells for each extra file it saves. The extension comes from the library's
    /// default path and picks the counter sequence. The resource's URL becomes the custom path
    /// written into the HTML, and the opened stream is handed back and registered with the
    /// releaser.
    /// </summary>
    void Aspose.Cells.IStreamProvider.InitStream(Aspose.Cells.StreamProviderOptions options)
    {
        string extension = System.IO.Path.GetExtension(options.DefaultPath);
        int number = this.nameCounter.Next(extension);
        GalnoRas.Viewer.Results.Resource resource = this.CreateResource(extension, number, true);
        string url = this.GetResourceUrl(1, resource);
        System.IO.Stream stream = this.OpenResourceStream(1, resource);
        this.releaser.AddEntry(1, resource, stream);
        options.CustomPath = url;
        options.Stream = stream;
    }

    /// <summary>
    /// Left empty because the releaser, not this callback, owns the streams opened in InitStream.
    /// </summary>
    void Aspose.Cells.IStreamProvider.CloseStream(Aspose.Cells.StreamProviderOptions options)
    {
    }
}
