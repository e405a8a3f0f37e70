/*
 * Stores the state of a tiled shape: a bounds rectangle, a Pen2 source, separate horizontal and
 * vertical scale factors and an array of ShapeState3 tiles. Each value is read and written through
 * a getter and setter pair, with no validation.
 */
using ZenviNor;

/// <summary>
/// Holds the bounds, source, scale and tiles of a tiled shape.
/// </summary>
internal sealed class ImageTiling : ShapeBase2
{
    private Rectangle bounds;

    private Pen2 source;

    private float scaleX;

    private float scaleY;

    /// <summary>
    /// Arrays are reference types, so SetTiles keeps the caller's array itself, and later changes
    /// to that array show through GetTiles.
    /// </summary>
    private ShapeState3[] tiles;

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public Pen2 GetSource()
    {
        return source;
    }

    public void SetSource(Pen2 value)
    {
        source = value;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    public ShapeState3[] GetTiles()
    {
        return tiles;
    }

    public void SetTiles(ShapeState3[] value)
    {
        tiles = value;
    }
}
