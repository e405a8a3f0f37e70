/*
 * Comparison node that wraps a VBA module and exposes its name and source code. It stores the
 * change type, child nodes, style changes, style target and bounds, which the comparison fills in
 * through the read and write overrides.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Aspose.Slides.Vba;
using System.Drawing;
internal sealed class VbaModuleItem : TextSourceBase
{
    private readonly IVbaModule vbaModule;
    private ChangeType changeType;
    private List<ComparisonNode3> children;
    private List<StyleChangeInfo> styleChanges;
    private ChartTitleStyle styleTarget;
    /// <summary>
    /// Stays empty, all zero, until WriteBounds is called; styleTarget likewise stays null until it
    /// is set.
    /// </summary>
    private RectangleF bounds;
    internal VbaModuleItem(IVbaModule vbaModule)
    {
        this.vbaModule = vbaModule;
        // Starting at None with empty lists lets AttachChild and callers adding style changes add
        // items without first creating the lists.
        WriteChangeType(ChangeType.None);
        WriteStyleChanges(new List<StyleChangeInfo>());
        WriteChildren(new List<ComparisonNode3>());
    }

    internal override string GetName()
    {
        string name = this.vbaModule.Name;
        return name;
    }

    internal override string SourceCode()
    {
        string sourceCode = this.vbaModule.SourceCode;
        return sourceCode;
    }

    public override string GetDisplayText()
    {
        // Every module returns the same fixed label here, so modules are told apart by GetName
        // instead.
        return "VbaModule";
    }

    internal override ChangeType ReadChangeType()
    {
        ChangeType value = this.changeType;
        return value;
    }

    internal override void WriteChangeType(ChangeType value)
    {
        this.changeType = value;
    }

    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        List<ComparisonNode3> value = this.children;
        return value;
    }

    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        this.children = value;
    }

    internal sealed override List<StyleChangeInfo> ReadStyleChanges()
    {
        List<StyleChangeInfo> value = this.styleChanges;
        return value;
    }

    internal sealed override void WriteStyleChanges(List<StyleChangeInfo> value)
    {
        this.styleChanges = value;
    }

    internal override ChartTitleStyle ReadStyleTarget()
    {
        ChartTitleStyle value = this.styleTarget;
        return value;
    }

    internal override void WriteStyleTarget(ChartTitleStyle value)
    {
        this.styleTarget = value;
    }

    internal override RectangleF ReadBounds()
    {
        RectangleF value = this.bounds;
        return value;
    }

    internal override void WriteBounds(RectangleF value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Appends to whatever list WriteChildren last stored, so a list put in place there receives
    /// later children.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 child)
    {
        this.ReadChildren().Add(child);
    }

    internal override object ReadSource()
    {
        IVbaModule module = this.vbaModule;
        return module;
    }

    internal override string GetKey()
    {
        // The key is the module's source code, not its name, so two modules with identical code
        // produce the same key.
        string key = this.SourceCode();
        return key;
    }
}
