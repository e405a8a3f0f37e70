/// <summary>
/// Base for renderers that draw one item of a shape document into a fixed target geometry. Every
/// Draw overload leads into the key-and-transform form. Missing transforms default to a new
/// AffineMatrix, and integer indices are wrapped in an IntegerKey. That form copies the caller's
/// transform and combines it with the document's bounds matrix. It then asks the document for the
/// item's model and passes both to the subclass Render.
/// </summary>
internal abstract class ContentRenderer : IShapeRenderer
{
    /// <summary>
    /// Target geometry
    /// </summary>
    private IIndexedGeometry geometry;

    internal abstract void Render(AffineMatrix matrix, DrawingModel model, IIndexedGeometry target);

    internal ContentRenderer(IIndexedGeometry geometry)
    {
        this.geometry = geometry;
    }

    public void Draw(IShapeDocument document, int index, TransformSettings settings)
    {
        this.Draw(document, index, settings, new AffineMatrix());
    }

    public void Draw(IShapeDocument document, int index, TransformSettings settings, AffineMatrix transform)
    {
        this.Draw(document, new IntegerKey(index), settings, transform);
    }

    public void Draw(IShapeDocument document, EquatableKey target, TransformSettings settings)
    {
        this.Draw(document, target, settings, new AffineMatrix());
    }

    public void Draw(IShapeDocument document, EquatableKey target, TransformSettings settings, AffineMatrix transform)
    {
        // The six coefficients are copied into a fresh matrix, so the caller's transform object is
        // not the one passed to Multiply.
        AffineMatrix matrix = new AffineMatrix();

        matrix.SetA(transform.GetA());
        matrix.SetB(transform.GetB());
        matrix.SetC(transform.GetC());
        matrix.SetD(transform.GetD());
        matrix.SetE(transform.GetE());
        matrix.SetF(transform.GetF());

        // For CFF documents the bounds matrix is resolved per item from the key, and for other
        // documents one bounds matrix serves all items. Either way, it is the receiver of
        // Multiply, with the caller's copy as the argument.
        if (document.GetStyle() == FontFileType.CFF)
        {
            matrix = ((PaletteEntryProvider)document.GetBounds()).ResolveMaterial(target).Multiply(matrix);
        }
        else 
        {
            matrix = document.GetBounds().GetBounds().Multiply(matrix);
        }

        DrawingModel model = FindModel(document, target, settings, matrix);

        // A key with no model draws nothing instead of failing.
        if (model == null)
        {
            return;
        }

        this.Render(matrix, model, this.geometry);
    }

    private static DrawingModel FindModel(IShapeDocument document, EquatableKey target, TransformSettings settings, AffineMatrix matrix)
    {
        return document.Render(target, settings);
    }
}
