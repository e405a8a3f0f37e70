/*
 * Adjusts the positions of a run of anchor points held by Layout, which are read as interleaved
 * x,y pairs for count+1 points. AddPoint moves every point by the change in CurrentPosition.
 * EnsureLoaded applies spacing from the property tags through ComputeLayout and then scaling
 * through ApplyScale, and it does this only once until AddArc changes the scale and clears
 * isLoaded and Offsets. GetValues caches each point's distance from the first point along one
 * axis, and IsReversed picks that axis. ItemIndices is read segment by segment, with Compare(i, i)
 * giving how many entries belong to segment i.
 */
using System;
using System.Collections.Generic;

internal sealed class PathLayout : IGeometryContext
{
    /// <summary>
    /// Cache filled by GetValues. AddArc sets it back to null so that the next call recomputes it
    /// from the rescaled points.
    /// </summary>
    internal float[] Offsets;
    internal GlyphPath PathData;
    /// <summary>
    /// Keys are insertion positions, because each Add uses the current Count as its key. The static
    /// constructor gives keys 0 to 5 in PrimaryKeys and keys 0 and 1 in SecondaryKeys.
    /// </summary>
    internal static Dictionary<int, TextRunBuffer> PrimaryKeys = new Dictionary<int, TextRunBuffer>();
    internal static Dictionary<int, TextRunBuffer> SecondaryKeys = new Dictionary<int, TextRunBuffer>();
    /// <summary>
    /// Item numbers consumed in segment order. Segment i owns the next Compare(i, i) entries, and
    /// GetIndex, FindItemIndexReverse and GetPointAt all walk the array this way.
    /// </summary>
    internal int[] ItemIndices;
    /// <summary>
    /// Set by EnsureLoaded from ComputeLayout, multiplied by the scale in ApplyScale, and returned
    /// by GetPoints.
    /// </summary>
    private Offset2D endOffset;
    internal Offset2D CurrentPosition;
    internal Offset2D StartPoint;
    private bool hasOffset;
    /// <summary>
    /// Once true, EnsureLoaded skips its work and AddPoint shifts the existing points instead of
    /// leaving them unloaded.
    /// </summary>
    private bool isLoaded;
    private bool isMeasured;
    internal TextRunBuffer Properties;
    private static readonly TextRunBuffer FirstKey = new TextRunBuffer(ResourceStrings2.GetString(-923316904));
    private static readonly TextRunBuffer SecondKey = new TextRunBuffer(ResourceStrings2.GetString(-923454721));
    private static readonly TextRunBuffer ThirdKey = new TextRunBuffer(ResourceStrings2.GetString(-922978803));
    private static readonly TextRunBuffer FourthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978796));
    public static readonly TextRunBuffer FifthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978789));
    public static readonly TextRunBuffer SixthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978315));
    public static readonly TextRunBuffer SeventhKey = new TextRunBuffer(ResourceStrings2.GetString(-922978347));
    public static readonly TextRunBuffer EighthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978369));
    private static readonly TextRunBuffer NinthKey = new TextRunBuffer(ResourceStrings2.GetString(-923341667));
    private static readonly TextRunBuffer TenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978404));
    private static readonly TextRunBuffer EleventhKey = new TextRunBuffer(ResourceStrings2.GetString(-922978441));
    public static readonly TextRunBuffer TwelfthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978496));
    public static readonly TextRunBuffer ThirteenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978479));
    public static readonly TextRunBuffer FourteenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978516));
    public static readonly TextRunBuffer FifteenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978559));
    private static readonly TextRunBuffer SixteenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922978529));
    private static readonly TextRunBuffer SeventeenthKey = new TextRunBuffer(ResourceStrings2.GetString(-922973972));

    /// <summary>
    /// A scale of 1 makes ApplyScale return at once, so scaling takes effect only after AddArc sets
    /// another value.
    /// </summary>
    internal float ScaleX = 1f;
    internal float ScaleY = 1f;
    internal ChartLayout Layout = new ChartLayout(null, new TextRunInfo[0], new LocaleCache());
    /// <summary>
    /// True selects the y axis for offsets and spacing, and false selects x. The constructor
    /// replaces this default when properties is not null.
    /// </summary>
    internal bool IsReversed = true;
    internal bool ApplyFlip = true;

    /// <summary>
    /// The order of these Add calls fixes which key each buffer gets. Moving a line changes the
    /// index that callers find it under.
    /// </summary>
    static PathLayout()
    {
        PrimaryKeys.Add(PrimaryKeys.Count, FourthKey);
        PrimaryKeys.Add(PrimaryKeys.Count, NinthKey);
        PrimaryKeys.Add(PrimaryKeys.Count, TenthKey);
        SecondaryKeys.Add(SecondaryKeys.Count, TwelfthKey);
        SecondaryKeys.Add(SecondaryKeys.Count, FifteenthKey);
        PrimaryKeys.Add(PrimaryKeys.Count, FirstKey);
        PrimaryKeys.Add(PrimaryKeys.Count, SecondKey);
        PrimaryKeys.Add(PrimaryKeys.Count, ThirdKey);
    }

    /// <summary>
    /// Layout is reset to null here, which overrides its field initializer. When properties is
    /// null, IsReversed stays true and PathData stays null, so GetFirstPoint falls back to
    /// GetPoints.
    /// </summary>
    public PathLayout(TextRunBuffer properties, int[] itemIndices, Offset2D position, LocaleCache cache)
    {
        Properties = properties;
        CurrentPosition = position;
        ItemIndices = itemIndices;
        Layout = null;
        if (Properties != null)
        {
            Properties.EnsureInitialized();
        }
        if (properties != null)
        {
            // Compares the looked-up tag with SeventeenthKey using ==.
            IsReversed = properties.LookupTag(ResourceStrings2.GetString(-922978529)) == SeventeenthKey;
            if (properties.LookupTag(ResourceStrings2.GetString(-922974011)) != null)
            {
                PathData = (GlyphPath)properties.LookupTag(ResourceStrings2.GetString(-922974011));
                return;
            }
            PathData = new GlyphPath(new PathBuilder5());
        }
    }

    public ChartLayout GetPath()
    {
        return Layout;
    }

    public Offset2D GetCurrentPoint()
    {
        return CurrentPosition;
    }

    /// <summary>
    /// Does nothing when point equals CurrentPosition. Points are shifted only when a Layout exists
    /// and the run is loaded or hasOffset is set. For example, a move from (10,5) to (12,5) adds 2
    /// to every point's x.
    /// </summary>
    public void AddPoint(Offset2D point)
    {
        if (point.GetX() != CurrentPosition.GetX() || point.GetY() != CurrentPosition.GetY())
        {
            if ((hasOffset || isLoaded) && Layout != null)
            {
                float deltaX = point.GetX() - CurrentPosition.GetX();
                float deltaY = point.GetY() - CurrentPosition.GetY();
                int count = Layout.GetTotal();
                // Reads count+1 points as interleaved pairs, so point i is at values[2*i] and
                // values[2*i+1].
                float[] values = Layout.ReadValues(0, count + 1, null);
                Offset2D moved = default(Offset2D);
                for (int i = 0; i <= count; i++)
                {
                    moved.SetX(values[2 * i] + deltaX);
                    moved.SetY(values[2 * i + 1] + deltaY);
                    Layout.SetBrushAt(i, moved);
                }
            }
            CurrentPosition = point;
            isMeasured = false;
        }
    }

    public RenderParameters2 CreateRenderParameters()
    {
        return new RenderParameters2();
    }

    public int GetSegmentCount()
    {
        if (Layout == null)
        {
            return 0;
        }
        return Layout.GetTotal();
    }

    /// <summary>
    /// An absent tag counts as 0 and gives true; the method returns false only when bit 0 of the
    /// integer tag is set.
    /// </summary>
    internal bool IsUpright()
    {
        Properties.EnsureInitialized();
        int flags = 0;
        if (Properties.LookupTag(ResourceStrings2.GetString(-922973994)) != null)
        {
            // The tag must hold a boxed int, or the cast throws.
            flags = (int)Properties.LookupTag(ResourceStrings2.GetString(-922973994));
        }
        return (flags & 1) == 0;
    }

    /// <summary>
    /// Loads first, so that the returned offset already includes spacing and scaling.
    /// </summary>
    public Offset2D GetPoints()
    {
        EnsureLoaded();
        return endOffset;
    }

    public PathBuilder5 GetLastPoint()
    {
        if (Layout == null)
        {
            return new PathBuilder5();
        }
        return Layout.GetOrigin();
    }

    /// <summary>
    /// The result is computed once and kept until AddArc clears it. Example: values [0,3, 4,5, 9,8]
    /// with count 2 and IsReversed gives axis 1, origin 3 and offsets [0,2,5]. Without a Layout, an
    /// empty array is cached.
    /// </summary>
    public float[] GetValues()
    {
        if (Offsets != null)
        {
            return Offsets;
        }
        if (!isLoaded)
        {
            EnsureLoaded();
        }
        int count = 0;
        Offsets = new float[0];
        if (Layout != null)
        {
            count = Layout.GetTotal();
            float[] values = Layout.ReadValues(0, count + 1, null);
            Offsets = new float[count + 1];
            int axis = 0;
            if (IsReversed)
            {
                axis = 1;
            }
            float origin = values[axis];
            for (int i = 0; i < count + 1; i++)
            {
                Offsets[i] = values[2 * i + axis] - origin;
            }
        }
        return Offsets;
    }

    public FloatRect GetBounds()
    {
        if (Layout == null)
        {
            return default(FloatRect);
        }
        return Layout.FindLayer(Properties);
    }

    /// <summary>
    /// The first tag is used only when IsReversed is true; otherwise the other tag is used. The
    /// angle is brought into 0 to 359 and then snapped to a quarter turn: 45 or less, or more than
    /// 315, gives 0; up to 135 gives 90; up to 225 gives 180; anything else gives 270. Example:
    /// -100 becomes 260 and then 270.
    /// </summary>
    internal int GetRotation()
    {
        int angle = 0;
        Properties.EnsureInitialized();
        float value = 0f;
        if (Properties.LookupTag(ResourceStrings2.GetString(-922974043)) != null && IsReversed)
        {
            // Both tags must hold boxed ints, or the cast throws.
            value = (int)Properties.LookupTag(ResourceStrings2.GetString(-922974043));
        }
        else if (Properties.LookupTag(ResourceStrings2.GetString(-922978369)) != null)
        {
            value = (int)Properties.LookupTag(ResourceStrings2.GetString(-922978369));
        }
        if (value != 0f)
        {
            angle = (int)value;
        }
        while (angle < 0)
        {
            angle += 360;
        }
        while (angle >= 360)
        {
            angle -= 360;
        }
        if (angle <= 45 || angle > 315)
        {
            angle = 0;
        }
        else if (angle > 45 && angle <= 135)
        {
            angle = 90;
        }
        else if (angle > 135 && angle <= 225)
        {
            angle = 180;
        }
        else
        {
            angle = 270;
        }
        return angle;
    }

    public Offset2D GetFirstPoint()
    {
        if (PathData == null)
        {
            return GetPoints();
        }
        return StartPoint;
    }

    /// <summary>
    /// Takes the default layer rectangle and grows it by the width and height of segment 1's path
    /// bounds.
    /// </summary>
    public FloatRect GetEndTangent()
    {
        if (Layout != null)
        {
            FloatRect rect = Layout.GetDefaultLayer();
            FloatRect bounds = GetSegmentPath(1).GetBounds();
            rect.Inflate(bounds.GetWidth(), bounds.GetHeight());
            return rect;
        }
        return default(FloatRect);
    }

    /// <summary>
    /// Only one scale survives: IsReversed keeps scaleY and forces scaleX to 1, otherwise the
    /// reverse. Example: AddArc(2, 3, true) on a reversed run stores ScaleX 1 and ScaleY 3. Any
    /// change clears the loaded state and the cached offsets, so that the next EnsureLoaded or
    /// GetValues call applies the new scale.
    /// </summary>
    public void AddArc(float scaleX, float scaleY, bool applyFlip)
    {
        if (IsReversed)
        {
            scaleX = 1f;
        }
        else
        {
            scaleY = 1f;
        }
        if (scaleX != ScaleX || scaleY != ScaleY || applyFlip != ApplyFlip)
        {
            isLoaded = false;
            Offsets = null;
            isMeasured = false;
            ScaleX = scaleX;
            ScaleY = scaleY;
            ApplyFlip = applyFlip;
        }
    }

    public LineWrapper GetSegment(int index)
    {
        if (Layout == null)
        {
            return new LineWrapper();
        }
        return Layout.GetSegment2(index);
    }

    /// <summary>
    /// Called as Compare(i, i) elsewhere to get the number of ItemIndices entries that segment i
    /// owns. Without a Layout it returns 0.
    /// </summary>
    public int Compare(int first, int second)
    {
        if (Layout == null)
        {
            return 0;
        }
        return Layout.CountCharacters(first, second);
    }

    public PathBuilder5 GetSegmentPath(int index)
    {
        return new PathBuilder5();
    }

    /// <summary>
    /// Ignores index and returns the snapped rotation from GetRotation.
    /// </summary>
    public float GetWeight(int index)
    {
        return GetRotation();
    }

    /// <summary>
    /// Swaps the bounds so that start is not greater than end. It then checks each segment's first
    /// item against the range and returns a new builder as soon as a matching segment has a vertex;
    /// otherwise it returns null. The read position is clamped to the last entry, so it never runs
    /// past the array.
    /// </summary>
    public PathBuilder5 GetPointAt(int start, int end)
    {
        if (start > end)
        {
            int swap = start;
            start = end;
            end = swap;
        }
        PathBuilder5 result = null;
        int count = GetSegmentCount();
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            int item = ItemIndices[position];
            if (item >= start && item <= end && Layout.HasVertexAt(i) && Layout.GetVertex(i) != null && result == null)
            {
                result = new PathBuilder5();
            }
            position += Compare(i, i);
            if (position >= ItemIndices.Length)
            {
                position = ItemIndices.Length - 1;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true only when the two values differ by less than 1e-5 in either direction. For
    /// example, 1.000001 against 1 gives true.
    /// </summary>
    public static bool IsApproximatelyLess(float first, float second)
    {
        if (!(first + 1e-05f > second))
        {
            return false;
        }
        return first - 1e-05f < second;
    }

    public bool ContainsItemIndex(int item)
    {
        for (int i = 0; i < ItemIndices.Length; i++)
        {
            if (item == ItemIndices[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Merges pairwise in rounds: each round appends paths[i] onto paths[i-1], moves the result to
    /// the front and halves count. Example with count 5: pairs (0,1) and (2,3) become slots 0 and
    /// 1, and paths[4] is appended to slot 1; count becomes 2; the next round merges those two;
    /// count 1 adds paths[0] to target. A count of 0 adds nothing.
    /// </summary>
    public static void MergePairs(PathBuilder5 target, PathBuilder5[] paths, int count)
    {
        for (; count > 1; count /= 2)
        {
            int merged = 0;
            for (int i = 1; i < count; i += 2)
            {
                paths[i - 1].AddPath(paths[i], false);
                paths[merged] = paths[i - 1];
                merged++;
                paths[i] = null;
            }
            if ((count & 1) == 1)
            {
                paths[merged - 1].AddPath(paths[count - 1], false);
            }
        }
        if (count == 1)
        {
            target.AddPath(paths[0], false);
        }
    }

    /// <summary>
    /// Spacing runs only when the boolean tag is true. The three spacing tags must then hold boxed
    /// floats. Spacing is applied before scaling so that the added gaps are scaled too. Segment
    /// matrices are scaled only when ApplyFlip is false.
    /// </summary>
    internal void EnsureLoaded()
    {
        if (isLoaded)
        {
            return;
        }
        Properties?.EnsureInitialized();
        bool hasSpacing = false;
        if (Properties != null && Properties.LookupTag(ResourceStrings2.GetString(-922974076)) != null)
        {
            hasSpacing = (bool)Properties.LookupTag(ResourceStrings2.GetString(-922974076));
        }
        if (hasSpacing)
        {
            endOffset = ComputeLayout((float)Properties.LookupTag(ResourceStrings2.GetString(-922974049)), (float)Properties.LookupTag(ResourceStrings2.GetString(-922974111)), (float)Properties.LookupTag(ResourceStrings2.GetString(-922974084)));
            hasOffset = false;
        }
        ApplyScale(!ApplyFlip);
        isLoaded = true;
        isMeasured = false;
    }

    /// <summary>
    /// Without a Layout it returns the default offset. The first pass adds letter spacing to each
    /// step along the main axis, plus word spacing when that is nonzero. Example, not reversed: x
    /// values 0, 10, 20 with letter 2 become 0, 12, 24. The second pass spreads charSpacing over
    /// runs of narrow or locked segments.
    /// </summary>
    internal Offset2D ComputeLayout(float wordSpacing, float letterSpacing, float charSpacing)
    {
        bool noWordSpacing = true;
        bool hasCharSpacing = false;
        bool hasLetterSpacing = false;
        float word = 0f;
        float letter = 0f;
        if (wordSpacing != 0f)
        {
            word = wordSpacing;
            noWordSpacing = false;
        }
        if (letterSpacing != 0f)
        {
            letter = letterSpacing;
            hasLetterSpacing = true;
        }
        if (charSpacing != 0f)
        {
            hasCharSpacing = true;
        }
        if (Layout == null)
        {
            return default(Offset2D);
        }
        int count = Layout.GetTotal();
        float stepX = 0f;
        float stepY = 0f;
        Offset2D[] points = new Offset2D[count + 1];
        Offset2D previous = Layout.GetBrushAt(0);
        float x = previous.GetX();
        float y = previous.GetY();
        // Holds endOffset minus the original span from point 0 to point count-1. Adding the new
        // span back at the end keeps the trailing gap after spacing moves the points.
        float endX = endOffset.GetX() - (Layout.GetBrushAt(count - 1).GetX() - x);
        float endY = endOffset.GetY() - (Layout.GetBrushAt(count - 1).GetY() - y);
        Offset2D end = new Offset2D(endX, endY);
        try
        {
            if (count > 1 && (hasLetterSpacing || !noWordSpacing))
            {
                for (int i = 1; i <= count; i++)
                {
                    Offset2D current = Layout.GetBrushAt(i);
                    if (i != count)
                    {
                        Layout.GetCountAt(i);
                    }
                    stepX = current.GetX() - previous.GetX();
                    stepY = current.GetY() - previous.GetY();
                    if (noWordSpacing)
                    {
                        if (IsReversed)
                        {
                            stepY += letter;
                        }
                        else
                        {
                            stepX += letter;
                        }
                    }
                    else if (IsReversed)
                    {
                        stepY += word + letter;
                    }
                    else
                    {
                        stepX += word + letter;
                    }
                    x += stepX;
                    y += stepY;
                    points[i] = new Offset2D(x, y);
                    previous = current;
                }
                for (int i = 1; i <= count; i++)
                {
                    Layout.SetBrushAt(i, points[i]);
                }
            }
            // Word and letter spacing are added to the end once along the main axis, whether or
            // not the first pass ran.
            if (IsReversed)
            {
                end.SetY(end.GetY() + word + letter);
            }
            else
            {
                end.SetX(end.GetX() + word + letter);
            }
            // The running position restarts from point 0 so that the second pass rebuilds every
            // point from the updated deltas.
            previous = Layout.GetBrushAt(0);
            x = previous.GetX();
            y = previous.GetY();
            if (count > 1 & hasCharSpacing)
            {
                for (int k = 1; k < count; k++)
                {
                    Offset2D current = Layout.GetBrushAt(k);
                    bool grouped = false;
                    int first = k;
                    int last = k;
                    LineWrapper segment = Layout.GetSegment2(k);
                    // Extends the run while the segment is narrower than 0.01 or locked, stopping
                    // at the last segment before count.
                    while (true)
                    {
                        FloatRect bounds = segment.GetBounds();
                        if (!(bounds.GetWidth() < 0.01 || segment.ReadIsLocked()))
                        {
                            break;
                        }
                        grouped = true;
                        if (k == count - 1)
                        {
                            break;
                        }
                        k++;
                        last++;
                        current = Layout.GetBrushAt(k);
                        segment = Layout.GetSegment2(k);
                    }
                    if (grouped)
                    {
                        // Splits the distance from the point before the run to the point after it
                        // evenly over span+1 steps, with charSpacing split the same way. Example:
                        // previous x 0, points 1 to 2 in the run and point 2 at x 10 give 5 and
                        // 10; charSpacing 2 makes them 6 and 12.
                        int span = last - first;
                        float startX = previous.GetX();
                        float startY = previous.GetY();
                        stepX = (current.GetX() - startX) / (span + 1);
                        stepY = (current.GetY() - startY) / (span + 1);
                        if (IsReversed)
                        {
                            stepY += charSpacing / (span + 1);
                        }
                        else
                        {
                            stepX += charSpacing / (span + 1);
                        }
                        for (int z = first; z <= last; z++)
                        {
                            x += stepX;
                            y += stepY;
                            points[z] = new Offset2D(x, y);
                        }
                    }
                    else
                    {
                        stepX = current.GetX() - previous.GetX();
                        stepY = current.GetY() - previous.GetY();
                        x += stepX;
                        y += stepY;
                        points[k] = new Offset2D(x, y);
                    }
                    previous = current;
                }
                // The final point keeps its original distance from the point before it.
                Offset2D lastPoint = Layout.GetBrushAt(count);
                x += lastPoint.GetX() - previous.GetX();
                y += lastPoint.GetY() - previous.GetY();
                points[count] = new Offset2D(x, y);
                for (int i = 1; i <= count; i++)
                {
                    Layout.SetBrushAt(i, points[i]);
                }
            }
        }
        catch (Exception)
        {
        }
        // Returns the new span to point count-1 plus the end computed above, that is, the adjusted
        // width including the trailing gap and the added spacing.
        float spanX = Layout.GetBrushAt(count - 1).GetX() - Layout.GetBrushAt(0).GetX();
        float spanY = Layout.GetBrushAt(count - 1).GetY() - Layout.GetBrushAt(0).GetY();
        return new Offset2D(spanX + end.GetX(), spanY + end.GetY());
    }

    /// <summary>
    /// Scales each point's distance from point 0, so point 0 stays fixed. Example: origin (10,0),
    /// point (14,2), ScaleX 2 and ScaleY 1 give (18,2). When scaleSegments is true, existing
    /// segment matrices are scaled, and missing ones are given the single scale matrix shared by
    /// all of them.
    /// </summary>
    internal void ApplyScale(bool scaleSegments)
    {
        if (ScaleX == 1f && ScaleY == 1f)
        {
            return;
        }
        AffineMatrix8 scale = new AffineMatrix8();
        scale.Scale(ScaleX, ScaleY);
        if (Layout != null)
        {
            int count = Layout.GetTotal();
            float[] values = Layout.ReadValues(0, count + 1, null);
            float originX = values[0];
            float originY = values[1];
            Offset2D point = default(Offset2D);
            for (int i = 0; i <= count; i++)
            {
                float dx = values[2 * i] - originX;
                float dy = values[2 * i + 1] - originY;
                point.SetX(originX + dx * ScaleX);
                point.SetY(originY + dy * ScaleY);
                Layout.SetBrushAt(i, point);
                if (scaleSegments && i != count)
                {
                    AffineMatrix8 segment = Layout.GetSegment(i);
                    if (segment != null)
                    {
                        segment.Scale(ScaleX, ScaleY);
                        Layout.SetSegment(i, segment);
                    }
                    else
                    {
                        Layout.SetSegment(i, scale);
                    }
                }
            }
            hasOffset = false;
            endOffset = new Offset2D(endOffset.GetX() * ScaleX, endOffset.GetY() * ScaleY);
        }
    }

    /// <summary>
    /// Returns the first segment whose owned entries contain item, scanning forward, or -1. It
    /// stops with -1 once the last entry has been read without a match.
    /// </summary>
    public int GetIndex(int item)
    {
        int count = GetSegmentCount();
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            int length = Compare(i, i);
            for (int j = 0; j < length; j++)
            {
                int current = ItemIndices[position++];
                if (item == current)
                {
                    return i;
                }
                if (position >= ItemIndices.Length)
                {
                    return -1;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// The same walk from the end of ItemIndices backwards, so it returns the last segment that
    /// contains item, or -1.
    /// </summary>
    public int FindItemIndexReverse(int item)
    {
        int count = GetSegmentCount();
        int position = ItemIndices.Length - 1;
        for (int i = count - 1; i >= 0; i--)
        {
            int length = Compare(i, i);
            for (int j = 0; j < length; j++)
            {
                int current = ItemIndices[position--];
                if (item == current)
                {
                    return i;
                }
                if (position < 0)
                {
                    return -1;
                }
            }
        }
        return -1;
    }
}
