/*
 * Lays out a list of items in sequence. Render builds one ItemLayoutBuilder per source item,
 * places each with spacing taken from its layout, then anchors the shared position. BuildResult
 * gathers each item's transform into one node. Render must run before BuildResult, which reads the
 * item array that Render fills.
 */
using System.Collections.Generic;

internal sealed class LayoutBuilder
{
    private ItemLayoutBuilder[] items;
    private IPackageSet packages;

    public void Render(IPointsHolder points, IPackageSet packages)
    {
        this.packages = packages;
        IPositionable2 position = packages.GetSecond();
        this.Align(points, position);
        this.AlignWithMargin(position);
        position.SetAnchor(points.GetAnchorProvider().GetAnchor());
    }

    public CloneableNode BuildResult()
    {
        var content = new CloneableNode();
        foreach (var item in this.items)
        {
            content.Add(item.GetTransform());
        }

        return content;
    }

    /// <summary>
    /// method perform alignment of elements
    /// </summary>
    /// <param name="position">
    /// </param>
    private void AlignWithMargin(IPositionable2 position)
    {
        for (int i = 0; i < this.items.Length; i++)
        {
            ItemLayoutBuilder item = this.items[i];
            IFeatureSource bounds = ((ITransformable)item).Bounds();
            double before = bounds.GetLayout().GetSpacingBefore().Resolve(bounds);
            double after = bounds.GetLayout().GetSpacingAfter().Resolve(bounds);

            // Spacing before is skipped for the first item and spacing after for the last, so
            // spacing is applied only between items. For example, with three items, spacing before
            // applies to items 2 and 3, and spacing after applies to items 1 and 2.
            if (i != 0)
            {
                position.SetPosition(before);
            }

            ((ITransformable)item).SetTransform(position);

            if (i != this.items.Length - 1)
            {
                position.SetSize(after);
            }
        }
    }

    /// <summary>
    /// Align method.
    /// </summary>
    /// <param name="points">
    /// The points.
    /// </param>
    /// <param name="position">
    /// The position.
    /// </param>
    private void Align(IPointsHolder points, IPositionable2 position)
    {
        IList<IFeatureSource> sources = points.GetItems();
        // The array is rebuilt on each call, which drops any items from a previous Render.
        this.items = new ItemLayoutBuilder[sources.Count];
        for (int i = 0; i < sources.Count; i++)
        {
            var item = new ItemLayoutBuilder(sources[i], this.packages);
            item.SetScale(position.GetPosition());
            this.items[i] = item;
        }
    }
}
