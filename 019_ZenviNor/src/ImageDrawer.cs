/// <summary>
/// Packages an image with an optional wrap mode, source rectangle and element handle, plus an
/// affine transform, and builds a RasterLayer from them on each GetHandle call. Each constructor
/// records which combination it received in constructorKind, and GetHandle switches on that number
/// to call the matching RasterLayer constructor. An EmfDocument image is first drawn into a fresh
/// RasterImage3, sized from the bounds for kinds above 1 and from the image otherwise. Any other
/// image is read as a WrappedByteSource. The transform methods all edit one matrix, which is set on
/// the layer last, and Clone copies that matrix but shares the image.
/// </summary>
internal sealed class ImageDrawer : ManagedResource
{
    private ImageLoaderBase image;

    private FloatRect bounds;

    private WrapMode2 wrapMode;

    private ElementHandle elementHandle;

    /// <summary>
    /// Records which constructor ran: 0 is image only, 1 adds a wrap mode, 2 adds bounds, 3 adds
    /// wrap mode and bounds, and 4 adds bounds and an element handle. GetHandle picks the
    /// RasterLayer constructor from this number, so a new constructor needs a matching case in both
    /// switches there.
    /// </summary>
    private int constructorKind;

    /// <summary>
    /// The Rotate, Scale, Translate and Multiply wrappers all change this one matrix, so their
    /// effects pile up until Finish resets it or SetPath replaces it.
    /// </summary>
    private AffineMatrix8 transform = new AffineMatrix8();

    public ImageDrawer(ImageLoaderBase a)
    {
        constructorKind = 0;
        image = a;
        // Without explicit bounds the whole image is used, so a 640 by 480 image gives bounds (0,
        // 0, 640, 480).
        bounds = new FloatRect(0f, 0f, a.GetWidth(), a.GetHeight());
    }

    public ImageDrawer(ImageLoaderBase a, WrapMode2 b)
    {
        constructorKind = 1;
        image = a;
        wrapMode = b;
        bounds = new FloatRect(0f, 0f, a.GetWidth(), a.GetHeight());
    }

    public ImageDrawer(ImageLoaderBase a, IntRectangle b)
    {
        constructorKind = 2;
        image = a;
        bounds = (FloatRect)b;
    }

    public ImageDrawer(ImageLoaderBase a, FloatRect b)
    {
        constructorKind = 2;
        image = a;
        bounds = b;
    }

    public ImageDrawer(ImageLoaderBase a, WrapMode2 b, IntRectangle c)
    {
        constructorKind = 3;
        image = a;
        wrapMode = b;
        bounds = (FloatRect)c;
    }

    public ImageDrawer(ImageLoaderBase a, WrapMode2 b, FloatRect c)
    {
        constructorKind = 3;
        image = a;
        wrapMode = b;
        bounds = c;
    }

    public ImageDrawer(ImageLoaderBase a, IntRectangle b, ElementHandle c)
    {
        constructorKind = 4;
        image = a;
        bounds = (FloatRect)b;
        elementHandle = c;
        // Kind 4 also takes wrapMode from the handle's primary source. GetHandle does not pass
        // that wrap mode on, but Equals and GetHashCode still compare it.
        wrapMode = c.GetPrimarySource();
    }

    public ImageDrawer(ImageLoaderBase a, FloatRect b, ElementHandle c)
    {
        constructorKind = 4;
        image = a;
        bounds = b;
        elementHandle = c;
        wrapMode = c.GetPrimarySource();
    }

    /// <summary>
    /// Used only by Clone, which assigns every field itself.
    /// </summary>
    private ImageDrawer()
    {
    }

    public AffineMatrix8 GetPath()
    {
        return transform;
    }

    public void SetPath(AffineMatrix8 a)
    {
        transform = a;
    }

    public WrapMode2 GetPalette()
    {
        return wrapMode;
    }

    public void SetPalette(WrapMode2 a)
    {
        wrapMode = a;
    }

    public void MultiplyTransform(AffineMatrix8 a)
    {
        transform.Multiply(a);
    }

    public void MultiplyTransform(AffineMatrix8 a, MatrixOrder b)
    {
        transform.Multiply(a, b);
    }

    public void Finish()
    {
        transform.Reset();
    }

    public void RotateTransform(float a)
    {
        transform.Rotate(a);
    }

    public void RotateTransform(float a, MatrixOrder b)
    {
        transform.Rotate(a, b);
    }

    public void ScaleTransform(float a, float b)
    {
        transform.Scale(a, b);
    }

    public void ScaleTransform(float a, float b, MatrixOrder c)
    {
        transform.Scale(a, b, c);
    }

    public void TranslateTransform(float a, float b)
    {
        transform.Translate(a, b);
    }

    public void TranslateTransform(float a, float b, MatrixOrder c)
    {
        transform.Translate(a, b, c);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DisposableResource GetHandle()
    {
        if ((object)image is EmfDocument)
        {
            int width = 0;
            int height = 0;
            // Kinds 2 to 4 render at the bounds size, truncated toward zero, so bounds of 100.7 by
            // 50.2 give a 100 by 50 raster.
            if (constructorKind > 1)
            {
                width = (int)bounds.GetWidth();
                height = (int)bounds.GetHeight();
            }
            else
            {
                width = image.GetWidth();
                height = image.GetHeight();
            }
            RasterImage3 raster = new RasterImage3(width, height);
            using (RenderBridge bridge = RenderBridge.FromHandle(raster))
            {
                AffineMatrix8 matrix = new AffineMatrix8();
                // The drawing is scaled only when the raster size differs from the image size. A
                // 200 by 100 image drawn into a 100 by 100 raster uses scale (0.5, 1).
                if (width != image.GetWidth() || height != image.GetHeight())
                {
                    matrix.Scale((float)width / (float)image.GetWidth(), (float)height / (float)image.GetHeight());
                }
                ElementRenderer.Create((DocumentFile)(EmfDocument)(object)image).Draw(bridge, matrix);
            }
            RasterLayer layer = null;
            switch (constructorKind)
            {
                case 0:
                    layer = new RasterLayer((Canvas2)raster);
                    break;
                case 1:
                    layer = new RasterLayer((Canvas2)raster, wrapMode);
                    break;
                case 2:
                    layer = new RasterLayer((Canvas2)raster, bounds);
                    break;
                case 3:
                    layer = new RasterLayer((Canvas2)raster, wrapMode, bounds);
                    break;
                // The default branch serves kind 4, the only constructor kind that sets
                // elementHandle.
                default:
                    layer = new RasterLayer((Canvas2)raster, bounds, elementHandle.GetTarget());
                    break;
            }
            layer.SetCommands(transform);
            return layer;
        }
        // Images that are not EMF go through the same kind switch, using the WrappedByteSource's
        // source in place of a rendered raster.
        WrappedByteSource source = (object)image as WrappedByteSource;
        RasterLayer layer2 = null;
        switch (constructorKind)
        {
            case 0:
                layer2 = new RasterLayer(source.GetSource());
                break;
            case 1:
                layer2 = new RasterLayer(source.GetSource(), wrapMode);
                break;
            case 2:
                layer2 = new RasterLayer(source.GetSource(), bounds);
                break;
            case 3:
                layer2 = new RasterLayer(source.GetSource(), wrapMode, bounds);
                break;
            default:
                layer2 = new RasterLayer(source.GetSource(), bounds, elementHandle.GetTarget());
                break;
        }
        layer2.SetCommands(transform);
        return layer2;
    }

    public override object Clone()
    {
        ImageDrawer drawer = new ImageDrawer();
        drawer.image = image;
        drawer.wrapMode = wrapMode;
        drawer.elementHandle = elementHandle;
        drawer.bounds = bounds;
        drawer.constructorKind = constructorKind;
        // The transform is cloned so that later transform calls on either drawer stay apart, while
        // the image and element handle are the same objects in both drawers.
        drawer.transform = transform.Clone();
        return drawer;
    }

    public override void Dispose()
    {
        image.Dispose();
    }

    /// <summary>
    /// Builds a whole new layer through GetHandle on every call and returns that layer's source.
    /// </summary>
    public Canvas2 GetGraphics()
    {
        return ((RasterLayer)GetHandle()).GetSource();
    }

    private bool IsEqualTo(ImageDrawer a)
    {
        // constructorKind is not compared, so drawers made by different constructors with equal
        // field values count as equal.
        if (object.Equals(image, a.image) && object.Equals(transform, a.transform) && bounds.Equals(a.bounds) && wrapMode == a.wrapMode)
        {
            return object.Equals(elementHandle, a.elementHandle);
        }
        return false;
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }
        if (this == a)
        {
            return true;
        }
        if (a is ImageDrawer && IsEqualTo((ImageDrawer)a))
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        int imageHash = (image != null) ? image.GetHashCode() : 0;
        int hash = imageHash * 397;
        int transformHash = (transform != null) ? transform.GetHashCode() : 0;
        // Folds in each field with multiply-by-397 and xor, treating a null image, transform or
        // handle as 0. It uses the same fields that IsEqualTo compares.
        return (((hash ^ transformHash) * 397 ^ bounds.GetHashCode()) * 397 ^ (int)wrapMode) * 397 ^ ((elementHandle != null) ? elementHandle.GetHashCode() : 0);
    }
}
