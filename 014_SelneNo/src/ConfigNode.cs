using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

/// <summary>
/// Represents a node of a styled element tree.
/// </summary>
[Configuration(FormatKind.OptIn)]
public class ConfigNode
{
    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigNode"/> class.
    /// </summary>
    /// <param name="name">Name of the tag.</param>
    /// <param name="properties">The properties.</param>
    /// <param name="parent">The parent.</param>
    public ConfigNode(string name, Dictionary<string, string> properties = null, ConfigNode parent = null) : this(name, string.Empty, properties, parent)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigNode"/> class.
    /// </summary>
    /// <param name="name">Name of the tag.</param>
    /// <param name="value">The value.</param>
    /// <param name="properties">The properties.</param>
    /// <param name="parent">The parent.</param>
    public ConfigNode(string name, string value, Dictionary<string, string> properties = null, ConfigNode parent = null)
    {
        this.Value = value ?? string.Empty;
        this.SetName(name);
        this.SetParent(parent);
        if (properties != null)
        {
            this.Properties = properties;
        }

        // Initialize runs after properties are assigned, so the Layout it creates sees the node's
        // name and parent.
        this.Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigNode"/> class.
    /// </summary>
    [DefaultConstructor]
    public ConfigNode()
    {
        this.Initialize();
    }

    #endregion // Public Constructors

    #region Internal Fields

    /// <summary>
    /// Gets or sets <see cref="ConfigNode"/> collected properties.
    /// </summary>
    [Serialized]
    internal Dictionary<string, string> extras = new Dictionary<string, string>();

    #endregion // Internal Fields

    #region Private Fields

    /// <summary>
    /// Parent node
    /// </summary>
    [Serialized]
    private ConfigNode parent;

    /// <summary>
    /// Children are keyed by integer index; FindChild assumes the keys are 0..Count-1.
    /// </summary>
    [Serialized]
    private Dictionary<int, ConfigNode> children = new Dictionary<int, ConfigNode>();

    /// <summary>
    /// Name of tag.
    /// </summary>
    [Serialized]
    private string name = string.Empty;

    /// <summary>
    /// Path of tag
    /// </summary>
    [Serialized]
    private string path = string.Empty;

    [Serialized]
    internal List<string> Tags = new List<string>();

    [Serialized]
    internal List<string> Aliases = new List<string>();

    [Serialized]
    internal List<string> Notes = new List<string>();

    [Serialized]
    internal List<string> Flags = new List<string>();

    [Serialized]
    internal List<string> Hints = new List<string>();

    [Serialized]
    internal List<string> Warnings = new List<string>();

    [Serialized]
    private FillMode2 contentInfo;

    // current index in the document
    [Serialized]
    private int level = -1;

    [Serialized]
    internal List<string> Errors = new List<string>();

    [Serialized]
    internal List<string> Options = new List<string>();

    [Serialized]
    internal List<string> Keys = new List<string>();

    [Serialized]
    internal List<string> Tokens = new List<string>();

    [Serialized]
    internal List<string> Prefixes = new List<string>();

    [Serialized]
    internal List<string> Suffixes = new List<string>();

    /// <summary>
    /// Object - transform matrix
    /// </summary>
    [Serialized]
    internal Dictionary<object, Matrix> transforms = new Dictionary<object, Matrix>();

    private GraphicsPath outline;

    private Dictionary<string, string> properties = new Dictionary<string, string>();

    private Dictionary<string, string> defaults = new Dictionary<string, string>();

    private Dictionary<string, string> metadata = new Dictionary<string, string>();

    private string value = string.Empty;

    private ElementStyle layout;
    #endregion // Private Fields

    #region Public Methods

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <returns>The parent.</returns>
    public virtual ConfigNode GetParent()
    {
        return this.GetParentNode();
    }

    /// <summary>
    /// Gets the content info.
    /// </summary>
    /// <returns>The content info.</returns>
    public virtual FillMode2 GetContentInfo()
    {
        return this.contentInfo;
    }

    /// <summary>
    /// Gets the outline path
    /// </summary>
    /// <returns>The outline.</returns>
    public virtual GraphicsPath GetOutline()
    {
        return outline;
    }

    [Serialized]
    private SerializablePath OutlineData
    {
        // The GraphicsPath is serialized through a SerializablePath wrapper and rebuilt on read.
        get { return new SerializablePath(outline); }
        set { outline = value.ToGraphicsPath(); }
    }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <returns>The parent.</returns>
    public ConfigNode GetParentNode()
    {
        return this.parent;
    }

    /// <summary>
    /// Sets the parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    public void SetParent(ConfigNode parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Gets or sets the properties.
    /// </summary>
    [Serialized]
    public Dictionary<string, string> Properties
    {
        get { return properties; }
        set { properties = value; }
    }

    /// <summary>
    /// Gets or sets the default properties.
    /// </summary>
    [Serialized]
    public Dictionary<string, string> Defaults
    {
        get { return defaults; }
        set { defaults = value; }
    }

    /// <summary>
    /// Gets or sets the metadata.
    /// </summary>
    [Serialized]
    public Dictionary<string, string> Metadata
    {
        get { return metadata; }
        set { metadata = value; }
    }

    /// <summary>
    /// Gets the child tags.
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, ConfigNode> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Sets child tags collection
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetChildren(Dictionary<int, ConfigNode> value)
    {
        this.children = value;
    }

    /// <summary>
    /// Gets the name of tag.
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Sets the name of tag.
    /// </summary>
    /// <param name="name">The name.</param>
    public void SetName(string name)
    {
        this.name = name;
    }

    [Serialized]
    public string Value
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Gets the tag path.
    /// </summary>
    /// <returns></returns>
    public string GetPath()
    {
        return this.path;
    }

    /// <summary>
    /// Sets the tag path.
    /// </summary>
    /// <param name="value">The path.</param>
    public void SetPath(string value)
    {
        this.path = value;
    }

    /// <summary>
    /// Gets the index of the tag in the document.
    /// </summary>
    /// <returns></returns>
    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Sets the index of the tag in the document.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLevel(int value)
    {
        this.level = value;
    }

    /// <summary>
    /// Gets or sets the bounds of the tag.
    /// </summary>
    [Serialized]
    internal ElementStyle Layout
    {
        get { return layout; }
        private set { layout = value; }
    }

    /// <summary>
    /// Get the bounding box
    /// </summary>
    /// <returns>The connected rectangle boundaries.</returns>
    public ImageSizeResolver MeasureBounds()
    {
        var transformMatrix = new TransformParser();
        var attributes = new UnitConverter();
        var fromSize = System.Drawing.SizeF.Empty;
        var shapes = new ElementStyle(this);

        shapes.ParseAttributes(transformMatrix, attributes, fromSize);

        var bounds = shapes.Bounds;
        var aabb = new RectangleF(shapes.Left, shapes.Top, shapes.Width, shapes.Height);

        var result = new ImageSizeResolver();
        result.SetContentBounds(aabb);
        result.SetClipBounds(bounds);

        return result;
    }

    /// <summary>
    /// Return matched child tag or null
    /// </summary>
    /// <param name="Name">Name of the tag.</param>
    /// <returns>The child tag.</returns>
    public ConfigNode FindChild(string Name)
    {
        ConfigNode element = this;
        var mTagCount = element.GetChildren().Count;
        // Depth-first search with case-insensitive names; the nearest match in index order wins,
        // and the node itself is not checked.
        for (int idx = 0, loopTo = mTagCount - 1; idx <= loopTo; idx++)
        {
            var tag = element.GetChildren()[idx];
            if (tag != null)
            {
                if (tag.GetName().Equals(Name, StringComparison.OrdinalIgnoreCase))
                {
                    return tag;
                }
                else
                {
                    var mTagMatched = tag.FindChild(Name);
                    if (mTagMatched != null)
                        return mTagMatched;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Checks the inheritance.
    /// </summary>
    public void MergeDefaults()
    {
        Dictionary<string, string> InlineStyles = ParseInlineStyles(this);
        // When a key is present in either the properties or the inline style but the paired key is
        // absent from both, the paired key is added with a fixed value.
        if (this.Properties.ContainsKey(StringTable.GetString(1522690880)) || InlineStyles.ContainsKey(StringTable.GetString(1522690880)))
        {
            if (!this.Properties.ContainsKey(StringTable.GetString(1522562977)) && !InlineStyles.ContainsKey(StringTable.GetString(1522562977)))
            {
                this.Properties.Add(StringTable.GetString(1522562977), StringTable.GetString(1522928618));
            }
        }

        // A default is copied only when the key is in neither the properties nor the inline style.
        foreach (var item in this.Defaults)
        {
            var addProperty = false;
            if (this.Properties.ContainsKey(item.Key))
            {
                // property exists in element
                addProperty = true;
            }
            else if (this.Properties.ContainsKey(StringTable.GetString(1522717788)) && InlineStyles.ContainsKey(item.Key))
            {
                // property exists in element style definition
                addProperty = true;
            }

            if (!addProperty)
            {
                // property does not exist in element and in style definition, copy it to element
                this.Properties.Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Determines whether this instance has sub-tags.
    /// </summary>
    /// <returns><c>true</c> if this instance has sub-tags; otherwise, <c>false</c></returns>
    public virtual bool HasChildren()
    {
        return (this.GetChildren().Count > 0);
    }

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    /// <returns>The copy.</returns>
    public virtual object Clone()
    {
        var result = new ConfigNode();
        CopyInto(this, result);
        return result;
    }

    /// <summary>
    /// Copies necessary data from one hierarchy to another.
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static void CopyInto(ConfigNode from, ConfigNode to)
    {
        // A null on either side makes this a silent no-op.
        if (from == null || to == null)
        {
            return;
        }

        // Clear target
        to.Properties.Clear();
        to.Defaults.Clear();
        to.Metadata.Clear();
        to.extras.Clear();
        to.GetChildren().Clear();

        // Copy data from source element to target
        foreach (var property in from.Properties)
        {
            to.Properties.Add(property.Key, property.Value);
        }

        foreach (var property in from.Defaults)
        {
            to.Defaults.Add(property.Key, property.Value);
        }

        foreach (var property in from.Metadata)
        {
            to.Metadata.Add(property.Key, property.Value);
        }

        foreach (var property in from.extras)
        {
            to.extras.Add(property.Key, property.Value);
        }

        to.SetName(from.GetName());

        to.Value = from.Value;

        to.SetPath(from.GetPath());
        // The parent is shared with the source, not cloned, so a top-level copy still points at
        // the source's parent.
        to.SetParent(from.GetParentNode());
        to.SetLevel(from.GetLevel());

        // Copy child elements
        foreach (var child in from.children)
        {
            var target = (ConfigNode)child.Value.Clone();
            target.parent = to;
            to.children.Add(child.Key, target);
        }

        if (from.Layout != null)
        {
            // init bounds only in case not NULL - otherwise target will be padded with empty bounds
            to.Layout = from.Layout.Clone();
        }
        else
        {
            to.Layout = null;
        }
    }

    /// <summary>
    /// Sets the parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    public void AttachTo(ConfigNode parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents the current <see cref="ConfigNode"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents the current <see cref="ConfigNode"/>.
    /// </returns>
    public override string ToString()
    {
        var result = new StringBuilder();
        result.AppendLine(StringTable.GetString(1523535166) + this.GetName());
        result.AppendLine(StringTable.GetString(1523535150) + this.Value);
        result.AppendLine(StringTable.GetString(1523535108) + this.GetPath());

        result.AppendLine(string.Format(StringTable.GetString(1523535344), this.GetLevel()));
        result.AppendLine(string.Format(StringTable.GetString(1523535342), this.GetContentInfo()));
        result.AppendLine(StringTable.GetString(1523535322) + (this.GetParent() != null ? this.GetParent().GetName() : StringTable.GetString(1522930163)));
        result.AppendLine(string.Format(StringTable.GetString(1523535307), this.GetChildren()?.Count ?? 0));

        result.AppendLine(StringTable.GetString(1523535277));
        foreach (var item in this.Properties)
        {
            result.AppendLine(StringTable.GetString(1523535263) + item.Key + StringTable.GetString(1522945210) + item.Value + StringTable.GetString(1522944746));
        }

        result.AppendLine(StringTable.GetString(1523535238));
        foreach (var item in this.Defaults)
        {
            result.AppendLine(StringTable.GetString(1523535263) + item.Key + StringTable.GetString(1522945210) + item.Value + StringTable.GetString(1522944746));
        }

        result.AppendLine(StringTable.GetString(1523534969));
        foreach (var item in this.Metadata)
        {
            result.AppendLine(StringTable.GetString(1523535263) + item.Key + StringTable.GetString(1522945210) + item.Value + StringTable.GetString(1522944746));
        }

        result.AppendLine(StringTable.GetString(1523534934));
        foreach (var item in this.extras)
        {
            result.AppendLine(StringTable.GetString(1523535263) + item.Key + StringTable.GetString(1522945210) + item.Value + StringTable.GetString(1522944746));
        }

        return result.ToString();
    }

    /// <summary>
    /// Gets the attribute value.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public string GetProperty(string name)
    {
        if (this.Properties.ContainsKey(name))
        {
            return this.Properties[name];
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the style value.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public string GetInheritedProperty(string name)
    {
        if (this.Layout.GetOwner().Properties.ContainsKey(name))
        {
            // The lookup checks the layout owner's properties but reads this node's own, so a key
            // missing here throws.
            return this.Properties[name];
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion // Public Methods

    #region Private Methods

    /// <summary>
    /// Initializes this object
    /// </summary>
    private void Initialize()
    {
        // init basic style - for all tags
        this.Defaults.Add(StringTable.GetString(1522562977), StringTable.GetString(1522664319));

        // set bounds
        this.Layout = new ElementStyle(this);
    }

    /// <summary>
    /// Gets the inline styles.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <returns></returns>
    private static Dictionary<string, string> ParseInlineStyles(ConfigNode tag)
    {
        var result = new Dictionary<string, string>();
        if (!tag.Properties.ContainsKey(StringTable.GetString(1522717788)))
        {
            return result;
        }

        var inlineStyles = tag.Properties[StringTable.GetString(1522717788)];

        // The inline style value is split into rules and then into name and value; rules without
        // both parts are skipped, and a repeated name keeps its last value.
        var rules = inlineStyles.Split(new[] { StringTable.GetString(1522883709) }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var rule in rules)
        {
            var ruleItem = rule.Split(new[] { StringTable.GetString(1522931419) }, StringSplitOptions.RemoveEmptyEntries);
            if (ruleItem.Length >= 2)
            {
                result[ruleItem[0].Trim()] = ruleItem[1].Trim();
            }
        }

        return result;
    }

    #endregion // Private methods
}
