/*
 * Tracks the drawing state used while records are played onto a System.Drawing Graphics. Brushes,
 * pens, paths, regions, fonts, string formats, image attributes and images are stored by integer
 * index with AddResource. One of each kind is then made current by SetSolidBrush or the matching
 * FromResource method and read back through guarded getters. Clip, transform and projection live
 * in the shared RenderState. World transform, page matrix, page scale and unit are held here and
 * saved or restored through an index-addressed save stack and container slots. Changes to the
 * clip, world transform, page matrix or base region raise Dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class RenderState2
{
    private RenderState renderState;
    private Brush solidBrush;
    private BrushRecord brushRecord;
    private Pen solidPen;
    private PenWrapper penWrapper;
    private GraphicsPath path;
    private PathWrapper pathWrapper;
    private Region region;
    private RegionWrapper regionWrapper;
    private Font font;
    private FontWrapper fontWrapper;
    private StringFormat stringFormat;
    private CueSchema formatWrapper;
    private ImageAttributes imageAttributes;
    private ImageAttributesWrapper imageAttributesWrapper;
    private DrawableImage handle;
    private HandleWrapper handleWrapper;
    /// <summary>
    /// Receives the host context and supplies the drawing surface and host matrix; fixed at
    /// construction.
    /// </summary>
    private readonly ValueSink valueSink;
    /// <summary>
    /// Set by SetRegion, SetWorldTransform, SetPageMatrix and SetBaseRegion, and so also by both
    /// restore methods; nothing in this class clears it, so whoever reads it has to reset it.
    /// </summary>
    internal bool Dirty;
    private Bitmap bitmap;
    /// <summary>
    /// Objects defined by the document, keyed by record index; each entry keeps the object together
    /// with a tag that the selection methods cast back to the matching wrapper type.
    /// </summary>
    private Dictionary<int, TaggedPayload> documentObjects = new Dictionary<int, TaggedPayload>();
    /// <summary>
    /// Save entries addressed by position: the entry for save index n sits at depth n + 1, with
    /// null entries padding any gaps.
    /// </summary>
    private Stack<SavedState> stateStack = new Stack<SavedState>();
    /// <summary>
    /// Container slots indexed directly by container id; starts with ten slots and grows in
    /// SetContainerState.
    /// </summary>
    private SavedState[] containerStack = new SavedState[10];
    /// <summary>
    /// Page-unit scaling, identity until SetPageUnit or SetPageMatrix runs; applied after the world
    /// transform in GetCombinedMatrix.
    /// </summary>
    private Matrix pageMatrix = new Matrix();
    private float pageScale = 1f;
    private PageUnit2 unitType = PageUnit2.UnitTypeDisplay;
    private Matrix transform = new Matrix();

    public RenderState2(ValueSink valueSink, RenderState renderState)
    {
        this.valueSink = valueSink;
        this.renderState = renderState;
        this.pageScale = 1f;
        this.unitType = PageUnit2.UnitTypeDisplay;
    }

    public void SetHostObject(object context)
    {
        this.valueSink.SetContext(context);
    }

    public TSurface GetSurface<TSurface>()
    {
        return this.valueSink.GetSurface<TSurface>();
    }

    public ActionOwner GetClip()
    {
        return this.renderState.GetTarget();
    }

    public void SetClip(ActionOwner owner)
    {
        this.renderState.SetTarget(owner);
    }

    /// <summary>
    /// Returns the clip kept in the shared render state, not the region selected from the object
    /// table.
    /// </summary>
    public Region GetTargetRegion()
    {
        return this.renderState.GetClipRegion();
    }

    public void SetRegion(Region region)
    {
        this.renderState.SetClipRegion(region);
        this.Dirty = true;
    }

    internal Matrix GetMatrix()
    {
        return this.renderState.GetTransform();
    }

    /// <summary>
    /// Unlike SetRegion and SetBaseRegion, this setter and SetBaseMatrix leave Dirty unchanged.
    /// </summary>
    internal void SetMatrix(Matrix matrix)
    {
        this.renderState.SetTransform(matrix);
    }

    internal Matrix GetHostMatrix()
    {
        return this.valueSink.GetTransform();
    }

    /// <summary>
    /// Returns the stored matrix itself; changing it in place alters this state without raising
    /// Dirty, so read-only callers should Clone it.
    /// </summary>
    public Matrix GetWorldTransform()
    {
        return this.transform;
    }

    public void SetWorldTransform(Matrix transform)
    {
        this.transform = transform;
        this.Dirty = true;
    }

    public Matrix GetBaseMatrix()
    {
        return this.renderState.GetProjection();
    }

    public void SetBaseMatrix(Matrix matrix)
    {
        this.renderState.SetProjection(matrix);
    }

    public Region GetBaseRegion()
    {
        return this.renderState.GetExcludedRegion();
    }

    public void SetBaseRegion(Region region)
    {
        this.renderState.SetExcludedRegion(region);
        this.Dirty = true;
    }

    /// <summary>
    /// Each getter from here through GetHandle throws InvalidOperationException until the matching
    /// selection method has stored an object.
    /// </summary>
    public Brush GetBrush()
    {
        if (this.solidBrush == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803819));
        }
        return this.solidBrush;
    }

    public Pen GetPen()
    {
        if (this.solidPen == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803788));
        }
        return this.solidPen;
    }

    public Font GetFont()
    {
        if (this.font == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405804023));
        }
        return this.font;
    }

    public GraphicsPath GetPath()
    {
        if (this.path == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803989));
        }
        return this.path;
    }

    /// <summary>
    /// Returns the region selected by SetRegionFromResource, not the render-state clip used by
    /// GetTargetRegion and SetRegion.
    /// </summary>
    public Region GetClipRegion()
    {
        if (this.region == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803955));
        }
        return this.region;
    }

    public StringFormat GetStringFormat()
    {
        if (this.stringFormat == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803923));
        }
        return this.stringFormat;
    }

    public ImageAttributes GetImageAttributes()
    {
        if (this.imageAttributes == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803625));
        }
        return this.imageAttributes;
    }

    public DrawableImage GetHandle()
    {
        if (this.handle == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405803588));
        }
        return this.handle;
    }

    /// <summary>
    /// The wrapper getters have no guard and return whatever was stored with the last selection, or
    /// the field default before any.
    /// </summary>
    public BrushRecord GetBrushWrapper()
    {
        return this.brushRecord;
    }

    public PenWrapper GetPenWrapper()
    {
        return this.penWrapper;
    }

    public PathWrapper GetPathWrapper()
    {
        return this.pathWrapper;
    }

    public RegionWrapper GetRegionWrapper()
    {
        return this.regionWrapper;
    }

    public FontWrapper GetFontWrapper()
    {
        return this.fontWrapper;
    }

    public CueSchema GetFormatWrapper()
    {
        return this.formatWrapper;
    }

    public ImageAttributesWrapper GetImageAttributesWrapper()
    {
        return this.imageAttributesWrapper;
    }

    public HandleWrapper GetHandleWrapper()
    {
        return this.handleWrapper;
    }

    /// <summary>
    /// When solid is true the index is a packed ARGB colour, not a table key: -16776961
    /// (0xFF0000FF) gives opaque blue. A new SolidBrush and a BrushRecord built from a colour
    /// source replace the current pair.
    /// </summary>
    internal void SetSolidBrush(int sourceIndex, bool solid)
    {
        if (solid)
        {
            Color color = Color.FromArgb(sourceIndex);
            this.solidBrush = new SolidBrush(color);
            this.brushRecord = new BrushRecord();
            BrushBuilder builder = new BrushBuilder();
            builder.SetSource(new ColorBrushSource(color));
            this.brushRecord.SetData((IBrushData)builder);
            return;
        }
        // An index missing from the table leaves the current brush and record unchanged without
        // error; an entry holding something other than a Brush throws ArgumentException with the
        // index appended.
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            Brush brush = this.documentObjects[sourceIndex].GetPayload() as Brush;
            if (brush != null)
            {
                this.solidBrush = brush;
                this.brushRecord = (BrushRecord)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405803553) + sourceIndex.ToString());
        }
    }

    /// <summary>
    /// Reusing an index replaces the earlier entry; the replaced object is not disposed here.
    /// </summary>
    internal void AddResource(int sourceIndex, object o, CacheKind kind)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            this.documentObjects[sourceIndex] = new TaggedPayload(o, kind);
            return;
        }
        this.documentObjects.Add(sourceIndex, new TaggedPayload(o, kind));
    }

    /// <summary>
    /// Same rules as the table branch of SetSolidBrush: an unknown index is ignored, a wrong kind
    /// throws, and a match replaces both the object and its wrapper.
    /// </summary>
    internal void SetPenFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            Pen pen = this.documentObjects[sourceIndex].GetPayload() as Pen;
            if (pen != null)
            {
                this.solidPen = pen;
                this.penWrapper = (PenWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405803771) + sourceIndex.ToString());
        }
    }

    /// <summary>
    /// Same lookup pattern, selecting the current path and its wrapper together.
    /// </summary>
    internal void SetPathFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            GraphicsPath graphicsPath = this.documentObjects[sourceIndex].GetPayload() as GraphicsPath;
            if (graphicsPath != null)
            {
                this.path = graphicsPath;
                this.pathWrapper = (PathWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405803729) + sourceIndex.ToString());
        }
    }

    internal void SetRegionFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            Region region = this.documentObjects[sourceIndex].GetPayload() as Region;
            if (region != null)
            {
                this.region = region;
                this.regionWrapper = (RegionWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405803681) + sourceIndex.ToString());
        }
    }

    internal void SetFontFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            Font font = this.documentObjects[sourceIndex].GetPayload() as Font;
            if (font != null)
            {
                this.font = font;
                this.fontWrapper = (FontWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405797245) + sourceIndex.ToString());
        }
    }

    internal void SetFormatFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            StringFormat stringFormat = this.documentObjects[sourceIndex].GetPayload() as StringFormat;
            if (stringFormat != null)
            {
                this.stringFormat = stringFormat;
                this.formatWrapper = (CueSchema)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405797205) + sourceIndex.ToString());
        }
    }

    internal void SetImageAttributesFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            ImageAttributes imageAttributes = this.documentObjects[sourceIndex].GetPayload() as ImageAttributes;
            if (imageAttributes != null)
            {
                this.imageAttributes = imageAttributes;
                this.imageAttributesWrapper = (ImageAttributesWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405797159) + sourceIndex.ToString());
        }
    }

    /// <summary>
    /// Selects the current image; the stored payload must be a DrawableImage for the match to
    /// succeed.
    /// </summary>
    internal void SetHandleFromResource(int sourceIndex)
    {
        if (this.documentObjects.ContainsKey(sourceIndex))
        {
            DrawableImage image = this.documentObjects[sourceIndex].GetPayload() as DrawableImage;
            if (image != null)
            {
                this.handle = image;
                this.handleWrapper = (HandleWrapper)(object)this.documentObjects[sourceIndex].GetTag();
                return;
            }
            throw new ArgumentException(ResourceStrings.GetString(-1405797346) + sourceIndex.ToString());
        }
    }

    /// <summary>
    /// Grows the array to exactly stackIndex + 1 when needed: index 12 on ten slots gives thirteen,
    /// leaving slots 10 and 11 null. stackIndex must not be negative.
    /// </summary>
    internal void SetContainerState(int stackIndex, SavedState state)
    {
        if (stackIndex >= this.containerStack.Length)
        {
            Array.Resize(ref this.containerStack, stackIndex + 1);
        }
        this.containerStack[stackIndex] = state;
    }

    /// <summary>
    /// Restores from clones so later edits to the live matrices or region do not alter the saved
    /// copy, then ends the Graphics container. The slot is cleared even when it held nothing; an
    /// index past the array is ignored.
    /// </summary>
    public void RestoreContainer(int stackIndex, Graphics g)
    {
        if (stackIndex < this.containerStack.Length)
        {
            SavedState savedState = this.containerStack[stackIndex];
            if (savedState != null)
            {
                this.SetPageMatrix(savedState.GetPageMatrix().Clone());
                this.SetWorldTransform(savedState.GetWorldTransform().Clone());
                this.SetRegion(savedState.GetClipRegion().Clone());
                this.SetPageScale(savedState.GetPageScale());
                this.SetUnitType(savedState.GetUnitType());
                g.EndContainer(savedState.GetContainer());
            }
            this.containerStack[stackIndex] = null;
        }
    }

    /// <summary>
    /// Forces the stack to exactly stackIndex entries by padding with nulls or popping, then pushes
    /// state. With 1 entry and stackIndex 3, two nulls are pushed and state becomes the fourth
    /// entry; with 5 entries and stackIndex 2, three are popped and state becomes the third.
    /// </summary>
    public void PushSavedState(int stackIndex, SavedState state)
    {
        if (this.stateStack.Count < stackIndex)
        {
            while (true)
            {
                if (this.stateStack.Count >= stackIndex)
                    break;
                this.stateStack.Push((SavedState)null);
            }
        }
        if (this.stateStack.Count > stackIndex)
        {
            while (true)
            {
                if (this.stateStack.Count <= stackIndex)
                    break;
                this.stateStack.Pop();
            }
        }
        if (this.stateStack.Count != stackIndex)
            return;
        this.stateStack.Push(state);
    }

    /// <summary>
    /// Pops until only stackIndex entries remain, keeping the last one popped, which is the entry
    /// pushed with this index. With 4 entries and stackIndex 1, three are popped and the second
    /// entry is restored. If that entry is a null pad, or the stack is not deeper than stackIndex,
    /// nothing is restored, though popped entries are still gone.
    /// </summary>
    public void PopSavedState(int stackIndex, Graphics g)
    {
        SavedState savedState = (SavedState)null;
        if (this.stateStack.Count > stackIndex)
        {
            while (true)
            {
                if (this.stateStack.Count <= stackIndex)
                    break;
                savedState = this.stateStack.Pop();
            }
        }
        if (savedState == null)
            return;
        // With no Graphics only the values held here are restored; when one is given, its state is
        // restored before them.
        if (g != null)
            g.Restore(savedState.GetGraphicsState());
        this.SetRegion(savedState.GetClipRegion().Clone());
        this.SetWorldTransform(savedState.GetWorldTransform().Clone());
        this.SetPageMatrix(savedState.GetPageMatrix().Clone());
        this.SetPageScale(savedState.GetPageScale());
        this.SetUnitType(savedState.GetUnitType());
    }

    /// <summary>
    /// Returns a new matrix the caller owns. Points go through the world transform first, then the
    /// page matrix: world translate (10, 0) and page scale 2 map (1, 1) to (11, 1) and then (22,
    /// 2).
    /// </summary>
    public Matrix GetCombinedMatrix()
    {
        Matrix matrix = new Matrix();
        matrix.Multiply(this.GetWorldTransform(), MatrixOrder.Append);
        matrix.Multiply(this.GetPageMatrix(), MatrixOrder.Append);
        return matrix;
    }

    /// <summary>
    /// Builds a scale that converts the unit to 96-per-inch pixels times scale. With scale 1, Inch
    /// gives 96, Point 96/72 ≈ 1.333, Millimeter 96/25.4 ≈ 3.78 and Document 0.32. Units with no
    /// case, such as Display, keep the identity and ignore scale.
    /// </summary>
    public void SetPageUnit(GraphicsUnit unit, float scale)
    {
        Matrix matrix = new Matrix();
        switch (unit)
        {
            case GraphicsUnit.World:
                matrix.Scale(scale, scale);
                break;
            case GraphicsUnit.Pixel:
                matrix.Scale(scale, scale);
                break;
            case GraphicsUnit.Point:
                matrix.Scale(scale * 96f / 72f, scale * 96f / 72f);
                break;
            case GraphicsUnit.Inch:
                matrix.Scale(scale * 96f, scale * 96f);
                break;
            case GraphicsUnit.Document:
                matrix.Scale(scale * 96f / 300f, scale * 96f / 300f);
                break;
            case GraphicsUnit.Millimeter:
                matrix.Scale(scale * 96f / 25.4f, scale * 96f / 25.4f);
                break;
        }
        // Replaces the page matrix directly, so unlike SetPageMatrix it does not raise Dirty, and
        // pageScale and unitType are left as they were.
        this.pageMatrix = matrix;
    }

    public Matrix GetPageMatrix()
    {
        return this.pageMatrix;
    }

    public void SetPageMatrix(Matrix matrix)
    {
        this.pageMatrix = matrix;
        this.Dirty = true;
    }

    public float GetPageScale()
    {
        return this.pageScale;
    }

    /// <summary>
    /// Only stores the value; the page matrix is not recomputed and Dirty is not raised.
    /// </summary>
    public void SetPageScale(float value)
    {
        this.pageScale = value;
    }

    public PageUnit2 GetUnitType()
    {
        return this.unitType;
    }

    public void SetUnitType(PageUnit2 value)
    {
        this.unitType = value;
    }

    public Bitmap GetBitmap()
    {
        return this.bitmap;
    }

    /// <summary>
    /// Stores the reference; the bitmap is neither copied nor disposed here.
    /// </summary>
    public void SetBitmap(Bitmap value)
    {
        this.bitmap = value;
    }
}
