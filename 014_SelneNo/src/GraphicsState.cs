/*
 * Keeps per-context drawing state: a clip held either as a Region or as a CompositeShape, a
 * world-to-page and a page-to-device matrix with a cached composition of the two, and plain layer,
 * origin and fill-mode values. Each clip form is converted lazily from the other on first read and
 * then cached, and setting one form discards the other. Every world-transform change first invokes
 * the optional handler, then drops the cached composition so the next GetWorldTransform rebuilds
 * it. Subclasses supply the default page-to-device matrix through CreatePageToDeviceTransform.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

/// <summary>
/// With opt-in serialization only fields marked JsonProperty are written, so layer, origin and fill
/// mode are not serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class GraphicsState
{
    [JsonProperty]
    private readonly WorldTransformChangedHandler onWorldTransformChanging;
    [JsonProperty]
    private TransformMatrix worldToPageTransform;
    [JsonProperty]
    private TransformMatrix pageToDeviceTransform;
    [JsonProperty]
    private TransformMatrix transform;
    [JsonProperty]
    private Region clip;
    [JsonProperty]
    private CompositeShape clipPath;
    private ArcDirectionMode layer;
    private SelneNo.PointF origin;
    private FillMode fillMode;

    protected abstract TransformMatrix CreatePageToDeviceTransform();

    [JsonConstructor]
    public GraphicsState(WorldTransformChangedHandler onWorldTransformChanging)
    {
        // Clears every matrix and clip field; because ResetState is virtual, a subclass override
        // also runs here.
        this.ResetState();
        this.onWorldTransformChanging = onWorldTransformChanging;
    }

    public Region GetClip()
    {
        // The path form is converted only when no region is cached, and the result stays cached
        // until SetClip or SetClipPath replaces it.
        if (this.clip == null && this.clipPath != null)
        {
            this.clip = GeometryConverter2.ToRegion(this.clipPath);
        }

        if (this.clip == null)
        {
            return null;
        }
        // Callers receive a clone, so changes to the returned region do not reach the stored clip.
        return this.clip.Clone();
    }

    public void SetClip(Region clip)
    {
        this.clip = clip;
        this.clipPath = null;
    }

    public CompositeShape GetClipPath()
    {
        if (this.clip != null && this.clipPath == null)
        {
            this.clipPath = GeometryConverter2.FromDrawing(this.clip);
        }
        return this.clipPath;
    }

    public void SetClipPath(CompositeShape clipPath)
    {
        this.clip = null;
        this.clipPath = clipPath;
    }

    public bool HasNoClip()
    {
        // Checks only the region field: after SetClipPath this returns true until GetClip has
        // converted the path.
        return this.clip == null;
    }

    public bool HasNoClipPath()
    {
        return this.clipPath == null;
    }

    public TransformMatrix GetWorldTransform()
    {
        if (this.transform == null)
        {
            // The composite is built on a clone of the page-to-device matrix, with world-to-page
            // multiplied in when present, then cached until the next invalidation; the caller
            // again receives a clone.
            var val = this.GetPageToDeviceTransform().Clone();
            if (this.worldToPageTransform != null)
            {
                val.Multiply(this.worldToPageTransform);
            }
            this.transform = val;
        }
        return this.transform.Clone();
    }

    public TransformMatrix GetPageToDeviceTransform()
    {
        if (this.pageToDeviceTransform == null)
        {
            this.pageToDeviceTransform = this.CreatePageToDeviceTransform();
        }
        // Unlike GetWorldTransform, this returns the cached instance itself rather than a clone.
        return this.pageToDeviceTransform;
    }

    public ArcDirectionMode GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(ArcDirectionMode layer)
    {
        this.layer = layer;
    }

    public SelneNo.PointF GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(SelneNo.PointF renderingOrigin)
    {
        this.origin = renderingOrigin;
    }

    public FillMode GetFillMode()
    {
        return this.fillMode;
    }

    public void SetFillMode(FillMode fillMode)
    {
        this.fillMode = fillMode;
    }

    private TransformMatrix GetOrCreateWorldToPageTransform()
    {
        if (this.worldToPageTransform == null)
        {
            this.worldToPageTransform = new TransformMatrix();
        }
        return this.worldToPageTransform;
    }

    public void ResetWorldTransform()
    {
        this.NotifyWorldTransformChanging();
        this.ClearWorldTransforms();
    }

    public void ConcatenateTransform(TransformMatrix matrix, MatrixOrder order)
    {
        // Each world-transform mutator notifies before changing anything, then clears the cached
        // composite so GetWorldTransform recomposes.
        this.NotifyWorldTransformChanging();
        this.GetOrCreateWorldToPageTransform().Multiply(matrix, order);
        this.InvalidateTransform();
    }

    public void RotateWorldTransform(float angle, bool append)
    {
        this.NotifyWorldTransformChanging();
        // An append value of true maps to MatrixOrder.Append and false maps to Prepend.
        this.GetOrCreateWorldToPageTransform().Rotate(angle, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        this.InvalidateTransform();
    }

    public void TranslateWorldTransform(float offsetX, float offsetY, bool append)
    {
        this.NotifyWorldTransformChanging();
        this.GetOrCreateWorldToPageTransform().Translate(offsetX, offsetY, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        this.InvalidateTransform();
    }

    public void ScaleWorldTransform(float scaleX, float scaleY, bool append)
    {
        this.NotifyWorldTransformChanging();
        this.GetOrCreateWorldToPageTransform().Scale(scaleX, scaleY, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        this.InvalidateTransform();
    }

    public void SetWorldToPageTransform(TransformMatrix matrix)
    {
        this.NotifyWorldTransformChanging();
        this.worldToPageTransform = matrix;
        this.InvalidateTransform();
    }

    public void SetPageToDeviceTransform(TransformMatrix matrix)
    {
        // Changing the device matrix does not invoke the world-transform handler.
        this.pageToDeviceTransform = matrix;
        this.InvalidateTransform();
    }

    public void CopyTo(GraphicsState graphics)
    {
        // Only fields that are set on this state are copied; where a field here is null the target
        // keeps its own value, and layer, origin and fill mode are not copied.
        if (this.worldToPageTransform != null)
        {
            graphics.worldToPageTransform = this.worldToPageTransform.Clone();
        }
        if (this.pageToDeviceTransform != null)
        {
            graphics.pageToDeviceTransform = this.pageToDeviceTransform.Clone();
        }
        if (this.transform != null)
        {
            graphics.transform = this.transform.Clone();
        }
        if (this.clip != null)
        {
            graphics.clip = this.clip;
        }
        if (this.clipPath != null)
        {
            graphics.clipPath = this.clipPath.Clone();
        }
    }

    protected virtual void ResetState()
    {
        this.worldToPageTransform = null;
        this.pageToDeviceTransform = null;
        this.transform = null;
        this.clip = null;
        this.clipPath = null;
    }

    protected void ClearDeviceTransforms()
    {
        // Dropping the device matrix makes the next GetPageToDeviceTransform call
        // CreatePageToDeviceTransform again.
        this.pageToDeviceTransform = null;
        this.transform = null;
    }

    protected void ClearWorldTransforms()
    {
        this.worldToPageTransform = null;
        this.transform = null;
    }

    protected void InvalidateTransform()
    {
        this.transform = null;
    }

    private void NotifyWorldTransformChanging()
    {
        if (this.onWorldTransformChanging != null)
        {
            this.onWorldTransformChanging.Invoke();
        }
    }

    public delegate void WorldTransformChangedHandler();
}
