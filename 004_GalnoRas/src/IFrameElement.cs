/*
 * Models an iframe element that keeps its source, name, width and height in typed fields and takes
 * no children. FromAttributes builds one from parsed attributes, FinalizeElement writes the fields
 * back into the attribute collection, and CloneNode copies the fields plus the other attributes.
 * Every method that would add, find, return or render a child either throws or gives an empty
 * answer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

internal sealed class IFrameElement : ParentElement, IFinalizable
{
    public const string TagName = "iframe";

    /// <summary>
    /// Width and height start at 300 and 150, and FinalizeElement compares against these same
    /// numbers to decide whether to write them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort width = 300;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort height = 150;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string source;

    public ushort Width()
    {
        return this.width;
    }

    public void Width(ushort value)
    {
        this.width = value;
    }

    public ushort Height()
    {
        return this.height;
    }

    public void Height(ushort value)
    {
        this.height = value;
    }

    public string Name()
    {
        return this.name;
    }

    public void Name(string value)
    {
        // A name made only of white space is stored as null, so FinalizeElement does not write it
        // unless a name attribute already exists.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            this.name = null;
            return;
        }

        this.name = value;
    }

    public string Source()
    {
        return this.source;
    }

    public void Source(string value)
    {
        // A blank source becomes about:blank rather than null.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            this.source = "about:blank";
            return;
        }

        this.source = value;
    }

    [SpecialName]
    public override string GetTagName()
    {
        return TagName;
    }

    [SpecialName]
    public override ElementCategory GetNodeType()
    {
        // The element counts as flow, phrasing, embedded and interactive content at once, while
        // ContentCategory reports none for what it may contain.
        return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.Interactive;
    }

    [SpecialName]
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    public override ErrorMessage ValidateChild<T>(T child)
    {
        // A child is rejected for any tag by returning an error message, not by throwing as the
        // other child methods do.
        return new ErrorMessage(string.Format("IFRAME element cannot have children elements at all, so specified '{0}' cannot be added as a child", child.GetTagName()));
    }

    public void FinalizeElement()
    {
        // src is always written, even when source is still null because no src attribute was
        // given.
        this.attributes.SetAttribute("src", this.source);
        if (!TextDirectionHelper.IsWhiteSpaceOnly(this.name) || this.attributes.Contains("name"))
        {
            this.attributes.SetAttribute("name", this.name);
        }

        // Width is written when it differs from 300 or a width attribute already exists. Width 300
        // with no attribute writes nothing, and width 640 writes "640".
        if (this.width != 300 || this.attributes.Contains("width"))
        {
            this.attributes.SetAttribute("width", this.width.ToString());
        }

        if (this.height != 150 || this.attributes.Contains("height"))
        {
            this.attributes.SetAttribute("height", this.height.ToString());
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        IFrameElement clone = new IFrameElement
        {
            source = source,
            name = name,
            width = width,
            height = height
        };
        // The four field-driven attributes are skipped here, since the clone's fields carry them
        // and FinalizeElement writes them back.
        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), new string[] { "src", "name", "width", "height" });
        return clone;
    }

    [SpecialName]
    public override bool HasChildren()
    {
        return false;
    }

    [SpecialName]
    public override int ChildCount()
    {
        return 0;
    }

    [SpecialName]
    public override StyleNode FirstChild()
    {
        return null;
    }

    [SpecialName]
    public override StyleNode LastChild()
    {
        return null;
    }

    public override TChild ChildElementOfTypeAt<TChild>(int index)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override void ChildElementAt<T>(T child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override void RemoveChild<T>(T child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override T AppendChild2<T>(T child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override T PrependChild<T>(T child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    [SpecialName]
    public override bool AcceptsChildren()
    {
        return false;
    }

    public override ParentElement FindChild(string tagName)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override ParentElement AppendChild(string tagName)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override string RenderChildren(RenderSettings6 settings)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    public override T WrapChild<T>(T child)
    {
        throw new InvalidOperationException("IFRAME element cannot have children at all");
    }

    internal static IFrameElement FromAttributes(AttributeCollection2 attributes)
    {
        IFrameElement element = new IFrameElement();
        // A null or empty collection gives an element with every field at its default: source and
        // name are null, and width and height are 300 and 150.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return element;
        }

        string src = attributes.GetValue("src");
        if (src != null)
        {
            element.Source(src);
        }

        string frameName = attributes.GetValue("name");
        if (frameName != null)
        {
            element.Name(frameName);
        }

        // Surrounding white space is allowed and the invariant culture is used. " 640 " gives 640,
        // while "70000" or "-1" is outside the ushort range, fails to parse and leaves the default
        // of 300.
        if (ushort.TryParse(attributes.GetValue("width"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var parsedWidth))
        {
            element.Width(parsedWidth);
        }

        if (ushort.TryParse(attributes.GetValue("height"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var parsedHeight))
        {
            element.Height(parsedHeight);
        }

        // All other attributes are kept as they are, and the four handled above are skipped so
        // that the fields remain their only source.
        AttributeCollection2.CopyExcept(attributes, element.GetAttributes(), new string[] { "src", "name", "width", "height" });
        return element;
    }
}
