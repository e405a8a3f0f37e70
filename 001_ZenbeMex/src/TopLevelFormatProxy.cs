/*
 * A node of kind TopLevelFormat that stores a document state, a section node, a procedure info and
 * a list format set by its owner, and forwards brush and pen to the section node. Title, alias,
 * caption, enabled and visible depend on dqgz().IsTopLevel: unless it is true, getters return
 * empty or false and setters do nothing. WriteTo hands the node to a new ShapeTool for output.
 */
using ZenbeMex;

internal sealed class TopLevelFormatProxy : CloneableNode3, IPartialStyleSet
{
    private StyleSettingsBuilder documentState;
    private SectionNode sectionNode;
    private ProcedureInfo styleCollection;
    private ListFormat3 listFormat;
    private bool topLevelFlag;

    public TopLevelFormatProxy()
    {
    }

    /// <summary>
    /// Each call builds a fresh ShapeTool around this node and applies it to input.
    /// </summary>
    internal void WriteTo(BuildInput input)
    {
        ShapeTool shapeTool = new ShapeTool(this);
        shapeTool.ApplyShape(input);
    }

    internal override ShapeType2 GetNodeKind()
    {
        return ShapeType2.TopLevelFormat;
    }

    internal StyleSettingsBuilder GetDocumentState()
    {
        return documentState;
    }

    internal void SetDocumentState(StyleSettingsBuilder value)
    {
        this.documentState = value;
    }

    internal SectionNode GetSectionNode()
    {
        return sectionNode;
    }

    internal void SetSectionNode(SectionNode value)
    {
        this.sectionNode = value;
    }

    internal ListFormat3 GetListFormat()
    {
        return listFormat;
    }

    internal void SetListFormat(ListFormat3 value)
    {
        this.listFormat = value;
    }

    internal ProcedureInfo GetStyleCollection()
    {
        return styleCollection;
    }

    internal void SetStyleCollection(ProcedureInfo value)
    {
        this.styleCollection = value;
    }

    /// <summary>
    /// Brush and pen read and write through sectionNode's bfju() and bfjt(), so SetSectionNode must
    /// be called first; while the section node is null these members throw NullReferenceException.
    /// </summary>
    public FillStyle3 Brush()
    {
        return this.sectionNode.bfju().aqyf();
    }

    public void Assign(FillStyle3 value)
    {
        this.sectionNode.bfju().aqyf(value);
    }

    public LineFormat Pen()
    {
        return this.sectionNode.bfjt().dqpv();
    }

    public void Assign(LineFormat value)
    {
        this.sectionNode.bfjt().dqpv(value);
    }

    /// <summary>
    /// Font is not kept: the getter returns null and the matching Assign discards its value.
    /// </summary>
    public ServiceContainer Font()
    {
        return null;
    }

    public void Assign(ServiceContainer value)
    {
    }

    /// <summary>
    /// Returns an empty string instead of the base title when dqgz() is not top level; the alias
    /// and caption overrides follow the same rule.
    /// </summary>
    public override string GetTitle()
    {
        if (!dqgz().IsTopLevel)
        {
            return string.Empty;
        }
        return base.GetTitle();
    }

    /// <summary>
    /// While not top level the value is dropped without reaching the base, so no title is stored.
    /// </summary>
    public override void SetTitle(string value)
    {
        if (dqgz().IsTopLevel)
        {
            base.SetTitle(value);
        }
    }

    public override string GetAlias()
    {
        if (!dqgz().IsTopLevel)
        {
            return string.Empty;
        }
        return base.GetAlias();
    }

    public override void SetAlias(string value)
    {
        if (dqgz().IsTopLevel)
        {
            base.SetAlias(value);
        }
    }

    public override string GetCaption()
    {
        if (!dqgz().IsTopLevel)
        {
            return string.Empty;
        }
        return base.GetCaption();
    }

    public override void SetCaption(string value)
    {
        if (dqgz().IsTopLevel)
        {
            base.SetCaption(value);
        }
    }

    /// <summary>
    /// base.GetEnabled() is consulted only when dqgz() is top level; otherwise the result is false.
    /// </summary>
    internal override bool GetEnabled()
    {
        return dqgz().IsTopLevel && base.GetEnabled();
    }

    internal override void SetEnabled(bool value)
    {
        if (dqgz().IsTopLevel)
        {
            base.SetEnabled(value);
        }
    }

    internal override bool GetVisible()
    {
        return dqgz().IsTopLevel && base.GetVisible();
    }

    internal override void SetVisible(bool value)
    {
        if (dqgz().IsTopLevel)
        {
            base.SetVisible(value);
        }
    }

    /// <summary>
    /// The IsTopLevel checks above use dqgz(), not this flag, which is only stored and returned
    /// here.
    /// </summary>
    internal bool GetTopLevelFlag()
    {
        return topLevelFlag;
    }

    internal void SetTopLevelFlag(bool value)
    {
        topLevelFlag = value;
    }
}
