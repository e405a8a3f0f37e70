/// <summary>
/// Holds the playback state of a drawing session. Objects are cached by integer id, each with a
/// descriptor. The brush, pen, path, region, font, string format, image attributes and effect are
/// then made current. The state also covers world and page transforms, zoom and unit type.
/// CacheResource registers objects, and SetBrush or the Select methods make one current; the plain
/// Get accessors throw until something is selected. Saved states sit either on a depth-indexed
/// stack, undone by PopStateTo, or in numbered container slots, undone by RestoreContainer. Device
/// transform, clip and backend matrix are passed through to the RenderBackend, while host transform
/// and surface come from DrawingState.
/// </summary>
internal sealed class GraphicsContext {
    private RenderBackend backend;
    private Aspose.Drawing.Brush brush;
    private BrushHandle brushHandle;
    private Aspose.Drawing.Pen pen;
    /// <summary>
    /// Receives the descriptor of the selected pen, cast to this type in SelectPen.
    /// </summary>
    private MetafileRecord penHandle;
    private Aspose.Drawing.Drawing2D.GraphicsPath path;
    private PathHandle pathHandle;
    private Aspose.Drawing.Region region;
    private RegionHandle regionHandle;
    private Aspose.Drawing.Font font;
    private FontSpec fontHandle;
    private Aspose.Drawing.StringFormat stringFormat;
    private StringFormatHandle stringFormatHandle;
    private Aspose.Drawing.Imaging.ImageAttributes imageAttributes;
    private ImageAttributesHandle imageAttributesHandle;
    private DecoderBase effect;
    private EffectHandle effectHandle;
    private readonly DrawingState state;
    /// <summary>
    /// Set to true by SetDeviceClip, SetWorldClip, SetWorldTransform and SetPageTransform; nothing
    /// in this class sets it back to false, so a caller must clear it after acting on it.
    /// </summary>
    internal bool IsDirty;
    private Aspose.Drawing.Bitmap bitmap;
    /// <summary>
    /// Maps an object id to its payload and descriptor; caching an id again replaces the earlier
    /// entry.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, TaggedDescriptor> resources = new System.Collections.Generic.Dictionary<int, TaggedDescriptor>();
    /// <summary>
    /// The entry for a given depth sits at position depth (counting from the bottom); SetStackState
    /// pads gaps with null placeholders.
    /// </summary>
    private System.Collections.Generic.Stack<SavedState> stateStack = new System.Collections.Generic.Stack<SavedState>();
    /// <summary>
    /// Fixed slots for container indices 0 to 9; any other index, including negatives, is kept in
    /// extraContainers instead.
    /// </summary>
    private SavedState[] containers = new SavedState[10];
    private System.Collections.Generic.Dictionary<int, SavedState> extraContainers = new System.Collections.Generic.Dictionary<int, SavedState>();
    /// <summary>
    /// Starts as identity; SetPageUnit replaces it with a fresh scaling matrix.
    /// </summary>
    private Aspose.Drawing.Drawing2D.Matrix pageTransform = new Aspose.Drawing.Drawing2D.Matrix();
    /// <summary>
    /// Zoom and unitType are only stored and handed back; the two restore methods reset them from
    /// saved states.
    /// </summary>
    private float zoom = 1f;
    private FontUnitKind unitType = FontUnitKind.UnitTypeDisplay;
    private Aspose.Drawing.Drawing2D.Matrix worldTransform = new Aspose.Drawing.Drawing2D.Matrix();

    public GraphicsContext(DrawingState drawingState, RenderBackend renderBackend) {
        this.state = drawingState;
        backend = renderBackend;
        this.zoom = 1f;
        this.unitType = FontUnitKind.UnitTypeDisplay;
    }

    public void SetHostObject(object host) {
        this.state.SetHostObject(host);
    }

    public TSurface GetSurface<TSurface>() {
        return this.state.GetSurface<TSurface>();
    }

    public BackendState GetBackendState() {
        return backend.GetState();
    }

    public void SetBackendState(BackendState backendState) {
        backend.SetState(backendState);
    }

    public Aspose.Drawing.Region GetDeviceClip() {
        return backend.GetDeviceClip();
    }

    public void SetDeviceClip(Aspose.Drawing.Region clip) {
        // Changing the device clip marks the context dirty, but changing the device transform does
        // not.
        backend.SetDeviceClip(clip);
        this.IsDirty = true;
    }

    internal Aspose.Drawing.Drawing2D.Matrix GetDeviceTransform() {
        return backend.GetDeviceTransform();
    }

    internal void SetDeviceTransform(Aspose.Drawing.Drawing2D.Matrix transform) {
        backend.SetDeviceTransform(transform);
    }

    internal Aspose.Drawing.Drawing2D.Matrix GetHostTransform() {
        return this.state.GetTransform();
    }

    public Aspose.Drawing.Drawing2D.Matrix GetWorldTransform() {
        // Returns the stored instance rather than a copy, so changing it in place alters this
        // context's transform without raising IsDirty.
        return this.worldTransform;
    }

    public void SetWorldTransform(Aspose.Drawing.Drawing2D.Matrix transform) {
        // Stores the reference as given; the restore methods pass clones so that a saved state is
        // not shared with the live transform.
        this.worldTransform = transform;
        this.IsDirty = true;
    }

    /// <summary>
    /// The backend transform is kept apart from worldTransform; SetWorldTransform does not push
    /// anything to the backend.
    /// </summary>
    public Aspose.Drawing.Drawing2D.Matrix GetBackendMatrix() {
        return backend.GetTransform();
    }

    public void SetBackendMatrix(Aspose.Drawing.Drawing2D.Matrix transform) {
        backend.SetTransform(transform);
    }

    /// <summary>
    /// This is the backend's clip, distinct from the region object returned by GetClipRegion.
    /// </summary>
    public Aspose.Drawing.Region GetWorldClip() {
        return backend.GetClip();
    }

    public void SetWorldClip(Aspose.Drawing.Region clip) {
        backend.SetClip(clip);
        this.IsDirty = true;
    }

    public Aspose.Drawing.Brush GetBrush() {
        // Each object accessor throws InvalidOperationException while nothing of its kind has been
        // selected, whereas the handle getters below simply return null in that case.
        if (brush == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013519011));
        }

        return brush;
    }

    public Aspose.Drawing.Pen GetPen() {
        if (pen == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518978));
        }

        return pen;
    }

    public Aspose.Drawing.Font GetFont() {
        if (this.font == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518695));
        }

        return this.font;
    }

    public Aspose.Drawing.Drawing2D.GraphicsPath GetPath() {
        if (path == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518681));
        }

        return path;
    }

    public Aspose.Drawing.Region GetClipRegion() {
        if (this.region == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518651));
        }

        return this.region;
    }

    public Aspose.Drawing.StringFormat GetStringFormat() {
        if (this.stringFormat == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518619));
        }

        return this.stringFormat;
    }

    public Aspose.Drawing.Imaging.ImageAttributes GetImageAttributes() {
        if (this.imageAttributes == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518821));
        }

        return this.imageAttributes;
    }

    public DecoderBase GetEffect() {
        if (this.effect == null) {
            throw new System.InvalidOperationException(StringTable.GetString(2013518794));
        }

        return this.effect;
    }

    public BrushHandle GetBrushHandle() {
        return brushHandle;
    }

    public MetafileRecord GetPenHandle() {
        return penHandle;
    }

    public PathHandle GetPathHandle() {
        return this.pathHandle;
    }

    public RegionHandle GetRegionHandle() {
        return this.regionHandle;
    }

    public FontSpec GetFontHandle() {
        return this.fontHandle;
    }

    public StringFormatHandle GetStringFormatHandle() {
        return this.stringFormatHandle;
    }

    public ImageAttributesHandle GetImageAttributesHandle() {
        return this.imageAttributesHandle;
    }

    public EffectHandle GetEffectHandle() {
        return this.effectHandle;
    }

    /// <summary>
    /// With isColor true, value is read as a packed ARGB colour, so 0xFF00FF00 as an int gives
    /// opaque green; a new SolidBrush and handle are built and nothing is added to the cache. With
    /// isColor false, value is a cache id.
    /// </summary>
    internal void SetBrush(int value, bool isColor) {
        if (isColor) {
            Aspose.Drawing.Color color = Aspose.Drawing.Color.FromArgb(value);
            brush = new Aspose.Drawing.SolidBrush(color);
            brushHandle = new BrushHandle();
            BrushDescriptor descriptor = new BrushDescriptor();
            descriptor.SetBrush(new BrushBase2(color));
            brushHandle.SetDescriptor((BrushBase)descriptor);
            return;
        }

        // An unknown id is ignored and leaves the current brush in place. A known id whose payload
        // is not a Brush throws ArgumentException, with the id appended to the message.
        if (resources.ContainsKey(value)) {
            Aspose.Drawing.Brush found = resources[value].GetPayload() as Aspose.Drawing.Brush;
            if (found != null) {
                brush = found;
                // The descriptor must really be a BrushHandle at run time, otherwise the cast
                // throws InvalidCastException after brush has already been replaced.
                brushHandle = (BrushHandle)(object)resources[value].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518765) + value.ToString());
        }
    }

    /// <summary>
    /// Replaces an existing entry instead of throwing as Add would on a duplicate key, so ids can
    /// be redefined during playback.
    /// </summary>
    internal void CacheResource(int key, object resource, Descriptor descriptor) {
        if (resources.ContainsKey(key)) {
            resources[key] = new TaggedDescriptor(resource, descriptor);
            return;
        }

        resources.Add(key, new TaggedDescriptor(resource, descriptor));
    }

    /// <summary>
    /// Follows the same rules as the id path of SetBrush: a missing id changes nothing, and a wrong
    /// payload type throws ArgumentException.
    /// </summary>
    internal void SelectPen(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.Pen found = resources[key].GetPayload() as Aspose.Drawing.Pen;
            if (found != null) {
                pen = found;
                penHandle = (MetafileRecord)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518451) + key.ToString());
        }
    }

    /// <summary>
    /// Same lookup rules; the object and its handle are set together, so GetPath and GetPathHandle
    /// stay paired.
    /// </summary>
    internal void SelectPath(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.Drawing2D.GraphicsPath found = resources[key].GetPayload() as Aspose.Drawing.Drawing2D.GraphicsPath;
            if (found != null) {
                path = found;
                this.pathHandle = (PathHandle)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518429) + key.ToString());
        }
    }

    internal void SelectRegion(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.Region found = resources[key].GetPayload() as Aspose.Drawing.Region;
            if (found != null) {
                this.region = found;
                this.regionHandle = (RegionHandle)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518381) + key.ToString());
        }
    }

    /// <summary>
    /// A missing id leaves the previous font selected, which later text drawing will keep using.
    /// </summary>
    internal void SelectFont(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.Font found = resources[key].GetPayload() as Aspose.Drawing.Font;
            if (found != null) {
                this.font = found;
                this.fontHandle = (FontSpec)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518577) + key.ToString());
        }
    }

    internal void SelectStringFormat(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.StringFormat found = resources[key].GetPayload() as Aspose.Drawing.StringFormat;
            if (found != null) {
                this.stringFormat = found;
                this.stringFormatHandle = (StringFormatHandle)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518553) + key.ToString());
        }
    }

    internal void SelectImageAttributes(int key) {
        if (resources.ContainsKey(key)) {
            Aspose.Drawing.Imaging.ImageAttributes found = resources[key].GetPayload() as Aspose.Drawing.Imaging.ImageAttributes;
            if (found != null) {
                this.imageAttributes = found;
                this.imageAttributesHandle = (ImageAttributesHandle)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518487) + key.ToString());
        }
    }

    /// <summary>
    /// The effect payload must be a DecoderBase and its descriptor an EffectHandle.
    /// </summary>
    internal void SelectEffect(int key) {
        if (resources.ContainsKey(key)) {
            DecoderBase found = resources[key].GetPayload() as DecoderBase;
            if (found != null) {
                this.effect = found;
                this.effectHandle = (EffectHandle)(object)resources[key].GetDescriptor();
                return;
            }

            throw new System.ArgumentException(StringTable.GetString(2013518188) + key.ToString());
        }
    }

    /// <summary>
    /// Index 3 lands in containers[3], while 12 or -1 go to extraContainers; a second save to the
    /// same index overwrites the first.
    /// </summary>
    internal void SaveContainerState(int index, SavedState savedState) {
        if (index >= 0 && index < this.containers.Length) {
            this.containers[index] = savedState;
            return;
        }

        this.extraContainers[index] = savedState;
    }

    public void RestoreContainer(int index, Aspose.Drawing.Graphics graphics) {
        // Because of short-circuiting, TryGetValue is only consulted for indices outside the
        // array.
        bool inArray = index >= 0 && index < this.containers.Length;
        SavedState saved = null;
        if (inArray || this.extraContainers.TryGetValue(index, out saved)) {
            if (inArray) {
                saved = this.containers[index];
            }

            // An empty slot restores nothing and does not call EndContainer. The order is
            // transforms, then zoom and unit, and only then the Graphics container is closed.
            if (saved != null) {
                this.SetPageTransform(saved.GetPageTransform().Clone());
                this.SetWorldTransform(saved.GetWorldTransform().Clone());
                this.SetDeviceTransform(saved.GetDeviceState().Clone());
                this.SetZoom(saved.GetSavedScale());
                this.SetUnitType(saved.GetSavedUnit());
                graphics.EndContainer(saved.GetContainer());
            }

            // The slot is emptied in every case, so the index can be saved again.
            if (inArray) {
                this.containers[index] = null;
            } else {
                this.extraContainers.Remove(index);
            }
        }
    }

    /// <summary>
    /// Pads with nulls or pops until the count equals depth, then pushes, so the state ends at
    /// position depth. With count 1 and depth 3, two nulls are pushed and then the state, giving a
    /// count of 4. With count 5 and depth 2, three entries are popped and then the state is pushed,
    /// giving 3.
    /// </summary>
    public void SetStackState(int depth, SavedState savedState) {
        if (this.stateStack.Count < depth) {
            while (this.stateStack.Count < depth) {
                this.stateStack.Push((SavedState)null);
            }
        }

        if (this.stateStack.Count > depth) {
            while (this.stateStack.Count > depth) {
                this.stateStack.Pop();
            }
        }

        // After the two loops the count always equals depth, so this push always happens.
        if (this.stateStack.Count == depth) {
            this.stateStack.Push(savedState);
        }
    }

    /// <summary>
    /// Pops until the count equals depth, keeping the last entry popped, which is the one stored at
    /// position depth. With count 4 and depth 1, three entries are popped and the one at position 1
    /// is restored. If the count is already at or below depth, or the entry is a null placeholder,
    /// nothing is restored.
    /// </summary>
    public void PopStateTo(int depth, Aspose.Drawing.Graphics graphics) {
        SavedState saved = null;
        if (this.stateStack.Count > depth) {
            while (this.stateStack.Count > depth) {
                saved = this.stateStack.Pop();
            }
        }

        if (saved != null) {
            // With a null graphics, only this context's transforms, zoom and unit are reset.
            if (graphics != null) {
                graphics.Restore(saved.GetGraphicsState());
            }

            this.SetDeviceTransform(saved.GetDeviceState().Clone());
            this.SetWorldTransform(saved.GetWorldTransform().Clone());
            this.SetPageTransform(saved.GetPageTransform().Clone());
            this.SetZoom(saved.GetSavedScale());
            this.SetUnitType(saved.GetSavedUnit());
        }
    }

    /// <summary>
    /// Starting from identity and appending world then page means points pass through the world
    /// transform first. A new matrix is built on every call, so changing it does not affect the
    /// context.
    /// </summary>
    public Aspose.Drawing.Drawing2D.Matrix GetCombinedTransform() {
        Aspose.Drawing.Drawing2D.Matrix combined = new Aspose.Drawing.Drawing2D.Matrix();
        combined.Multiply(this.GetWorldTransform(), Aspose.Drawing.Drawing2D.MatrixOrder.Append);
        combined.Multiply(this.GetPageTransform(), Aspose.Drawing.Drawing2D.MatrixOrder.Append);
        return combined;
    }

    /// <summary>
    /// Converts the unit to pixels at 96 per inch, times scale. For Point with scale 1, the factor
    /// is 96/72, about 1.333. For Millimeter with scale 2, it is 2 × 96/25.4, about 7.559. Any unit
    /// without a case leaves the identity matrix and ignores scale.
    /// </summary>
    public void SetPageUnit(Aspose.Drawing.GraphicsUnit unit, float scale) {
        Aspose.Drawing.Drawing2D.Matrix matrix = new Aspose.Drawing.Drawing2D.Matrix();
        switch (unit) {
        case Aspose.Drawing.GraphicsUnit.World:
            matrix.Scale(scale, scale);
            break;
        case Aspose.Drawing.GraphicsUnit.Pixel:
            matrix.Scale(scale, scale);
            break;
        case Aspose.Drawing.GraphicsUnit.Point:
            matrix.Scale(scale * 96f / 72f, scale * 96f / 72f);
            break;
        case Aspose.Drawing.GraphicsUnit.Inch:
            matrix.Scale(scale * 96f, scale * 96f);
            break;
        case Aspose.Drawing.GraphicsUnit.Document:
            matrix.Scale(scale * 96f / 300f, scale * 96f / 300f);
            break;
        case Aspose.Drawing.GraphicsUnit.Millimeter:
            matrix.Scale(scale * 96f / 25.4f, scale * 96f / 25.4f);
            break;
        }

        // Assigns the field directly, so unlike SetPageTransform this does not raise IsDirty.
        this.pageTransform = matrix;
    }

    public Aspose.Drawing.Drawing2D.Matrix GetPageTransform() {
        return this.pageTransform;
    }

    public void SetPageTransform(Aspose.Drawing.Drawing2D.Matrix transform) {
        this.pageTransform = transform;
        this.IsDirty = true;
    }

    public float GetZoom() {
        return this.zoom;
    }

    /// <summary>
    /// Neither zoom nor unit type changes raise IsDirty.
    /// </summary>
    public void SetZoom(float value) {
        this.zoom = value;
    }

    public FontUnitKind GetUnitType() {
        return this.unitType;
    }

    public void SetUnitType(FontUnitKind value) {
        this.unitType = value;
    }

    /// <summary>
    /// The bitmap is only stored here and read back; nothing in this class draws to it.
    /// </summary>
    public Aspose.Drawing.Bitmap GetBitmap() {
        return this.bitmap;
    }
    
    public void SetBitmap(Aspose.Drawing.Bitmap value) 
	{
		this.bitmap=value;
    }
}
