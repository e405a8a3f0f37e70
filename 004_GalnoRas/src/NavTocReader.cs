using System.Collections.Generic;
using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;

/// <summary>
/// Toc Navigator class.
/// </summary>
internal sealed class NavTocReader
{
    /// <summary>
    /// Depth of the reader when this instance was created; Process stops as soon as the reader
    /// moves above it, so each instance only reads its own subtree.
    /// </summary>
    private readonly XmlReader reader;
    private readonly IList<string> htmlPaths;
    private readonly string tocRoot;
    private readonly List<TocItem> result;
    private readonly int baseDepth;
    private readonly int nextDepth;
    private string title;
    private string currentNodeName;

    private NavTocReader(XmlReader reader, IList<string> htmlPaths, string tocRoot, TocItem parent)
    {
        this.reader = reader;
        this.htmlPaths = htmlPaths;
        this.tocRoot = tocRoot;
        this.result = new List<TocItem>();
        this.title = null;
        this.currentNodeName = null;
        this.baseDepth = reader.Depth;
        // Depth given to every item this instance adds: 0 at the top level, one more than the
        // parent's depth for nested navPoints.
        this.nextDepth = parent == null ? 0 : parent.Depth + 1;
    }
    /// <summary>
    /// make toc from ncx Xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="htmlPaths"></param>
    /// <param name="tocRoot"></param>
    /// <returns>toc items</returns>
    public static List<TocItem> ReadToc(XmlReader reader, IList<string> htmlPaths, string tocRoot)
    {
        return NavTocReader.FromParent(reader, htmlPaths, tocRoot, null);
    }
    /// <summary>
    /// Make toc from ncx xml.
    /// </summary>
    /// <param name="reader">xml reader</param>
    /// <param name="htmlPaths">pages paths</param>
    /// <param name="tocRoot">tocroot</param>
    /// <param name="parent">parents toc</param>
    /// <returns>toc items</returns>
    private static List<TocItem> FromParent(XmlReader reader, IList<string> htmlPaths, string tocRoot, TocItem parent)
    {
        var navigator = new NavTocReader(reader, htmlPaths, tocRoot, parent);
        navigator.Process();
        return navigator.result;
    }

    private static string RemoveFragment(string src)
    {
        if (string.IsNullOrEmpty(src))
        {
            return string.Empty;
        }

        var fragmentIdx = src.IndexOf('#');
        // A src with no '#' or one that starts with '#' is returned whole; "ch1.html#s2" becomes
        // "ch1.html".
        if (fragmentIdx <= 0)
        {
            return src;
        }

        return src.Substring(0, fragmentIdx);
    }
    /// <summary>
    /// Get Last created toc.
    /// </summary>
    /// <returns></returns>
    private TocItem GetLastParent()
    {
        if (this.result.Count != 0)
        {
            return this.result[this.result.Count - 1];
        }

        return null;
    }

    private void Process()
    {

        // ReadNavPoint runs first so a nested navPoint goes to a child reader before anything else
        // sees it. CaptureText runs before TrackElement, so a text node is matched against the
        // name of the last element seen. The loop ends at the end of input or on the first node
        // above baseDepth.
        do
        {
            this.ReadNavPoint();
            this.CaptureText();
            this.ReadContent();
            this.TrackElement();
        }
        while (this.reader.Read() && this.reader.Depth >= this.baseDepth);

    }
    /// <summary>
    /// If the current node is a nested <see cref="XmlNodeType.Element"/> navPoint,
    /// reads its items and adds them to the result.
    /// </summary>
    public void ReadNavPoint()
    {
        if (this.reader.NodeType == XmlNodeType.Element && this.reader.Name == "navPoint"
            && this.reader.Depth > this.baseDepth)
        {
            // A nested navPoint takes the last item added as its parent, so one must already
            // exist.
            if (this.result.Count == 0)
            {
                throw new GalnoRasParserException("Invalid toc format");
            }

            // The child reader moves the shared reader past the nested subtree, so the remaining
            // steps of this pass act on the node where it stopped. Child items are added to this
            // same flat list after their parent and carry their own Depth.
            this.result.AddRange(
                    NavTocReader.FromParent(this.reader, this.htmlPaths, this.tocRoot, GetLastParent()));
        }
    }
    /// <summary>
    /// Takes the value of a <see cref="XmlNodeType.Text"/> node inside a text element
    /// and stores it as the title until it is added to the result.
    /// </summary>
    public void CaptureText()
    {
        if (this.currentNodeName == "text" && this.reader.NodeType == XmlNodeType.Text)
        {
            this.title = this.reader.Value;
        }
    }
    /// <summary>
    /// If the current <see cref="XmlNodeType.Element"/> is content,
    /// adds a toc item for its src page and clears the stored title.
    /// </summary>
    public void ReadContent()
    {
        if (this.reader.NodeType == XmlNodeType.Element && this.reader.Name == "content")
        {
            var src = this.reader.GetAttribute("src");
            // The page index is looked up by exact string match of tocRoot combined with src; it
            // is null when the path is not in htmlPaths.
            var page = this.htmlPaths.IndexOf(Path.Combine(this.tocRoot, NavTocReader.RemoveFragment(src)));
            this.result.Add(
                new TocItem(
                    this.nextDepth,
                    this.title,
                    page != -1
                        ? (int?)page
                        : null));
            // Cleared so a later content without its own text gets a null title instead of reusing
            // this one.
            this.title = null;
        }
    }
    /// <summary>
    /// Indicates that the current node is a <see cref="XmlNodeType.Element"/> Store name temporarily.
    /// </summary>
    public void TrackElement()
    {
        if (this.reader.NodeType == XmlNodeType.Element)
        {
            this.currentNodeName = this.reader.Name;
        }
    }

}
