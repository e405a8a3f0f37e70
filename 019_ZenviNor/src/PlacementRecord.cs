/*
 * Reads a placement from twelve doubles: an origin point and a 3-by-3 matrix.
 */
using ZenviNor.Primitives;

internal sealed class PlacementRecord : ContentBlock, IPointArrayProvider, IMeshElement, IContextFactory, IMeasurable
{
    private ZenviNor.Primitives.Point3D _origin;
    /// <summary>
    /// Allocated at construction, then filled in place by WriteValue.
    /// </summary>
    private readonly double[,] _matrix = new double[3, 3];

    public PlacementRecord()
    {
    }

    /// <summary>
    /// Returns the live array rather than a copy, so a caller's change to it alters this record.
    /// </summary>
    public double[,] GetMatrix() => this._matrix;

    public ZenviNor.Primitives.Point3D GetOrigin() => this._origin;

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 12;
    }

    protected override void WriteValue(ContextScope scope)
    {
        // Each group of four positions is three matrix entries followed by one origin component.
        // Positions 4, 8 and 12 give x, y and z; for example, position 7 lands in _matrix[1, 2].
        _origin = new ZenviNor.Primitives.Point3D(byteReader.GetDoubleValue(scope, 4), byteReader.GetDoubleValue(scope, 8), byteReader.GetDoubleValue(scope, 12));
        this._matrix[0, 0] = byteReader.GetDoubleValue(scope, 1);
        this._matrix[0, 1] = byteReader.GetDoubleValue(scope, 2);
        this._matrix[0, 2] = byteReader.GetDoubleValue(scope, 3);
        this._matrix[1, 0] = byteReader.GetDoubleValue(scope, 5);
        this._matrix[1, 1] = byteReader.GetDoubleValue(scope, 6);
        this._matrix[1, 2] = byteReader.GetDoubleValue(scope, 7);
        this._matrix[2, 0] = byteReader.GetDoubleValue(scope, 9);
        this._matrix[2, 1] = byteReader.GetDoubleValue(scope, 10);
        this._matrix[2, 2] = byteReader.GetDoubleValue(scope, 11);
    }
}
