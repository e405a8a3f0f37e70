/*
 * Models an iframe element that never holds children. Load fills src, name, width and height from
 * a raw attribute collection into typed fields, and AddChild writes them back into Attributes.
 * Clone and Load copy the fields and then pass the same four names to NamedItemCollection2.Copy.
 * Every method that would add, insert or fetch a child throws InvalidOperationException.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal sealed class IFrameTagWriter : ElementNode4
{
    #region Constants

    public const string TagName = "iframe";

    #endregion

    #region Instance Fields

    /// <summary>
    /// Default width used until Width is set; AddChild compares against this same 300, and height
    /// likewise against 150.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort width = 300;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort height = 150;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;

    /// <summary>
    /// Starts as null and stays null until Src is assigned, so a tag that never goes through the
    /// setter passes null as the src value in AddChild.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string src;

    #endregion

    #region Instance Properties

    public ushort Width
    {
        get { return this.width; }

        set { this.width = value; }
    }

    public ushort Height
    {
        get { return this.height; }

        set { this.height = value; }
    }

    public string Name
    {
        get { return this.name; }

        set
        {
            // Null or empty input is stored as null, so AddChild treats it like an absent name.
            if (TextDirectionAlt.IsNullOrEmpty(value))
            {
                this.name = null;
                return;
            }

            this.name = value;
        }
    }

    public string Src
    {
        get { return this.src; }

        set
        {
            // Null or empty input becomes "about:blank" instead of null, so once assigned, src
            // always holds a non-empty value.
            if (TextDirectionAlt.IsNullOrEmpty(value))
            {
                this.src = "about:blank";
                return;
            }

            this.src = value;
        }
    }

    #endregion

    #region Overrides

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Embedded | ContentCategories.Interactive;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.None;
    }

    public override OperationResult ValidateChild<TChild>(TChild childTag)
    {
        // Every child is refused: the message is built for any TChild, with its GetName2 value
        // placed into {0}.
        string typeErrorMessage = "IFRAME element cannot have children elements at all, so specified '{0}' cannot be added as a child";
        TChild childTagLocal = childTag;
        return new OperationResult(String.Format(typeErrorMessage, childTagLocal.GetName2()));
    }

    protected internal override void AddChild(IStringAttributes properties)
    {
        // src is added unconditionally; the other three are added only when they carry non-default
        // data or the collection already has that key, in which case the key is written again with
        // the field value. Example: width 300 with no width key is skipped, while width 640 is
        // written as "640".
        NamedItemCollection2 builder = this.Attributes;
        builder.Add("src", this.src);

        if (!TextDirectionAlt.IsNullOrEmpty(this.name) || builder.Contains("name"))
        {
            builder.Add("name", this.name);
        }

        if (this.width != 300 || builder.Contains("width"))
        {
            builder.Add("width", this.width.ToString());
        }

        if (this.height != 150 || builder.Contains("height"))
        {
            builder.Add("height", this.height.ToString());
        }
    }

    public override DocumentNode Clone()
    {
        IFrameTagWriter copiedTag = new IFrameTagWriter();

        // Fields are assigned directly, bypassing the Name and Src setters, so values are copied
        // as they are, without the empty-string handling.
        copiedTag.src = this.src;
        copiedTag.name = this.name;
        copiedTag.width = this.width;
        copiedTag.height = this.height;

        NamedItemCollection2.Copy(this.GetContext(), copiedTag.GetContext(), new string[] { "src", "name", "width", "height" });

        return copiedTag;
    }

    /// <summary>
    /// The child queries report no children, and each child mutator below throws instead of
    /// accepting one.
    /// </summary>
    public override bool HasChildNodes()
    {
        return false;
    }

    public override int GetChildCount()
    {
        return 0;
    }

    public override DocumentNode2 FirstChildNode()
    {
        return null;
    }

    public override DocumentNode2 LastChildNode()
    {
        return null;
    }

    public override TChild GetChildNode<TChild>(int index)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override void GetChildElement<TChild>(TChild child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override void InsertChild<TChild>(TChild child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override TChild PrependChild<TChild>(TChild child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override TChild AppendChild<TChild>(TChild child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override bool IsNested()
    {
        return false;
    }

    public override ElementNode4 CreateChild(string tagName)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override ElementNode4 InsertElement(string tagName)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override string Serialize(IStringAttributes attributes)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override TChild InsertAfter<TChild>(TChild child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    #endregion

    /// <summary>
    /// Loads the iframe element from the given attributes.
    /// </summary>
    /// <param name="attributes">The source attributes.</param>
    /// <returns>The loaded element.</returns>
    internal static IFrameTagWriter Load(NamedItemCollection2 attributes)
    {
        IFrameTagWriter tagWriter = new IFrameTagWriter();

        // With no attributes the tag keeps its defaults: src null, name null, 300 by 150.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return tagWriter;
        }

        // Only values that are present go through the setters, so an empty src becomes
        // "about:blank", while a missing src leaves the field null.
        string formRawValue = attributes.GetValue("src");
        if (formRawValue != null)
        {
            tagWriter.Src = formRawValue;
        }

        formRawValue = attributes.GetValue("name");
        if (formRawValue != null)
        {
            tagWriter.Name = formRawValue;
        }

        ushort parsedRawValue;
        // Parsing allows surrounding whitespace and uses invariant culture: " 640 " gives 640,
        // while "-5", "70000" or "50%" fail the ushort parse and leave the default in place.
        if (ushort.TryParse(attributes.GetValue("width"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
            NumberFormatInfo.InvariantInfo, out parsedRawValue))
        {
            tagWriter.Width = parsedRawValue;
        }

        if (ushort.TryParse(attributes.GetValue("height"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
            NumberFormatInfo.InvariantInfo, out parsedRawValue))
        {
            tagWriter.Height = parsedRawValue;
        }

        // The collection is copied into the tag's context only after the typed fields are set,
        // with the four handled names passed to Copy as in Clone.
        NamedItemCollection2.Copy(attributes, tagWriter.GetContext(), new string[] { "src", "name", "width", "height" });

        return tagWriter;
    }
}
