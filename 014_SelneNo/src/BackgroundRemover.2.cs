/*
 * Removes or recolours background layers of a rendered node tree inside a given rectangle. Run
 * climbs to the root, resets the per-run state from the settings, then calls AnnotatePaths,
 * AnalyzeLayers and RemoveLayers in that order. The shared annotatedPaths list carries one Region2
 * for each path, glyph run, page or raster image whose bounds meet the crop rectangle.
 * RemoveLayers walks that list and either detaches qualifying nodes or rewrites their in-range
 * brush colours through RemoveBackgroundColor and IsBackgroundColor.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Text;
using Aspose.Drawing;
using Aspose.Rendering;

internal sealed partial class BackgroundRemover
{
    private int pathCounter;
    /// <summary>
    /// Clip rectangle taken from settings.Bounds; only node bounds that intersect it are recorded,
    /// and recorded bounds are cut down to it.
    /// </summary>
    private SelneNo.RectangleF cropRectangleF;
    /// <summary>
    /// Together with backgroundColor2 this bounds an inclusive per-channel RGB range; when only one
    /// colour is given both hold the same value.
    /// </summary>
    private SelneNo.Color backgroundColor1;
    private SelneNo.Color backgroundColor2;
    /// <summary>
    /// Filled in discovery order by AnnotatePaths and replaced with a new list on each Run, so one
    /// instance can be run again.
    /// </summary>
    private List<Region2> annotatedPaths = new List<Region2>();

    /// <summary>
    /// When true, matching brush colours are replaced instead of nodes being removed.
    /// </summary>
    private bool replaceWithColor;

    /// <summary>
    /// Score the first child must exceed for RemoveLayers to act on an entry; after Run it always
    /// lies between 10 and 100.
    /// </summary>
    private int percentThresholdToRemoveLayer = 75;

    public BackgroundRemover()
    {
    }

    public override string ToString()
    {
        var dataBuilder = new StringBuilder();

        foreach (Region2 item in annotatedPaths)
        {
            dataBuilder.AppendLine(item.ToString());
        }

        return dataBuilder.ToString();
    }

    internal void Run(GarmenixNode startNode, SelneNo.RemoveBackgroundSettings settings)
    {
        // A missing Bounds is reported as a NullReferenceException before any state is reset.
        if (!settings.Bounds.HasValue)
        {
            throw new System.NullReferenceException(StringTable.GetString(1522885571));
        }

        // Annotation starts at the root, so the whole tree is scanned even when a child node is
        // passed in.
        startNode = GetRootNode(startNode);
        {
            var percentThreshold = settings.DetectionLevel;
            {
                // Worked values: no DetectionLevel gives 25 and a threshold of 75; 95 gives 5,
                // raised to the floor of 10; 150 is clamped to 100, also giving 10; -20 is clamped
                // to 0, giving 100.
                var percentThresholdValue = percentThreshold.GetValueOrDefault(25);
                percentThresholdValue = System.Math.Max(0, System.Math.Min(percentThresholdValue, 100));
                percentThresholdToRemoveLayer = 100 - percentThresholdValue;
                percentThresholdToRemoveLayer = System.Math.Max(10, percentThresholdToRemoveLayer);
                annotatedPaths = new List<Region2>();
                pathCounter = 0;
                cropRectangleF = settings.Bounds.Value;
                replaceWithColor = false;
                if (settings.Color1.HasValue)
                {
                    replaceWithColor = true;
                    backgroundColor1 = settings.Color1.Value;

                    if (settings.Color2.HasValue)
                    {
                        backgroundColor2 = settings.Color2.Value;
                    }
                    else
                    {
                        backgroundColor2 = backgroundColor1;
                    }
                }

                // AnnotatePaths sets no depths or child scores, yet RemoveLayers reads both, so
                // AnalyzeLayers must stay between these two calls.
                AnnotatePaths(startNode, new Transform2D());
                AnalyzeLayers();
                RemoveLayers();
            }
        }
    }

    /// <summary>
    /// Follows dpsr() links recursively until one is null or points back at the same node, and
    /// returns that last node.
    /// </summary>
    private static GarmenixNode GetRootNode(GarmenixNode node)
    {
        if (node.dpsr() == null || (object)node.dpsr() == (object)node)
        {
            return node;
        }

        return GetRootNode(node.dpsr());
    }

    private void AnnotatePaths(GarmenixNode node, Transform2D matrix)
    {
        // Cloned so that transforms added for this node reach its descendants but not its
        // siblings, which keep the caller's matrix.
        Transform2D nodeMatrix = matrix.Clone();

        if ((node is IPathProvider) && ((node as IPathProvider).GetStyle() != null))
        {
            // With MatrixOrder.Prepend the style transform applies to the node's own coordinates
            // before the inherited transform.
            nodeMatrix.Multiply((node as IPathProvider).GetStyle(), MatrixOrder.Prepend);
        }

        bool nodeTypeIsSupported = (node is Aspose.Rendering.GarmenixPath)
                                || (node is GarmenixGlyphs)
                                || (node is GarmenixPage)
                                || (node is RasterImageNode);
        if (nodeTypeIsSupported)
        {
            Region2 newPath = new Region2();

            if ((node is GarmenixPath) || (node is RasterImageNode) || (node is GarmenixGlyphs))
            {
                // Corners are seeded at opposite float extremes before GetBounds fills them in
                // under nodeMatrix.
                System.Drawing.PointF topLeftPoint = new System.Drawing.PointF(float.MaxValue, float.MaxValue), bottomRightPoint = new System.Drawing.PointF(float.MinValue, float.MinValue);

                node.GetBounds(ref topLeftPoint, ref bottomRightPoint, nodeMatrix);
                // Width and height are at least 1 and taken as absolute values, so a horizontal
                // line from (10,5) to (50,5) becomes a 40 by 1 rectangle with a positive area.
                newPath.SetBounds(new SelneNo.RectangleF(topLeftPoint.X, topLeftPoint.Y, System.Math.Max(1f, System.Math.Abs(bottomRightPoint.X - topLeftPoint.X)), System.Math.Max(1f, System.Math.Abs(bottomRightPoint.Y - topLeftPoint.Y))));

            }
            else if (node is GarmenixPage)
            {
                newPath.SetBounds(DrawingTypeConverter.ToImagingRectangleF(new BoundsCalculator().GetBounds(node)));
            }

            SelneNo.RectangleF rect = newPath.GetBounds();

            // Regions outside the crop rectangle are dropped; kept ones are clipped first, so a
            // 100 by 100 shape half outside a crop edge is recorded as 50 by 100 with area 5000,
            // indexed from 1 in pre-order.
            if (rect.IntersectsWith(cropRectangleF))
            {
                newPath.SetBounds(SelneNo.RectangleF.Intersect(cropRectangleF, newPath.GetBounds()));
                newPath.SetIndex(annotatedPaths.Count + 1);
                newPath.SetNode(node);
                newPath.SetArea(newPath.GetBounds().Width * newPath.GetBounds().Height);
                annotatedPaths.Add(newPath);
            }
        }

        GarmenixCompositeNode compositeNode = node as GarmenixCompositeNode;

        if (compositeNode == null)
        {
            return;
        }

        for (int i = 0; i < compositeNode.ChildCount(); i++)
        {
            AnnotatePaths(compositeNode[i], nodeMatrix);
        }
    }

    private void RemoveLayers()
    {
        // Depth of the last handled entry; it starts at 0, so an entry with a depth above 0 needs
        // its first child's score to qualify.
        int previousRemovedLayerID = 0;

        // Entries are visited in list order, and the walk stops at the first one that does not
        // qualify or whose depth is not below pathCounter; later entries stay untouched.
        foreach (Region2 item in annotatedPaths)
        {
            // The score check runs only when the depth test fails, so an entry reaching it must
            // have at least one child; with threshold 75 a first-child score of 80 qualifies and
            // 75 does not.
            if ((item.GetDepth() <= previousRemovedLayerID) || (item.GetChildren()[0].GetScore() > percentThresholdToRemoveLayer))
            {
                if (item.GetDepth() < pathCounter)
                {
                    if (!replaceWithColor)
                    {
                        // The node is detached and disposed only when its dpsr() is a composite;
                        // otherwise it stays, but the walk still continues past it.
                        GarmenixCompositeNode itemParent = item.GetNode().dpsr() as GarmenixCompositeNode;
                        if (itemParent != null)
                        {
                            itemParent.RemoveChild(item.GetNode());
                            item.GetNode().Dispose();
                        }
                    }
                    else
                    {
                        RemoveBackgroundColor(item);
                    }

                    previousRemovedLayerID = item.GetDepth();
                    continue;
                }
            }
            return;
        }
    }

    /// <summary>
    /// Replaces fill colours inside the background range with transparent white. Only GarmenixPath nodes
    /// that have a brush are changed.
    /// </summary>
    private void RemoveBackgroundColor(Region2 path)
    {
        var pathPath = path.GetNode() as GarmenixPath;
        if (pathPath == null)
        {
            return;
        }

        BrushBase brush = pathPath.ayjg();
        if (brush == null)
        {
            return;
        }

        // Each colour of a brush is tested on its own, so a gradient can end up partly replaced
        // while its other colours stay as they were.
        switch (brush.GetBrushType())
        {
            case DrBrushType.Solid:
                SolidBrushHolder solidBrush = (SolidBrushHolder)brush;

                if (IsBackgroundColor(solidBrush.GetBrush()))
                {
                    solidBrush.SetBrush(ArgbColor.Color00FFFFFF);
                    return;
                }
                break;
            case DrBrushType.Hatch:
                HatchBrush2 hatchBrush = (HatchBrush2)brush;

                if (IsBackgroundColor(hatchBrush.GetBackBrush()))
                {
                    hatchBrush.SetBackBrush(ArgbColor.Color00FFFFFF);
                }
                if (IsBackgroundColor(hatchBrush.GetForeBrush()))
                {
                    hatchBrush.SetForeBrush(ArgbColor.Color00FFFFFF);
                    return;
                }
                break;
            case DrBrushType.Texture:
                // The returned colour array is overwritten entry by entry; a null array leaves the
                // brush as it is.
                ArgbColor[] presetColors = ((ImageTextureBrush)brush).GetColors();
                if (presetColors != null)
                {
                    for (int i = 0; i < presetColors.Length; i++)
                    {
                        if (IsBackgroundColor(presetColors[i]))
                        {
                            presetColors[i] = ArgbColor.Color00FFFFFF;
                        }
                    }
                    return;
                }
                break;
            case DrBrushType.LinearGradient:

                LinearGradientBrush2 linearGradientBrush = (LinearGradientBrush2)brush;

                if (IsBackgroundColor(linearGradientBrush.GetStartColor()))
                {
                    linearGradientBrush.SetStartColor(ArgbColor.Color00FFFFFF);
                }
                if (IsBackgroundColor(linearGradientBrush.GetEndColor()))
                {
                    linearGradientBrush.SetEndColor(ArgbColor.Color00FFFFFF);
                }
                if (linearGradientBrush.bewn() != null)
                {
                    for (int j = 0; j < linearGradientBrush.bewn().Length; j++)
                    {
                        if (IsBackgroundColor(linearGradientBrush.bewn()[j].ctno()))
                        {
                            linearGradientBrush.bewn()[j].ctnp(ArgbColor.Color00FFFFFF);
                        }
                    }
                    return;
                }
                break;
            case DrBrushType.PathGradient:
                PathGradientBrush2 pathGradientBrush = (PathGradientBrush2)brush;

                if (IsBackgroundColor(pathGradientBrush.dqsy))
                {
                    pathGradientBrush.dqsy = ArgbColor.Color00FFFFFF;
                }

                if (pathGradientBrush.bewn() != null)
                {
                    for (int i = 0; i < pathGradientBrush.bewn().Length; i++)
                    {
                        if (IsBackgroundColor(pathGradientBrush.bewn()[i].ctno()))
                        {
                            pathGradientBrush.bewn()[i].ctnp(ArgbColor.Color00FFFFFF);
                        }
                    }
                }
                if (pathGradientBrush.dqtb != null)
                {
                    for (int k = 0; k < pathGradientBrush.dqtb.Length; k++)
                    {
                        if (IsBackgroundColor(pathGradientBrush.dqtb[k]))
                        {
                            pathGradientBrush.dqtb[k] = ArgbColor.Color00FFFFFF;
                        }
                    }
                    return;
                }
                break;
            default:
                // Any other brush type raises ArgumentOutOfRangeException, which propagates out of
                // RemoveLayers and Run.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Tests red, green and blue against the inclusive range spanned by the two background colours,
    /// taken channel by channel so their order does not matter; alpha is ignored and null never
    /// matches. Example: (240,250,230) and (255,245,255) give R 240..255, G 245..250, B 230..255,
    /// so (250,248,240) matches and (250,251,240) does not.
    /// </summary>
    private bool IsBackgroundColor(ArgbColor color)
    {
        if (color == null)
        {
            return false;
        }
        byte minR = System.Math.Min(backgroundColor1.R, backgroundColor2.R);
        byte minG = System.Math.Min(backgroundColor1.G, backgroundColor2.G);
        byte minB = System.Math.Min(backgroundColor1.B, backgroundColor2.B);
        byte maxR = System.Math.Max(backgroundColor1.R, backgroundColor2.R);
        byte maxG = System.Math.Max(backgroundColor1.G, backgroundColor2.G);
        byte maxB = System.Math.Max(backgroundColor1.B, backgroundColor2.B);
        return color.GetRed() <= maxR && color.GetRed() >= minR && color.GetGreen() <= maxG && color.GetGreen() >= minG && color.GetBlue() <= maxB && color.GetBlue() >= minB;
    }

    /// <summary>
    /// Orders regions by depth, then by index; the same reference compares as equal and null sorts
    /// before any region.
    /// </summary>
    private sealed class RegionComparer : System.Collections.Generic.IComparer<Region2>
    {
        public RegionComparer()
        {
        }

        public int Compare(Region2 x, Region2 y)
        {
            if ((object)x == (object)y)
            {
                return 0;
            }
            if (y == null)
            {
                return 1;
            }
            if (x == null)
            {
                return -1;
            }

            int @int = x.GetDepth();
            int thisValue = @int.CompareTo(y.GetDepth());
            if (thisValue != 0)
            {
                return thisValue;
            }
            @int = x.GetIndex();
            return @int.CompareTo(y.GetIndex());
        }
    }

    /// <summary>
    /// Per-node record from AnnotatePaths holding clipped bounds, area, 1-based index and node;
    /// depth, score, density and the child and parent lists, which are returned by reference, keep
    /// their defaults there.
    /// </summary>
    private sealed class Region2
    {
        private int index;
        private SelneNo.RectangleF bounds;
        private GarmenixNode node;
        private float area;
        private float density;
        private float score;
        private int depth;

        private readonly List<Region2> children = new List<Region2>();
        private readonly List<Region2> parents = new List<Region2>();

        public Region2() { }

        public int GetIndex()
        {
            return index;
        }

        public void SetIndex(int value)
        {
            index = value;
        }

        public SelneNo.RectangleF GetBounds()
        {
            return bounds;
        }

        public void SetBounds(SelneNo.RectangleF value)
        {
            bounds = value;
        }

        public GarmenixNode GetNode()
        {
            return node;
        }

        public void SetNode(GarmenixNode value)
        {
            node = value;
        }

        public float GetArea()
        {
            return area;
        }

        public void SetArea(float value)
        {
            area = value;
        }

        public float GetDensity()
        {
            return density;
        }

        public void SetDensity(float value)
        {
            density = value;
        }

        public float GetScore()
        {
            return score;
        }

        public void SetScore(float value)
        {
            score = value;
        }

        public List<Region2> GetChildren()
        {
            return children;
        }

        public List<Region2> GetParents()
        {
            return parents;
        }

        public int GetDepth()
        {
            return depth;
        }

        public void SetDepth(int value)
        {
            depth = value;
        }

        public override string ToString()
        {
            return string.Format(StringTable.GetString(1522885386), GetNode().GetType(), GetIndex(), GetBounds(), GetScore(), GetDepth());
        }
    }
}
