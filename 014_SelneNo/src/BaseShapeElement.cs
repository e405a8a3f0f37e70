/// <summary>
/// Base class for shape elements that are read from records.
/// </summary>
internal abstract class BaseShapeElement : ResourceSerializer, IValidatable
{
    protected float scaleFactor;

    protected NamedResourceTable strokeStyle;

    protected ItemCollection fillStyle;

    /// <summary>
    /// None of these fields is assigned here, so each keeps its default (0, null, false) until a
    /// derived type sets it.
    /// </summary>
    protected bool valid;

    /// <summary>
    /// Gets the scale factor.
    /// </summary>
    public float GetScaleFactor()
    {
        return this.scaleFactor;
    }

    /// <summary>
    /// Gets the stroke style.
    /// </summary>
    public NamedResourceTable GetStrokeStyle()
    {
        return this.strokeStyle;
    }

    /// <summary>
    /// Gets the fill style.
    /// </summary>
    public ItemCollection GetFillStyle()
    {
        return this.fillStyle;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is valid.
    /// </summary>
    public bool IsValid()
    {
        return this.valid;
    }

    /// <summary>
    /// Reads the specified record field from the stream.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="stream">The stream.</param>
    internal abstract void ReadRecord(ushort field, BinaryStreamReader stream);
}
