/*
 * Groups the elements of a source into a flat list of runs. A break element becomes a
 * LayoutSettings item, and the shapes of each other element are added to the current run or to a
 * new run, depending on style.
 */
using System.Collections.Generic;

internal sealed class RunBuilder
{
    private List<IMeasure> items;
    private readonly IPackageSet packageSet;

    public RunBuilder(IPackageSet packageSet) => this.packageSet = packageSet;

    public List<IMeasure> BuildRuns(IFeatureSource source) {
        // The list is replaced on every call, so the builder can be reused and results from
        // earlier calls stay separate.
        this.items = new List<IMeasure>();
        foreach (IElementSource element in source.GetElements())
        {
            if (element is ElementNode2)
                this.AddElement((ElementNode2) element);
            else if (element is BreakElement)
                this.AddBreak();
        }
        return this.items;
    }

    private void AddBreak() => this.items.Add((IMeasure) new LayoutSettings());

    private void AddElement(ElementNode2 element) {
        IMeasure current = (IMeasure) null;
        // The newest item is carried into this element, so shapes from consecutive elements can
        // join one run.
        if (this.items.Count > 0)
            current = this.items[this.items.Count - 1];
        ItemTreeBuilder builder = new ItemTreeBuilder(this.packageSet);
        foreach (IShape2 shape in builder.BuildItems(element))
        {
            if (RunBuilder.NeedsNewItem(shape, current))
                current = this.CreateItem(shape);
            // A shape is kept only when the chosen item can hold segments.
            if (current is IHolderList)
                ((IHolderList) current).AddSegment(shape);
        }
    }

    /// <summary>
    /// A new run is needed when there is none, after a break, or when the style changes, so an
    /// Alternate run accepts only Alternate shapes.
    /// </summary>
    private static bool NeedsNewItem(IShape2 shape, IMeasure current) {
        if (current == null)
            return true;
        if (current.Alignment() == ItemKind2.Break)
            return true;
        if (current.Alignment() == ItemKind2.Default && shape.Style() != ElementContext.Default)
            return true;
        return current.Alignment() == ItemKind2.Alternate && shape.Style() != ElementContext.Alternate;
    }

    private IMeasure CreateItem(IShape2 shape) {
        IMeasure item;
        switch (shape.Style()) {
            case ElementContext.Default:
            case ElementContext.Extended:
                // Extended shapes share the provider type used by Default shapes.
                item = (IMeasure) new DefaultKindProvider2();
                break;
            case ElementContext.Alternate:
                item = (IMeasure) new DefaultKindProvider();
                break;
            case ElementContext.Break:
                item = (IMeasure) new LayoutSettings();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        // A new item is appended straight away, so later elements see it as the last item.
        this.items.Add(item);
        return item;
    }
}
