/*
 * Keeps a tree node made of a tag, title, text, depth, index and parent, plus hashtables of
 * attributes, styles, classes, links and children, and ArrayLists and Metadata for other callers.
 * Every constructor ends with AddDefaultStyles, so each node starts with one style entry.
 * MergeAttributes folds styles into the attributes table and uses ParseInlineStyle to read
 * declarations out of one attribute, so that an inline setting is not overridden. Clone copies the
 * keyed tables one level deep and clones the children recursively.
 */
using System.Collections;
using System.Drawing.Drawing2D;

internal class ElementNode6
{
    [Tracked]
    private ElementNode6 parent;
    private int depth;
    private string title;
    private GraphicsPath path;
    /// <summary>
    /// Constructors that take an attributes table replace this table rather than fill it, so later
    /// Adds from MergeAttributes go into the caller's table.
    /// </summary>
    private Hashtable attributes = new Hashtable();
    private Hashtable styles = new Hashtable();
    private Hashtable classes = new Hashtable();
    internal Hashtable Links = new Hashtable();
    /// <summary>
    /// Keys are int positions. Clone reads keys 0 to Count-1 and appends with Count as the key, so
    /// the keys must run from 0 with no gaps.
    /// </summary>
    private Hashtable children = new Hashtable();
    private string tag = string.Empty;
    private string text = string.Empty;
    internal ArrayList Rows = new ArrayList();
    internal ArrayList Columns = new ArrayList();
    internal ArrayList Cells = new ArrayList();
    internal ArrayList Shapes = new ArrayList();
    internal ArrayList Edges = new ArrayList();
    internal ArrayList Ranges = new ArrayList();
    /// <summary>
    /// The value is -1 until SetIndex is called.
    /// </summary>
    private int index = -1;
    internal ArrayList Points = new ArrayList();
    internal ArrayList Segments = new ArrayList();
    internal ArrayList Anchors = new ArrayList();
    internal ArrayList Markers = new ArrayList();
    internal ArrayList Labels = new ArrayList();
    internal ArrayList Frames = new ArrayList();
    internal Hashtable Metadata = new Hashtable();

    /// <summary>
    /// This constructor sets the title to empty, while the parameterless constructor leaves it
    /// null. Depth stays 0.
    /// </summary>
    public ElementNode6(string tag, Hashtable attributes, ElementNode6 parent)
    {
      this.SetTag(tag);
      this.SetTitle(string.Empty);
      this.SetParent(parent);
      this.SetAttributes(attributes);
      this.AddDefaultStyles();
    }

    public ElementNode6(string tag, string title, Hashtable attributes, ElementNode6 parent, int depth)
    {
      this.SetTitle(title);
      this.SetTag(tag);
      this.SetParent(parent);
      this.SetAttributes(attributes);
      this.SetDepth(depth);
      this.AddDefaultStyles();
    }

    public ElementNode6(string tag, Hashtable attributes, ElementNode6 parent, int depth)
    {
      this.SetTag(tag);
      this.SetTitle(string.Empty);
      this.SetParent(parent);
      this.SetAttributes(attributes);
      this.SetDepth(depth);
      this.AddDefaultStyles();
    }

    /// <summary>
    /// Leaves the title null and the attributes as an empty table. Clone builds its copies with
    /// this constructor.
    /// </summary>
    public ElementNode6() => this.AddDefaultStyles();

    public virtual ElementNode6 ResolveParent() => this.GetParent();

    public virtual GraphicsPath GetPath() => this.path;

    public ElementNode6 GetParent() => this.parent;

    public void SetParent(ElementNode6 value) => this.parent = value;

    public int GetDepth() => this.depth;

    public void SetDepth(int value) => this.depth = value;

    public Hashtable GetAttributes() => this.attributes;

    public void SetAttributes(Hashtable value) => this.attributes = value;

    public Hashtable GetStyles() => this.styles;

    public void SetStyles(Hashtable value) => this.styles = value;

    public Hashtable GetClasses() => this.classes;

    public void SetClasses(Hashtable value) => this.classes = value;

    public Hashtable GetChildren() => this.children;

    public void SetChildren(Hashtable value) => this.children = value;

    public string GetTag() => this.tag;

    public void SetTag(string value) => this.tag = value;

    public string GetTitle() => this.title;

    public void SetTitle(string value) => this.title = value;

    public string GetText() => this.text;

    public void SetText(string value) => this.text = value;

    public int GetIndex() => this.index;

    public void SetIndex(int value) => this.index = value;

    public void MergeAttributes()
    {
      Hashtable inlineStyles = ElementNode6.ParseInlineStyle(this);
      // When the first pooled key is set as an attribute or inline, the second key gets a pooled
      // value unless it is already set in either place.
      if (this.GetAttributes().ContainsKey((object) StringPool.Lookup(-187826404)) || inlineStyles.ContainsKey((object) StringPool.Lookup(-187826404)))
      {
        if (!this.GetAttributes().ContainsKey((object) StringPool.Lookup(-187826178)) && !inlineStyles.ContainsKey((object) StringPool.Lookup(-187826178)))
          this.GetAttributes().Add((object) StringPool.Lookup(-187826178), (object) StringPool.Lookup(-187720485));
      }
      // This loop runs after the step above, and AddDefaultStyles put the second key into styles.
      // A value added above is therefore kept and not replaced by the default style.
      foreach (object key in this.GetStyles().Keys)
      {
        string name = key.ToString();
        bool present = false;
        if (this.GetAttributes().ContainsKey((object) name))
        {
          present = true;
        }
        else
        {
          // A style that is named inside the inline attribute is treated as set, even though it is
          // not an attribute key of its own.
          if (this.GetAttributes().ContainsKey((object) StringPool.Lookup(-187747897)) && inlineStyles.ContainsKey((object) name))
            present = true;
        }
        // The checks above keep Add from meeting an existing key, which Hashtable.Add rejects with
        // ArgumentException.
        if (!present)
          this.GetAttributes().Add((object) name, this.GetStyles()[(object) name]);
      }
    }

    public virtual bool HasChildren() => this.GetChildren().Count > 0;

    public virtual object Clone()
    {
      // The new node already holds the default style, so the style copy below skips that key and
      // the clone keeps the default value for it.
      ElementNode6 node = new ElementNode6();
      // Values are copied as references, so any mutable values stay shared with this node.
      foreach (object key1 in this.GetAttributes().Keys)
      {
        string name = key1.ToString();
        if (!node.GetAttributes().ContainsKey((object) name))
          node.GetAttributes().Add((object) name, this.GetAttributes()[(object) name]);
      }
      foreach (object key2 in this.GetStyles().Keys)
      {
        string styleName = key2.ToString();
        if (!node.GetStyles().ContainsKey((object) styleName))
          node.GetStyles().Add((object) styleName, this.GetStyles()[(object) styleName]);
      }
      foreach (object key3 in this.GetClasses().Keys)
      {
        string className = key3.ToString();
        if (!node.GetClasses().ContainsKey((object) className))
          node.GetClasses().Add((object) className, this.GetClasses()[(object) className]);
      }
      foreach (object key4 in this.Links.Keys)
      {
        string linkName = key4.ToString();
        if (!node.Links.ContainsKey((object) linkName))
          node.Links.Add((object) linkName, this.Links[(object) linkName]);
      }
      // Title, index, path, the ArrayLists and Metadata are not copied, and the parent reference
      // is shared.
      node.SetTag(this.GetTag());
      node.SetText(this.GetText());
      node.SetParent(this.GetParent());
      node.SetDepth(this.GetDepth());
      int count = this.GetChildren().Count;
      for (int childIndex = 0; childIndex < count; ++childIndex)
      {
        // A missing key gives null here, and the Clone call then throws NullReferenceException.
        // Each cloned child keeps its existing parent reference and does not point to the new
        // node.
        ElementNode6 child = (ElementNode6) this.GetChildren()[(object) childIndex];
        node.GetChildren().Add((object) node.GetChildren().Count, child.Clone());
      }
      return (object) node;
    }

    /// <summary>
    /// Hashtable.Add throws if the key already exists, so this must run once on a styles table that
    /// lacks the key. The constructors call it on the fresh field table.
    /// </summary>
    private void AddDefaultStyles() => this.GetStyles().Add((object) StringPool.Lookup(-187826178), (object) StringPool.Lookup(-188049200));

    private static Hashtable ParseInlineStyle(ElementNode6 node)
    {
      Hashtable hashtable = new Hashtable();
      // An absent attribute yields an empty table, so the lookups in MergeAttributes find nothing.
      if (!node.GetAttributes().ContainsKey((object) StringPool.Lookup(-187747897)))
        return hashtable;
      foreach (string declaration in GeometryUtil.SplitByAny(node.GetAttributes()[(object) StringPool.Lookup(-187747897)].ToString(), new string[1]
      {
        StringPool.Lookup(-187745842)
      }))
      {
        string[] parts = GeometryUtil.SplitByAny(declaration, new string[1]
        {
          StringPool.Lookup(-187745934)
        });
        if (parts.Length >= 2)
        {
          // Parts after the second one are dropped, and a repeated name keeps its last value.
          string name = parts[0].Trim();
          string value = parts[1].Trim();
          hashtable[(object) name] = (object) value;
        }
      }
      return hashtable;
    }
}
