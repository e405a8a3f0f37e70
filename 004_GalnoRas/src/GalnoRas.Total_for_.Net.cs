/*
 * Defines several independent internal helpers for document conversion. PageNodeIndex maps
 * document nodes to the pages they fall on, using a layout collector plus its own start and end
 * page overrides. It can also split paragraphs and runs that cross page boundaries and then
 * rebuild the layout. The other types cover spreadsheet-style column names, an Off/On label table,
 * tree export to text and HTML, a parent/child container, a CHM-only settings adapter, a named
 * buffered stream, a settings holder, and a CSS name/value pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Answers page questions for nodes. Overrides recorded through RecordPageRange take priority over
/// the layout collector's own start and end page indexes.
/// </summary>
internal sealed class PageNodeIndex
{
    private readonly ZenbeMex.Layout.LayoutCollector layoutCollector;

    /// <summary>
    /// Stays null until the first CollectNodesByPage call builds it, and is kept after that;
    /// ResetLayout clears only the two override maps.
    /// </summary>
    private IDictionary<int, IList<ZenbeMex.Node>> nodesByPage;

    /// <summary>
    /// Start page overrides keyed by node; a node with no entry falls back to the layout collector.
    /// </summary>
    private readonly IDictionary<ZenbeMex.Node, int> startPages = new Dictionary<ZenbeMex.Node, int>();

    private readonly IDictionary<ZenbeMex.Node, int> endPages = new Dictionary<ZenbeMex.Node, int>();

    internal PageNodeIndex(ZenbeMex.Layout.LayoutCollector a)
    {
        layoutCollector = a;
    }

    internal ZenbeMex.Document GetDocument()
    {
        return layoutCollector.Document;
    }

    internal int StartPageOf(ZenbeMex.Node a)
    {
        if (!this.startPages.ContainsKey(a))
        {
            return this.layoutCollector.GetStartPageIndex(a);
        }
        return this.startPages[a];
    }

    internal int EndPageOf(ZenbeMex.Node a)
    {
        if (!this.endPages.ContainsKey(a))
        {
            return this.layoutCollector.GetEndPageIndex(a);
        }
        return this.endPages[a];
    }

    /// <summary>
    /// Counts pages inclusively, so a node that starts on page 3 and ends on page 5 spans 5 - 3 + 1
    /// = 3 pages.
    /// </summary>
    internal int PageSpan(ZenbeMex.Node a)
    {
        int num = EndPageOf(a);
        return num - this.StartPageOf(a) + 1;
    }

    internal IList<ZenbeMex.Node> CollectNodesByPage(int a, int b, ZenbeMex.NodeType c)
    {
        // Pages are 1-based. With 10 pages, a start of 0 or 11 throws here, and (a=3, b=2) passes
        // this check but fails the next one because b < a.
        if (a < 1 || a > this.GetDocument().PageCount)
        {
            throw new InvalidOperationException("'startPage' is out of range");
        }
        if (b < 1 || b > this.GetDocument().PageCount || b < a)
        {
            throw new InvalidOperationException("'endPage' is out of range");
        }
        BuildPageMap();
        IList<ZenbeMex.Node> list = new List<ZenbeMex.Node>();
        this.CollectNodes(a, b, c, list);
        return list;
    }

    private void CollectNodes(int a, int b, ZenbeMex.NodeType c, IList<ZenbeMex.Node> l)
    {
        for (int i = a; i <= b; i++)
        {
            // Pages with no body nodes have no entry in the map and are skipped.
            if (!nodesByPage.ContainsKey(i))
            {
                continue;
            }
            foreach (ZenbeMex.Node item in nodesByPage[i])
            {
                ZenbeMex.Node node = item;
                // Skips nodes with no parent, such as the document itself or nodes that are no
                // longer attached to the tree.
                if (node.ParentNode == null)
                {
                    continue;
                }
                if (c == ZenbeMex.NodeType.Any || node.NodeType == c)
                {
                    // A node that spans several pages sits in each of those pages' lists, so this
                    // check keeps it once, at its first page in the range.
                    if (!l.Contains(node))
                    {
                        l.Add(node);
                    }
                }
            }
        }
    }

    internal void SplitParagraphs()
    {
        ZenbeMex.Paragraph paragraph = null;
        ZenbeMex.Document document = GetDocument();
        foreach (ZenbeMex.Paragraph childNode in document.GetChildNodes(ZenbeMex.NodeType.Paragraph, isDeep: true))
        {
            paragraph = childNode;
            // Only paragraphs whose first and last pages differ have their runs split.
            if (this.StartPageOf(paragraph) != EndPageOf(paragraph))
            {
                SplitRuns(paragraph);
            }
        }
        // The splits change the content, so the cached layout and the overrides are discarded
        // before the document is visited with a gxf built on this index.
        this.ResetLayout();
        this.GetDocument().Accept(new gxf(this));
    }

    internal void RecordPageRange(ZenbeMex.Node a, int b, int c)
    {
        // A page value of 0 or below leaves any existing override in place, so callers can update
        // just one end of the range.
        if (b > 0)
        {
            this.startPages[a] = b;
        }
        if (c > 0)
        {
            endPages[a] = c;
        }
    }

    /// <summary>
    /// True for a HeaderFooter node or for any node nested inside one; these nodes are left out of
    /// the page map.
    /// </summary>
    private static bool IsInHeaderFooter(ZenbeMex.Node a)
    {
        if (a.NodeType != ZenbeMex.NodeType.HeaderFooter)
        {
            return a.GetAncestor(ZenbeMex.NodeType.HeaderFooter) != null;
        }
        return true;
    }

    private void BuildPageMap()
    {
        if (nodesByPage != null)
        {
            return;
        }
        nodesByPage = new Dictionary<int, IList<ZenbeMex.Node>>();
        foreach (ZenbeMex.Node item in AnnotationWordsHelper.GetAllChildNodes(GetDocument()))
        {
            if (!IsInHeaderFooter(item))
            {
                int num = this.StartPageOf(item);
                int num2 = EndPageOf(item);
                // Adds the node under every page it covers. For example, start 2 and end 4 places
                // it in the lists for pages 2, 3 and 4, and a start after the end places it
                // nowhere.
                for (int i = num; i <= num2; i++)
                {
                    if (!nodesByPage.ContainsKey(i))
                    {
                        nodesByPage.Add(i, new List<ZenbeMex.Node>());
                    }
                    nodesByPage[i].Add(item);
                }
            }
        }
    }

    private void SplitRuns(ZenbeMex.Paragraph a)
    {
        ZenbeMex.Run run = null;
        foreach (ZenbeMex.Run run2 in a.Runs)
        {
            run = run2;
            if (this.StartPageOf(run) != EndPageOf(run))
            {
                SplitRunAtSpaces(run);
            }
        }
    }

    /// <summary>
    /// Splits the run just before each space-led word, working from the last word backward so each
    /// cut is measured on the text that remains.
    /// </summary>
    private void SplitRunAtSpaces(ZenbeMex.Run a)
    {
        string[] array = a.Text.Split(' ');
        for (int num = array.Length - 1; num >= 0; num--)
        {
            // Example: "ab cd ef" is cut at 5 and then at 2, giving "ab", " cd" and " ef". A cut
            // point of 1 or less is skipped, so the first word stays in the original run.
            if (a.Text.Length - array[num].Length - 1 > 1)
            {
                SplitRunAt(a, a.Text.Length - array[num].Length - 1);
            }
        }
    }

    private static ZenbeMex.Run SplitRunAt(ZenbeMex.Run a, int b)
    {
        // A deep clone carries over the run's formatting. The clone takes the tail from position
        // b, the original keeps the head, and the clone is placed right after it.
        ZenbeMex.Run run = (ZenbeMex.Run)a.Clone(isCloneChildren: true);
        run.Text = a.Text.Substring(b);
        a.Text = a.Text.Substring(0, b);
        a.ParentNode.InsertAfter(run, a);
        return run;
    }

    private void ResetLayout()
    {
        // Clears the collector before UpdatePageLayout, so the later page lookups come from the
        // new layout rather than stale entries.
        this.layoutCollector.Clear();
        this.GetDocument().UpdatePageLayout();
        this.startPages.Clear();
        endPages.Clear();
    }
}
internal static class ColumnNameHelper
{
    /// <summary>
    /// Turns a 1-based number into a column name of one or two letters. Upper case is kept when b
    /// is true; otherwise the result is lowered.
    /// </summary>
    internal static string ToColumnName(int a, bool b)
    {
        string text;
        if (a < 1)
        {
            throw new ArgumentOutOfRangeException("number");
        }
        text = "";
        if (a <= 26)
        {
            text = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[a - 1].ToString();
        }
        else
        {
            // Example: 28 gives quotient 1 and remainder 2, which is "AB". 52 gives remainder 0,
            // which is adjusted to quotient 1 and letter 26, giving "AZ". Above 702 ("ZZ") the
            // quotient exceeds 26 and the letter lookup throws.
            int num = Math.DivRem(a, 26, out var result);
            if (result == 0)
            {
                num--;
                result = 26;
            }
            text = text + "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[num - 1]
                .ToString() + "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[result - 1]
                .ToString();
        }
        if (!b)
        {
            text = text.ToLowerInvariant();
        }
        return text;
    }
}
/// <summary>
/// Maps the integer values 0 and 1 to the labels "Off" and "On".
/// </summary>
internal sealed class ToggleLabels2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        {
            0,
            "Off"
        },
        {
            1,
            "On"
        }
    };
}
internal static partial class TreeExport
{
    private static readonly NumberFormatInfo numberFormat;

    static TreeExport()
    {
        // The invariant culture's NumberFormat is read-only, so it is cloned before its group
        // separator is changed. With this separator, "N0" formats 1234567 as "1 234 567".
        numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        numberFormat.NumberGroupSeparator = " ";
    }

    private static void WriteTree(TreeNode7<ZipEntryKey> a, TextWriter b)
    {
        List<TreeNode7<ZipEntryKey>> list = a.TraverseNodes(TraversalOrder.DepthFirst, SearchDirection.Forward);
        // Starts at index 1 to skip the first node of the depth-first list, the starting node.
        // Each later node is indented by its level minus one tabs, so a level-3 node gets two
        // tabs.
        for (int i = 1; i < list.Count; i++)
        {
            TreeNode7<ZipEntryKey> node = list[i];
            b.Write(new string('\t', node.GetLevel() - 1));
            b.WriteLine(node.GetValue().GetEntryName().atpa());
        }
        b.Flush();
    }

    internal static HtmlDom BuildTree(TreeNode7<ZipEntryKey> a, string b, bool c, string l)
    {
        // The HTML document comes from bfph. The value l is passed only when c is false.
        HtmlDom dom = bfph(b, c ? null : l);
        ParentElement root = (ParentElement)dom.GetDomAccessor().ccpm();
        // Both the tree node and its ZipEntryKey value must report being the root. This check runs
        // after the DOM has been created.
        if (!a.IsRoot() || !a.GetValue().IsRoot())
        {
            throw new ArgumentException("Specified node of a tree must be its root", "tree");
        }
        // Only the root's first child, the root element and the flag are handed to the bfph
        // overload that fills the tree.
        TreeNode7<ZipEntryKey> firstChild = a.GetFirstChild();
        ParentElement parent = root;
        bool flag = c;
        bfph(firstChild, parent, flag);
        return dom;
    }

    /// <summary>
    /// Uses the extension's format family as a CSS class name and returns it. The first style sheet
    /// must already exist.
    /// </summary>
    private static string AddIconRule(string a, HtmlDom b)
    {
        string iconClass = FileFormatMap.GetFamilyForExtension(a);
        RulesetList rulesets = ((Collection<CssStyleSheet>)b.GetStyleSheets())[0].GetRuleSets();
        ClassSelector r = new ClassSelector(iconClass);
        // The rule is added only if no rule with this class selector exists, so several files of
        // the same family share one background-image rule.
        if (rulesets.GetRuleset(r, false) == null)
        {
            SelectorRule item = new SelectorRule(r, new DeclarationBlock
            {
                new CssBackgroundImage(FileFormatMap.GetFormatIcon(iconClass))
            });
            rulesets.Append(item);
        }
        return iconClass;
    }
}
/// <summary>
/// Holds an ordered list of children and one parent link. The __n4147f3fc868007add1018fed overloads
/// either forward a visitor to the children or get and set the parent.
/// </summary>
internal abstract class NodeContainer : IStateHolder
{
    [Index]
    private IStateHolder parent;

    private readonly List<IStateHolder> children = new List<IStateHolder>();

    protected NodeContainer()
    {
    }

    /// <summary>
    /// Passes the visitor to each child in list order.
    /// </summary>
    public virtual void __n4147f3fc868007add1018fed(ElementVisitor2 a)
    {
        foreach (IStateHolder item in children)
        {
            item.__n4147f3fc868007add1018fed(a);
        }
    }

    public void InsertChild(int a, IStateHolder b)
    {
        // Sets the child's parent to this container before storing it.
        b.__n4147f3fc868007add1018fed(this);
        children.Insert(a, b);
    }

    /// <summary>
    /// Returns the new child's position, which is the last index after the add.
    /// </summary>
    public int AddChild(IStateHolder a)
    {
        a.__n4147f3fc868007add1018fed(this);
        children.Add(a);
        return children.Count - 1;
    }

    /// <summary>
    /// Checks the index first so a bad value fails with an "index" argument error. The removed
    /// child keeps its parent link.
    /// </summary>
    public void RemoveChildAt(int a)
    {
        if (a < 0 || a >= children.Count)
        {
            throw new ArgumentOutOfRangeException("index");
        }
        children.RemoveAt(a);
    }

    public void ClearChildren()
    {
        this.children.Clear();
    }

    public int IndexOfChild(IStateHolder a)
    {
        return this.children.IndexOf(a);
    }

    [IndexerName("cshi")]
    public IStateHolder this[int a] => this.children[a];

    public int GetChildCount()
    {
        return this.children.Count;
    }

    [SpecialName]
    public IStateHolder __n4147f3fc868007add1018fed()
    {
        return parent;
    }

    [SpecialName]
    public void __n4147f3fc868007add1018fed(IStateHolder a)
    {
        parent = a;
    }
}
internal sealed class SettingsConvertAdapter : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public SettingsConvertAdapter(ConverterSettings a)
    {
        settings = a;
    }

    /// <summary>
    /// Returns documents that are not CHM unchanged. A CHM document is processed by a
    /// ConverterSettingsHolder4 built from the stored settings and true.
    /// </summary>
    public IConvertibleDocument Process(IConvertibleDocument a, QuavaLioptions b, CancellationToken c = default(CancellationToken))
    {
        if ((Enumeration)a.FileType() != (Enumeration)WebFileType.Chm)
        {
            return a;
        }
        ConverterSettingsHolder4 holder = new ConverterSettingsHolder4(settings, true);
        return holder.Process(a, b, c);
    }
}
internal sealed class NamedBufferedStream
{
    private readonly string fileName;

    private readonly Stream stream;

    /// <summary>
    /// The size c sets the BufferedStream buffer, which rejects a value of zero or below. Reads
    /// then go through BufferedReadStream.
    /// </summary>
    public NamedBufferedStream(string a, Stream b, int c)
    {
        fileName = a;
        stream = new BufferedReadStream(new BufferedStream(b, c));
    }

    public string GetFileName()
    {
        return fileName;
    }

    public Stream GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Drains the rest of the stream before closing it.
    /// </summary>
    public void CloseStream()
    {
        StreamUtility.Drain(this.stream);
        this.stream.Close();
    }

    private sealed class BufferedReadStream : ForwardingStream2
    {
        /// <summary>
        /// Reads through StreamUtility.ReadBlock on the wrapped stream instead of a plain Read.
        /// </summary>
        public override int Read(byte[] a, int b, int c)
        {
            return StreamUtility.ReadBlock(this.inner, a, b, c);
        }
    }
}
internal sealed class ParameterSet2
{
    private long offset;

    private string label;

    private MeteredItemList options;

    private long length;

    /// <summary>
    /// Options start as an empty list, so GetOptions returns a list until SetOptions replaces it.
    /// Offset and length start at 0 and the label at null.
    /// </summary>
    public ParameterSet2()
    {
        options = new MeteredItemList();
    }

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long a)
    {
        offset = a;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string a)
    {
        label = a;
    }

    public MeteredItemList GetOptions()
    {
        return options;
    }

    public void SetOptions(MeteredItemList a)
    {
        options = a;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long a)
    {
        length = a;
    }
}
internal sealed class NameValuePair : IEquatable<NameValuePair>, IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    /// <summary>
    /// Rejects any name for which TextDirectionAlt.bxfi returns true. The value is not checked.
    /// </summary>
    public NameValuePair(string a, string b)
    {
        if (TextDirectionAlt.bxfi(a))
        {
            throw new ArgumentException("Name cannot be NULL, empty or whitespaces", "name");
        }
        name = a;
        SetValue(b);
    }

    [SpecialName]
    public string GetValueText()
    {
        return name;
    }

    [SpecialName]
    public string GetValue()
    {
        return value;
    }

    public void SetValue(string a)
    {
        value = a;
    }

    public bool Equals(NameValuePair a)
    {
        if (this == a)
        {
            return true;
        }
        if (a == null)
        {
            return false;
        }
        // Names match ignoring case and values match exactly. So ("Lang","en") equals
        // ("LANG","en") but not ("lang","EN").
        return GetValueText().Equals(a.GetValueText(), StringComparison.OrdinalIgnoreCase) && GetValue().Equals(a.GetValue(), StringComparison.Ordinal);
    }

    public override bool Equals(object a)
    {
        if (this == a)
        {
            return true;
        }
        if (a == null)
        {
            return false;
        }
        // Requires the exact same runtime type, not just a compatible one.
        if (a.GetType() != GetType())
        {
            return false;
        }
        return Equals((NameValuePair)a);
    }

    bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue a)
    {
        if (a is NameValuePair)
        {
            return Equals((NameValuePair)a);
        }
        return false;
    }

    /// <summary>
    /// Hashes only the name, ignoring case, which fits Equals: equal pairs always have names that
    /// match ignoring case.
    /// </summary>
    public override int GetHashCode()
    {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(name);
    }

    /// <summary>
    /// Wraps the value in the opening quote on both sides. For example, name lang, quote " and
    /// value en give: lang = "en".
    /// </summary>
    public string ToCssString(IStringAttributes a)
    {
        return string.Format("{0} = {1}{2}{1}", GetValueText(), a.GetOpeningQuote(), GetValue());
    }

    /// <summary>
    /// Writes the same text as ToCssString directly to the writer.
    /// </summary>
    public void WriteCss(IStringAttributes a, TextWriter b)
    {
        b.Write("{0} = {1}{2}{1}", GetValueText(), a.GetOpeningQuote(), GetValue());
    }
}
