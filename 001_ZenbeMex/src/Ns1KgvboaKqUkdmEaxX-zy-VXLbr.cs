using System;
using ZenbeMex;

internal abstract class StyleBase
{
    protected StyleBase(StyleIdentifier si, StyleCollection styles)
    {
        style = styles.fipv(si, true);
    }

    protected Node CopyNodeFormat(Node node, Node dstNode)
    {
        // Only a structured document tag that is not itself an inline has its descendants matched
        // pairwise.
        if (!TryCopyInline(node, dstNode) && node.NodeType == NodeType.StructuredDocumentTag)
        {
            NodeEnumerator srcChildEnumerator = (NodeEnumerator)new NodeRange(node, node).GetEnumerator();
            NodeEnumerator dstChildEnumerator = (NodeEnumerator)new NodeRange(dstNode, dstNode).GetEnumerator();
            // Pairing stops at the shorter of the two walks, so extra nodes on either side are
            // left unformatted.
            while (srcChildEnumerator.MoveNextNode() && dstChildEnumerator.MoveNextNode())
                TryCopyInline(srcChildEnumerator.GetCurrentNode(), dstChildEnumerator.GetCurrentNode());
        }

        return dstNode;
    }

    private bool TryCopyInline(Node node, Node dstNode)
    {

        Inline srcInline = node as Inline;
        Inline dstInline = dstNode as Inline;
        if ((srcInline != null) && (dstInline != null))
        {
            // Attributes are cleared first so that ApplyInlineFormat starts from an empty set.
            ClearLiveAttributes(dstInline);
            ApplyInlineFormat(srcInline, dstInline);
            return true;
        }

        return false;
    }

    private static void ClearLiveAttributes(Inline inline)
    {
        inline.ffyk().afgb();
        inline.ffyk().Remove(14);
    }

    protected void CopyInlineFormat(Inline dstInline, Inline srcInline)
    {
        // Keys are chosen by looking at dstInline's attributes, but they are removed from
        // srcInline's attributes.
        int[] intKeys = CollectFormatIds(dstInline);
        ApplyIndexes((PropertyMap)srcInline.ffyk(), intKeys);
    }

    protected int[] CollectFormatIds(Inline dstInline)
    {
        FontProperties dstInlineAttrs = dstInline.ffyk();
        // -1 marks a key to keep; ApplyIndexes skips those entries.
        int[] clearKey = new int[dstInlineAttrs.Count()];
        for (int i = 0; i < dstInlineAttrs.Count(); i++)
        {
            int key = dstInlineAttrs.KeyAt(i);
            object dstValue = dstInlineAttrs.GetValue(key);
            clearKey[i] = ShouldCopyProperty(key, dstValue, dstInline) ? key : -1;
        }
        return clearKey;
    }

    protected abstract void ApplyInlineFormat(Inline srcInline, Inline dstInline);

    protected virtual bool ShouldCopyProperty(int tmStyleOpt, object objDstValue, Inline dstInline)
    {
        // Tests short-circuit in this order, so the style lookup in IsDefaultProperty runs only
        // when the cheaper checks fail.
        return IsBlockProperty(tmStyleOpt) || MatchesDocumentValue(tmStyleOpt, objDstValue, dstInline) || IsDefaultProperty(tmStyleOpt, objDstValue, dstInline);
    }

    protected static bool IsCopyableValue(int tmStyleOpt, object d)
    {
        switch (tmStyleOpt)
        {
            case 230:
            case 240:
                return IsThemeFontSlot(d);
            case 235:
            case 270:
                return false;
            default:
                return false;
        }
    }

    private static bool IsThemeFontSlot(object obj)
    {
        FontInfo4 f = obj as FontInfo4;
        if (f == null)
            return false;
        else
            return (f.eidp() && (f.eidn() == (FontSlot2)131076));
    }

    protected static bool IsBlockProperty(int key)
    {
        switch (key)
        {
            case 190:
            case 350:
                return true;
            default:
                return key == 50;
        }
    }

    protected static bool MatchesDocumentValue(int key, object objDstValue, Inline dstInline)
    {
        object objDefaultValue = ParagraphStyleResolver.GetPropertyValue(dstInline, key);
        return ReflectionHelper.ecin(objDstValue, objDefaultValue);
    }

    protected bool IsDefaultProperty(int key, object objDstValue, Inline srcInline)
    {
        // Only BoolValueWrapper values can count as defaults; every other value type gives false
        // here.
        return (!(objDstValue is BoolValueWrapper) ? false : ((BoolValueWrapper)srcInline.ffyj().fink(key, false)) == BoolValueWrapper.dhmb || MatchesStyleFont(key, srcInline));
    }

    protected bool MatchesStyleFont(int key, Inline srcInline)
    {
        // Without a resolved base style, no value can match it.
        if (GetBaseStyle() == null)
            return false;
        object value = GetBaseStyle().fink(key, true);
        return srcInline.Font.ffpv(key).Equals(value);
    }

    protected static void ApplyIndexes(PropertyMap attrsHolder, int[] keys)
    {
        foreach (int key in keys)
            if (key != -1)
                attrsHolder.Remove(key);
    }

    protected Style GetBaseStyle()
    {
        return style;
    }

    private readonly Style style;
}

internal sealed class LinePenalty : PenaltyBase
{
    public LinePenalty()
    {
        //nothing to do
    }
    #region Strategy implementation

    public override double ComputePenalty(string shapeType, int shapeNumber, int shapeCount)
    {
        // Positions count down to the last one, which gets BasePenalty; with 4 shapes, number 0
        // gives 5 + 3 = 8 and number 3 gives 5. A number at or beyond the count gives 0.
        if (shapeNumber < shapeCount)
            return 5 + (shapeCount - 1 - shapeNumber);
        return 0;
    }

    public override double BasePenalty
    {
        get { return 5; }
    }

    public override double MinPenalty
    {
        get { return 0; }
    }

    public override string Description
    {
        get { return StringTable2.Lookup(-2077842967); }
    }
    #endregion
}

internal sealed class NodeVisitor5 : NodeHandler
{
    public NodeVisitor5(ActivationToggle fc)
    {
        toggle = fc;
    }

    internal override void Apply(BlockBase node, TokenSink dc)
    {
        // Kinds 5, 6, 9, 10 and any kind not listed are left untouched.
        switch ((int)node.cqfr())
        {
            case 2:
        case 3:
        case 8:
        case 11:
        case 12:
        case 13:
        case 14:
        case 15:
                node.abla();
                break;
            case 7:
                toggle.ToggleState(node, dc);
                break;
            case 4:
                AttachSeriesHolder(node, dc);
                break;
            case 5:
            case 6:
            case 9:
            case 10:
                break;
            default:
                break;
        }
    }

    private void AttachSeriesHolder(BlockBase node, TokenSink dc)
    {
        // Every call attaches a new SeriesHolder before abla and bkce run.
        node.cqft().elme(new SeriesHolder());
        node.abla();
        dc.bkce();
    }

    private ActivationToggle toggle;
}

internal sealed class MinGrid
{
    /// <summary>Creates an empty map of the given size.</summary>
    /// <param name="width">width of empty intensity map</param>
    /// <param name="height">height of empty intensity map</param>
    public MinGrid(int width, int height)
    {
        if (height < 0 || width < 0)
            throw new System.ArgumentException();

        Allocate(height, width);

        // Values start at Int32.MaxValue so that any real value becomes a minimum; counts stay at
        // the zero they were allocated with.
        for (int i = TreeValues.Length - 1; i >= 0; i--)
        {
            ArrayFiller.Fill(TreeValues[i], System.Int32.MaxValue);
        }
    }

    /// <summary>Creates a new map from a given <code>int[]</code>.</summary>
    /// <remarks>The array data is copied into the lowest level of the tree.</remarks>
    /// <param name="width"> width of the map</param>
    /// <param name="height">height of the map</param>
    /// <param name="arrData">1-D <code>Array</code> containing data used to initialize
    ///                  the new map</param>
    public MinGrid(int width, int height, int[] arrData)
    {
        // Check input arguments
        if (height < 0 || width < 0 || arrData.Length < height * width)
            throw new System.ArgumentException();

        Allocate(height, width);
        // Only the first height * width entries are used; any extra entries in arrData are
        // ignored.
        for (int i = (height * width) - 1; i >= 0; i--)
        {
            TreeValues[0][i] = arrData[i];
        }
        RebuildTree();
    }

    /// <summary>Width of intensity map </summary>
    public int GetWidth()
    {
        return Width;
    }

    /// <summary>Height of intensity map </summary>
    public int GetHeight()
    {
        return Height;
    }

    /// <summary>Replaces the lowest level data with the given array and rebuilds the tree.</summary>
    /// <param name="d">Array holding the new data</param>
    public void SetValues(int[] d)
    {
        if (LevelCount == 0)
            throw new System.ArgumentException();
        // The top level's count acts as a floor: a cell whose old or new value is below it must
        // keep its value, or the call fails.
        int minVal = TreeCounts[LevelCount - 1][0];
        for (int i = (Width * Height) - 1; i >= 0; i--)
        {
            if ((TreeValues[0][i] < minVal) || (d[i] < minVal))
            {
                if (TreeValues[0][i] != d[i])
                {
                    throw new System.ArgumentException();
                }
            }
            // Cells are written as the loop runs from the last index down, so on failure the cells
            // after the failing index already hold the new data and the tree is not rebuilt.
            TreeValues[0][i] = d[i];
        }
        RebuildTree();
    }

    private void Allocate(int height, int width)
    {
        Width = width;
        Height = height;

        // Calculate # of levels as log2(max(width, height))+1
        if (height == 0 || width == 0)
        {
            LevelCount = 0;
        }
        else
        {
            // Each level halves both sizes, rounding up, until both reach 1; for example 5 by 3
            // goes to 3 by 2, 2 by 1 and 1 by 1, giving 4 levels. A zero size gives no levels at
            // all.
            LevelCount = 1;
            while (!(height == 1 && width == 1))
            {
                height = (height + 1) >> 1;
                width = (width + 1) >> 1;
                LevelCount += 1;
            }
        }

        // Allocate 2-D intensity maps
        TreeValues = new int[LevelCount][];
        TreeCounts = new int[LevelCount][];

        height = Width;
        width = Height;
        for (int i = 0; i < LevelCount; i++)
        {
            TreeValues[i] = new int[(height * width)];
            TreeCounts[i] = new int[(height * width)];
            height = (height + 1) >> 1;
            width = (width + 1) >> 1;
        }
    }

    private void RebuildTree()
    {
        // Levels are built from the bottom up because each level reads the one just built below
        // it; only TreeValues is rebuilt, and TreeCounts is left as it is.
        for (int level = 0; level < LevelCount - 1; level++)
        {
            // Size of this level is the base size divided by 2^level, rounded up; for example 5 at
            // level 1 gives (5 + 1) >> 1 = 3.
            int curWidthFromRaws = Width + (1 << level) - 1 >> level;
            int curHeightFromRaws = Height + (1 << level) - 1 >> level;

            // Each parent holds the minimum of a 2x2 block. Loops cover only the even part, so
            // with 5 columns pairs start at x = 2 and 0, and column 4 is handled separately.
            for (int y = (curHeightFromRaws >> 1 << 1) - 2; y >= 0; y -= 2)
            {
                int pos;
                for (int x = (curWidthFromRaws >> 1 << 1) - 2; x >= 0; x -= 2)
                {
                    pos = y * curWidthFromRaws + x;
                    int lv11 = ((TreeValues[level][pos] < TreeValues[level][pos + 1]) ? TreeValues[level][pos] : TreeValues[level][pos + 1]);
                    int lv12 = ((TreeValues[level][pos + curWidthFromRaws] < TreeValues[level][pos + curWidthFromRaws + 1]) ? TreeValues[level][pos + curWidthFromRaws] : TreeValues[level][pos + curWidthFromRaws + 1]);
                    TreeValues[level + 1][(y >> 1) * (curWidthFromRaws + 1 >> 1) + (x >> 1)] = ((lv11 < lv12) ? lv11 : lv12);
                }
                // An odd last column has no right neighbour, so its parent takes the minimum of
                // the two vertical cells.
                if ((curWidthFromRaws % 2) != 0)
                {
                    int x = curWidthFromRaws >> 1 << 1;
                    pos = y * curWidthFromRaws + x;
                    TreeValues[level + 1][(y >> 1) * (curWidthFromRaws + 1 >> 1) + (x >> 1)] = ((TreeValues[level][pos] < TreeValues[level][pos + curWidthFromRaws]) ? TreeValues[level][pos] : TreeValues[level][pos + curWidthFromRaws]);
                }
            }
            // An odd last row has no row below, so its parents take the minimum of horizontal
            // pairs only.
            if ((curHeightFromRaws % 2) != 0)
            {
                int y = curHeightFromRaws >> 1 << 1;
                for (int x = (curWidthFromRaws >> 1 << 1) - 2; x >= 0; x -= 2)
                {
                    int pos = y * curWidthFromRaws + x;
                    TreeValues[level + 1][(y >> 1) * (curWidthFromRaws + 1 >> 1) + (x >> 1)] = ((TreeValues[level][pos] < TreeValues[level][pos + 1]) ? TreeValues[level][pos] : TreeValues[level][pos + 1]);
                }
                if ((curWidthFromRaws % 2) != 0)
                {
                    int x = curWidthFromRaws >> 1 << 1;
                    // The corner cell of an odd-by-odd level has no partner and is copied up
                    // unchanged.
                    TreeValues[level + 1][(y >> 1) * (curWidthFromRaws + 1 >> 1) + (x >> 1)] = TreeValues[level][y * curWidthFromRaws + x];
                }
            }
        }
    }

    /// <summary>Given a new minimum coefficient value, replace the old value for the point (x, y) with
    /// the new value.</summary>
    /// <param name="row">    coordinate of point vertically</param>
    /// <param name="column">    coordinate of point horizontally</param>
    /// <param name="minVal"> new minimum intensity value for point (x, y)</param>
    public void SetValue(int row, int column, int minVal)
    {
        // Check input arguments
        if (LevelCount == 0 || column < 0 || column >= Width
            || minVal < TreeCounts[LevelCount - 1][0] || TreeValues[0][(row * Width) + column] < TreeCounts[LevelCount - 1][0])
            throw new System.ArgumentException();

        // Replace current value
        TreeValues[0][(row * Width) + column] = minVal;

        // Update min values of tree
        for (int level = 1; level < LevelCount; level++)
        {
            int curRow = row >> level;
            int curCol = column >> level;
            int curWidth = Width + (1 << level) - 1 >> level;
            int pos = curRow * curWidth + curCol;
            // Parents are only ever lowered here. Once an ancestor already holds a value no larger
            // than minVal, every ancestor above it does too, so the walk stops.
            if (minVal >= TreeValues[level][pos])
                break;
            TreeValues[level][pos] = minVal;
        }
    }

    /// <summary>Raises the stored counts on the path from the top tree level down to the given point
    /// towards the threshold, reporting each step to the counter.</summary>
    /// <param name="row"> specifies the point to set threshold for</param>
    /// <param name="column"> specifies the poins to set threshold for</param>
    /// <param name="threshold"> specifies the threshold for points</param>
    /// <param name="nVTBlock"> object for dynamic rebuild</param>
    public void UpdateCounts(int row, int column, int threshold, RunCounter nVTBlock)
    {
        if (row >= Height || column >= Width || threshold < 0)
            throw new System.ArgumentException();

        // Store backwards through tree ending at the top coefficient of tree
        int level = LevelCount - 1;
        // Walks one path from the single top cell down to level 0, reading each level's cell that
        // holds (row, column).
        int lastThreshold = TreeCounts[level][0];

        while (true)
        {
            // Find current pixel in lower level
            int curWidthFromRaws = Width + (1 << level) - 1 >> level;
            int pos = (row >> level) * curWidthFromRaws + (column >> level);

            // Saturate pixels at last threshold so we don't overfow later
            int pixMap = TreeCounts[level][pos];
            // A cell's count is first raised to the floor passed down from its parent, which is
            // the smaller of the parent's count and the parent's value, so counts never fall below
            // what a coarser level already reached.
            if (pixMap < lastThreshold)
                pixMap = lastThreshold;

            // Each step reports 0 while the value is above the count and 1 when it equals it; a
            // value below the count jumps straight to the threshold without reporting. Example:
            // value 3, stored count 1, threshold 5 reports 0, 0, 1, then stores 5, and the child's
            // floor becomes min(5, 3) = 3.
            while (threshold > pixMap)
            {
                if (TreeValues[level][pos] > pixMap)
                    nVTBlock.dqft(0);
                else
                    if (TreeValues[level][pos] == pixMap)
                        nVTBlock.dqft(1);
                    else
                    {
                        pixMap = threshold;
                        break;
                    }
                pixMap++;
            }

            // store
            TreeCounts[level][pos] = pixMap;

            // Exit while we're done
            if (level <= 0)
                break;

            // Set last threshold for next time
            lastThreshold = (pixMap < TreeValues[level][pos]) ? pixMap : TreeValues[level][pos];

            level--;
        }
    }

    /// <summary>sets restore point</summary>
    public void SaveState()
    {
        // The backup arrays are allocated on the first save and reused afterwards, since the level
        // sizes never change after construction.
        if (SavedValues == null)
        {
            SavedValues = new int[LevelCount][];
            SavedCounts = new int[LevelCount][];
            for (int i = LevelCount - 1; i >= 0; i--)
            {
                SavedValues[i] = new int[TreeValues[i].Length];
                SavedCounts[i] = new int[TreeCounts[i].Length];
            }
        }
        for (int i = TreeValues.Length - 1; i >= 0; i--)
        {
            Array.Copy(TreeValues[i], 0, SavedValues[i], 0, TreeValues[i].Length);
            Array.Copy(TreeCounts[i], 0, SavedCounts[i], 0, TreeCounts[i].Length);
        }
        IsSaved = true;
    }

    /// <summary>Restores last restore point</summary>
    public void RestoreState()
    {
        // Restoring does not clear IsSaved, so the same restore point can be restored again until
        // Reset or LoadValues discards it.
        if (!IsSaved)
            throw new System.ArgumentException();

        for (int i = LevelCount - 1; i >= 0; i--)
        {
            Array.Copy(SavedValues[i], 0, TreeValues[i], 0, TreeValues[i].Length);
            Array.Copy(SavedCounts[i], 0, TreeCounts[i], 0, TreeCounts[i].Length);
        }
    }

    /// <summary>Resets object to initial state</summary>
    public void Reset()
    {
        // The backup arrays are kept, but the restore point is no longer valid.
        for (int i = LevelCount - 1; i >= 0; i--)
        {
            ArrayFiller.Fill(TreeValues[i], System.Int32.MaxValue);
            ArrayFiller.Fill(TreeCounts[i], 0);
        }
        IsSaved = false;
    }

    /// <summary>Sets threshold for whole raster</summary>
    /// <param name="newMap">new threshold raster</param>
    public void LoadValues(int[] newMap)
    {
        // Unlike SetValues, this does not check values against the top count, and it sets all
        // counts back to zero.
        for (int j = (Width * Height) - 1; j >= 0; j--)
        {
            TreeValues[0][j] = newMap[j];
        }
        RebuildTree();
        for (int i = LevelCount - 1; i >= 0; i--)
            ArrayFiller.Fill(TreeCounts[i], 0);
        IsSaved = false;
    }

    /// <summary>x size or 0 if no memory was allocated</summary>
    protected internal int Width;
    /// <summary>y size</summary>
    protected internal int Height;
    /// <summary>levels in tree including level 0</summary>
    protected internal int LevelCount;
    /// <summary>each level of the tree holds one 2-D int map</summary>
    protected internal int[][] TreeValues;
    /// <summary>data of the tree</summary>
    protected internal int[][] TreeCounts;
    /// <summary>each level of the backup tree holds one 2-D int map</summary>
    protected internal int[][] SavedValues;
    /// <summary>backup data of the tree</summary>
    protected internal int[][] SavedCounts;
    /// <summary>restore point was set</summary>
    protected internal bool IsSaved;
}
