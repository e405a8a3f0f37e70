/*
 * Lays text content out as lines and hands them on. SetScale must run first: it builds measured
 * runs from the feature source and lets the first render engine segment them into lines for the
 * given width. SetTransform then places each stored line on a target with its indent and
 * alignment. GetTransform gathers the lines that have content into one node.
 */
using System.Collections.Generic;

internal sealed class ItemLayoutBuilder : ITransformable
{
    private List<IMeasure> _measures;
    private readonly IFeatureSource _source;
    private readonly IPackageSet _packages;
    private IList<LineLayout> _lines = new List<LineLayout>();

    public ItemLayoutBuilder(IFeatureSource source, IPackageSet packages)
    {
        this._source = source;
        this._packages = packages;
    }

    public void SetScale(double width)
    {
        var runBuilder = new RunBuilder(this._packages);
        this._measures = runBuilder.BuildRuns(Bounds);
        IRenderEngine engine = this._packages.GetFirst();
        IMeasurable measurable = new ValueSequence(Bounds.GetFormat(), width);
        this._lines = engine.Segment(this._measures, measurable);
    }

    public void SetTransform(IPositionable2 target)
    {
        for (int i = 0; i < this._lines.Count; i++)
        {
            LineLayoutBase line = this._lines[i];
            double offset = GetLineOffset(i);
            target.Place(line, Bounds.GetFormat().GetLayoutArea(), offset, Bounds.GetFormat().GetLineSpacing(), GetLineAlignment(i));
        }
    }

    private double GetLineOffset(int index)
    {
        if (index != 0) return Bounds.GetFormat().GetLeftIndent();
        if (Bounds.GetFormat().GetFirstLineIndent() < 0d) return 0d;
        return Bounds.GetFormat().GetLeftIndent() + Bounds.GetFormat().GetFirstLineIndent();
    }

    private Alignment2 GetLineAlignment(int index)
    {
        // A justified block leaves its last line left-aligned. When there is only one line, that
        // line is the last one and is left-aligned too.
        if (index == this._lines.Count - 1 && Bounds.GetFormat().GetAlignment() == Alignment2.Justify)
            return Alignment2.Left;
        return Bounds.GetFormat().GetAlignment();
    }

    public DrawingElement2 GetTransform()
    {
        var block = new CloneableNode();
        foreach (LineLayout line in this._lines)
        {
            if (!line.HasContent()) continue;
            block.AppendChild(line.ToBlock());
        }
        return block;
    }

    public IFeatureSource Bounds => this._source;

    public List<IMeasure> GetItems()
    {
        return this._measures;
    }

    public IList<LineLayout> GetEntries()
    {
        return this._lines;
    }
}
