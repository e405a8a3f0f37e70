/// <summary>
/// Holds layout data for a fixed array of text runs and answers queries about them by run index:
/// counts, transforms, offsets, line wrappers, outlines and bounds. Outlines are cached at two
/// levels: the merged outline of the visible runs in path, and per-run outlines in segmentPaths.
/// BuildSegmentPaths builds all the per-run outlines together the first time GetVertex needs one.
/// SetFlagAt, SetSegment and SetBrushAt for a run clear these caches and the stored bounds, so the
/// next read rebuilds them. Index runs.Length stands for endOffset, the point after the last run.
/// </summary>
internal sealed class ChartLayout : IBlockReader
{
    /// <summary>
    /// One flag per run, all true at construction; hidden runs are left out of the merged outline
    /// and get a null segment path.
    /// </summary>
    private bool[] visible;
    
    /// <summary>
    /// Position just past the last run; index runs.Length in GetBrushAt, SetBrushAt and ReadValues
    /// refers to it.
    /// </summary>
    private Offset2D endOffset;
    
    /// <summary>
    /// Model seen by the previous FindLayer call; an equal model on the next call returns
    /// layerBounds without further work.
    /// </summary>
    private ModelInfo lastModel;
    
    private ITransformNode transformNode;
    
    private TextRunInfo[] runs;
    
    private LocaleCache localeCache;
    
    /// <summary>
    /// Cached union of the visible runs' cached layouts, built on demand by GetOrigin and reset to
    /// null by each setter that changes a run.
    /// </summary>
    private PathBuilder5 path;
    
    private FloatRect activeBounds;
    
    private FloatRect layerBounds;
    
    /// <summary>
    /// Per-run outlines filled all at once by BuildSegmentPaths; a null entry means not built yet,
    /// or hidden.
    /// </summary>
    private PathBuilder5[] segmentPaths;
    
    public ChartLayout(ITransformNode node, TextRunInfo[] textRuns, LocaleCache cache)
    {
        transformNode = node;
        runs = textRuns;
        localeCache = cache;
        path = null;
        layerBounds = default(FloatRect);
        activeBounds = default(FloatRect);
        segmentPaths = new PathBuilder5[textRuns.Length];
        visible = new bool[textRuns.Length];
        for (int index = 0; index < textRuns.Length; index++)
        {
            visible[index] = true;
        }
        if (textRuns.Length != 0)
        {
            // The end point is the last run's offset moved right by the X of its position, with Y
            // unchanged: offset (40, 10) and position X 12 give (52, 10). With no runs it stays
            // default.
            endOffset = textRuns[textRuns.Length - 1].GetOffset();
            endOffset = new Offset2D((float)(endOffset.GetX() + textRuns[textRuns.Length - 1].GetPosition().GetX()), (float)endOffset.GetY());
        }
    }
    
    public int GetCountAt(int index)
    {
        // Out-of-range indexes return -1 instead of throwing.
        if (index < 0)
        {
            return -1;
        }
        if (index > runs.Length - 1)
        {
            return -1;
        }
        return runs[index].__nd1ebde791fda3955753d3008();
    }
    
    public int[] __n54df8e50dc951d1b26e8feac(int start, int count, int[] result)
    {
        // Any invalid range gives an empty array, not null. A caller-supplied result needs room
        // for count items and is filled from index 0: start 2 and count 3 copy runs 2 to 4 into
        // result[0] to result[2].
        if (count < 0)
        {
            return new int[0];
        }
        if (start < 0)
        {
            return new int[0];
        }
        if (start + count > runs.Length)
        {
            return new int[0];
        }
        if (result == null)
        {
            result = new int[count];
        }
        for (int index = start; index < start + count; index++)
        {
            result[index - start] = runs[index].__nd1ebde791fda3955753d3008();
        }
        return result;
    }
    
    public PathBuilder5 GetVertex(int index)
    {
        // No bounds check: index must lie in 0..runs.Length-1. A missing path for a visible run
        // triggers one build of every run's path. A hidden run, or one still without a path, gets
        // a new empty PathBuilder5.
        if (segmentPaths[index] == null)
        {
            if (visible[index])
            {
                BuildSegmentPaths();
            }
        }
        if (segmentPaths[index] != null)
        {
            return segmentPaths[index];
        }
        return new PathBuilder5();
    }

    public AffineMatrix8 GetSegment(int index)
    {
        // Out of range gives a new AffineMatrix8 rather than an error.
        if (index < 0)
        {
            return new AffineMatrix8();
        }
        if (index > runs.Length - 1)
        {
            return new AffineMatrix8();
        }
        return runs[index].Definition;
    }
    
    public PathBuilder5 GetVertexAt(int index)
    {
        // Like GetControlPoint, returns the run's CachedLayout, or an empty path for a bad index;
        // GetVertex instead returns the path built by BuildSegmentPaths.
        if (index < 0)
        {
            return new PathBuilder5();
        }
        if (index > runs.Length - 1)
        {
            return new PathBuilder5();
        }
        return runs[index].CachedLayout;
    }

    public FloatRect FindLayer(TextRunBuffer buffer)
    {
        buffer.__nfabab7d4182d13c9b4c8caaa();
        // The model is read from the buffer under a resource-keyed tag. One equal to the last
        // model, by ModelInfo.IsSameAs, returns the stored layerBounds at once.
        ModelInfo model = (ModelInfo)buffer.LookupTag(ResourceStrings2.GetString(-922979004));
        if (ModelInfo.IsSameAs(model, lastModel))
        {
            return layerBounds;
        }
        if (model.GetIsEnabled())
        {
            for (int index = 0; index < GetTotal(); index++)
            {
                if (visible[index])
                {
                    FloatRect metrics = runs[index].CachedMetrics;
                    metrics.HasPositiveArea();
                }
            }
        }
        if (layerBounds.HasPositiveArea())
        {
            layerBounds = default(FloatRect);
        }
        // Stored for the comparison on the next call.
        lastModel = new ModelInfo(model);
        return layerBounds;
    }
    
    public LineWrapper GetSegment2(int index)
    {
        if (index < 0 || index > runs.Length - 1)
        {
            return new LineWrapper();
        }
        // For a run followed by another, and with a transform node present, the node gives a delta
        // and a cell from this run's and the next run's values, and the run's HitTest builds the
        // wrapper from them. The last run, or any run when there is no node, returns its Renderer.
        if (index < runs.Length - 1 && transformNode != null)
        {
            float delta = transformNode.GetCellDelta(runs[index].__nd1ebde791fda3955753d3008(), runs[index + 1].__nd1ebde791fda3955753d3008());
            float cell = transformNode.GetCell(runs[index].__nd1ebde791fda3955753d3008(), runs[index + 1].__nd1ebde791fda3955753d3008());
            return runs[index].HitTest(delta, cell);
        }
        return runs[index].Renderer;
    }

    public PathBuilder5 GetControlPoint(int index)
    {
        if (index < 0)
        {
            return new PathBuilder5();
        }
        if (index > runs.Length - 1)
        {
            return new PathBuilder5();
        }
        return runs[index].CachedLayout;
    }

    public FloatRect GetLayerAt(int index)
    {
        // May trigger BuildSegmentPaths through GetVertex, and throws for indexes outside the
        // runs.
        return GetVertex(index).GetBounds();
    }

    public Offset2D GetBrushAt(int index)
    {
        // Tested before the range check so that runs.Length, one past the last run, maps to
        // endOffset; other out-of-range indexes give a default offset.
        if (index == runs.Length)
        {
            return endOffset;
        }
        if (index < 0 || index > runs.Length - 1)
        {
            return default(Offset2D);
        }
        return runs[index].GetOffset();
    }
    
    public float[] ReadValues(int start, int count, float[] result)
    {
        // Valid positions are 0..runs.Length, the last being endOffset, so start + count may reach
        // runs.Length + 1. The output is x, y pairs: 2 * count floats.
        if (count < 0 || start < 0 || start + count > runs.Length + 1)
        {
            return new float[0];
        }
        if (result == null)
        {
            result = new float[count * 2];
        }
        // When the range includes endOffset, its pair goes into the last two slots and count drops
        // by one, so the loop copies only real runs. With 3 runs, start 1 and count 3, endOffset
        // fills result[4] and result[5], and runs 1 and 2 fill result[0] to result[3].
        if (start + count == runs.Length + 1)
        {
            count--;
            result[count * 2] = (float)endOffset.GetX();
            result[count * 2 + 1] = (float)endOffset.GetY();
        }
        for (int index = start; index < start + count; index++)
        {
            Offset2D offset = runs[index].GetOffset();
            result[(index - start) * 2] = (float)offset.GetX();
            result[(index - start) * 2 + 1] = (float)offset.GetY();
        }
        return result;
    }
    
    public PathBuilder5 CreatePoint(float x, float y)
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        matrix.Translate(x, y);
        // A copy of the combined outline is moved, so GetOrigin keeps returning it unmoved.
        PathBuilder5 result = (PathBuilder5)GetOrigin().Clone();
        result.ApplyTransform(matrix);
        return result;
    }

    public void SetFlagAt(int index, bool value)
    {
        // Setting the same value returns early and keeps the caches. Otherwise the merged path,
        // both bounds and this run's segment path are cleared for rebuilding. index is not
        // range-checked.
        if (value == visible[index])
        {
            return;
        }
        path = null;
        layerBounds = default(FloatRect);
        activeBounds = default(FloatRect);
        visible[index] = value;
        segmentPaths[index] = null;
    }
    
    public bool __n3dae910f791eadc813bbcbd1(int index)
    {
        return visible[index];
    }
    
    public int CountCharacters(int first, int last)
    {
        int total = 0;
        // The range is clamped to the runs and includes last; first > last after clamping returns
        // 0.
        if (first < 0)
        {
            first = 0;
        }
        if (last > runs.Length - 1)
        {
            last = runs.Length - 1;
        }
        for (int index = first; index <= last; index++)
        {
            TextRunInfo run = runs[index];
            // A run whose value is -1 counts as one character, and the others count their text
            // length: texts "ab", a -1 run and "xyz" give 2 + 1 + 3 = 6.
            if (run.__nd1ebde791fda3955753d3008() == -1)
            {
                total++;
            }
            else
            {
                string text = run.GetText();
                total += text.Length;
            }
        }
        return total;
    }
    
    public FloatRect GetDefaultLayer()
    {
        return GetOrigin().GetBounds();
    }
    
    public void SetBrushAt(int index, Offset2D offset)
    {
        if (index == runs.Length)
        {
            // Only endOffset changes, and no cache is cleared, because none of the cached outlines
            // or bounds are built from endOffset.
            endOffset = offset;
            return;
        }
        if (index < 0 || index > runs.Length - 1)
        {
            return;
        }
        path = null;
        layerBounds = default(FloatRect);
        runs[index].SetOffset(offset);
        segmentPaths[index] = null;
        activeBounds = default(FloatRect);
    }
    
    public void SetSegment(int index, AffineMatrix8 matrix)
    {
        // Out-of-range indexes are ignored. A valid one replaces the run's Definition and clears
        // the same caches as SetBrushAt.
        if (index < 0 || index > runs.Length - 1)
        {
            return;
        }
        path = null;
        layerBounds = default(FloatRect);
        activeBounds = default(FloatRect);
        runs[index].Definition = matrix;
        segmentPaths[index] = null;
    }
    
    private void BuildSegmentPaths()
    {
        PathBuilder5[] paths;
        int index;
        float ascent = 0;
        float descent = 0;
        // Line extents come first from RenderParameters2 when a transform node exists, with
        // descent made non-negative. If that leaves ascent at 0, the largest ascent and the
        // largest descent over the visible runs' line bounds are used.
        if (transformNode != null)
        {
            RenderParameters2 parameters = new RenderParameters2();
            ascent = parameters.GetGain();
            descent = parameters.GetOffset();
            if (descent < 0)
            {
                descent = -descent;
            }
        }
        if (ascent == 0)
        {
            float maxAscent = 0;
            float maxDescent = 0;
            for (int lineIndex = 0; lineIndex < GetTotal(); lineIndex++)
            {
                if (visible[lineIndex])
                {
                    LineWrapper wrapper = GetSegment2(lineIndex);
                    if (wrapper != null)
                    {
                        FloatRect lineBounds = wrapper.__n18bb25ccec122b23cebc0db1();
                        // A line box's top lies above the baseline, so ascent is minus its Y and
                        // descent is the rest of its height: Y -8 and height 11 give ascent 8 and
                        // descent 3.
                        ascent = (float)-lineBounds.GetY();
                        descent = (float)(lineBounds.GetHeight() - ascent);
                        if (ascent > maxAscent)
                        {
                            maxAscent = ascent;
                        }
                        if (descent > maxDescent)
                        {
                            maxDescent = descent;
                        }
                    }
                }
            }
            ascent = maxAscent;
            descent = maxDescent;
        }
        paths = new PathBuilder5[GetTotal()];
        bool[] joined = new bool[GetTotal()];
        float minWidth = -1;
        float minHeight = -1;
        FloatRect current, next;
        for (index = 0; index < GetTotal(); index++)
        {
            if (visible[index])
            {
                GetSegment(index);
                LineWrapper line = GetSegment2(index);
                // Each visible run gets a box from the baseline origin, ReadStartValue wide,
                // covering the shared ascent and descent.
                FloatRect box = new FloatRect(0f, -ascent, line.ReadStartValue(), ascent + descent);
                // A box at or above and left of the origin takes the previous run's joined flag,
                // and the first run counts as joined. Joined runs are skipped by the widening
                // passes below.
                if (box.GetY() <= 0f && box.GetX() <= 0f)
                {
                    if (index > 0)
                    {
                        joined[index] = joined[index - 1];
                    }
                    else
                    {
                        joined[index] = true;
                    }
                }
            }
            else
            {
                paths[index] = null;
            }
        }
        PathBuilder5 combined = new PathBuilder5();
        for (int pathIndex = 0; pathIndex < GetTotal(); pathIndex++)
        {
            if (paths[pathIndex] != null)
            {
                combined.AddEllipse(paths[pathIndex].GetBounds());
            }
        }
        FloatRect total = combined.GetBounds();
        // If the union's height is under 1.5 times minHeight, runs are treated as one row and
        // widened along X. Otherwise the same test on width treats them as one column and extends
        // them along Y.
        if (total.GetHeight() < minHeight * 1.5)
        {
            for (index = 0; index < GetTotal(); index++)
            {
                if (!joined[index] && paths[index] != null)
                {
                    current = paths[index].GetBounds();
                    float left = current.GetX();
                    float width;
                    width = current.GetWidth();
                    if (index < GetTotal() - 1)
                    {
                        if (paths[index + 1] != null)
                        {
                            next = paths[index + 1].GetBounds();
                            if (next.GetX() > left)
                            {
                                float gap = next.GetX() - left;
                                // If the next path starts between 85% and 115% of this width to
                                // the right, the difference is split in half: width 10 and gap 11
                                // give shift 0.5, so this box becomes 10.5 wide and next is moved
                                // 0.5 left and widened by 0.5.
                                if (gap < width * 1.15 && gap > width * 0.85)
                                {
                                    float shift = (gap - width) * 0.5f;
                                    width += shift;
                                    next.SetX((float)(next.GetX() - shift));
                                    next.SetWidth((float)(next.GetWidth() + shift));
                                }
                            }
                        }
                    }
                    // Adds to this path the shape for the widened column, spanning the union's
                    // full height.
                    paths[index].AddEllipse(new FloatRect(left, (float)total.GetY(), width, (float)total.GetHeight()));
                }
            }
        }
        else if (total.GetWidth() < minWidth * 1.5)
        {
            for (int rowIndex = 0; rowIndex < GetTotal(); rowIndex++)
            {
                if (!joined[rowIndex] && paths[rowIndex] != null)
                {
                    current = paths[rowIndex].GetBounds();
                    float top = current.GetY();
                    float height;
                    height = current.GetHeight();
                    if (rowIndex < GetTotal() - 1)
                    {
                        if (paths[rowIndex + 1] != null)
                        {
                            next = paths[rowIndex + 1].GetBounds();
                            if (next.GetY() > top)
                            {
                                float gap = next.GetY() - top;
                                // Same rule on the Y axis; the shift may be negative: height 20
                                // and gap 18 give shift -1, so this row becomes 19 high.
                                if (gap < height * 1.15 && gap > height * 0.85)
                                {
                                    float shift = (gap - height) * 0.5f;
                                    height += shift;
                                    next.SetY((float)(next.GetY() - shift));
                                    next.SetHeight((float)(next.GetHeight() + shift));
                                }
                            }
                        }
                    }
                    paths[rowIndex].AddEllipse(new FloatRect((float)total.GetX(), top, (float)total.GetWidth(), height));
                }
            }
        }
        // The whole array is copied, so every run's entry is replaced, including null for hidden
        // runs.
        System.Array.Copy(paths, 0, segmentPaths, 0, GetTotal());
    }
    
    public FloatRect GetActiveLayer()
    {
        if (activeBounds.HasPositiveArea())
        {
            PathBuilder5 builder = new PathBuilder5();
            for (int index = 0; index < GetTotal(); index++)
            {
                GetVertex(index);
            }
            activeBounds = builder.GetBounds();
        }
        return activeBounds;
    }
    
    /// <summary>
    /// Returns the transform node given to the constructor, not a rectangle.
    /// </summary>
    public ITransformNode GetBounds()
    {
        return transformNode;
    }
    
    public LocaleCache GetLayout()
    {
        return localeCache;
    }
    
    public int GetTotal()
    {
        if (runs == null)
        {
            // A null runs array counts as zero runs.
            return 0;
        }
        return runs.Length;
    }
    
    public PathBuilder5 GetOrigin()
    {
        // Built once and kept until a setter resets path. A run is merged only when it is visible
        // and its CachedLayout is not null. CreatePoint and GetDefaultLayer read this cache.
        if (path == null)
        {
            path = new PathBuilder5();
            for (int index = 0; index < runs.Length; index++)
            {
                if (visible[index])
                {
                    PathBuilder5 layout = runs[index].CachedLayout;
                    if (layout != null)
                    {
                        path.AddPath(layout, false);
                    }
                }
            }
        }
        return path;
    }
}
