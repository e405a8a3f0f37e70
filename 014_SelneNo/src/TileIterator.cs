using SelneNo;

/// <summary>
/// Areas iterator.
/// </summary>
internal sealed class TileIterator
{
    /// <summary>
    /// The area.
    /// </summary>
    private readonly Rectangle _area;

    /// <summary>
    /// The block size x
    /// </summary>
    private readonly int _blockSizeX;

    /// <summary>
    /// The block size y
    /// </summary>
    private readonly int _blockSizeY;

    /// <summary>
    /// The position x
    /// </summary>
    private int _positionX;

    /// <summary>
    /// The position y
    /// </summary>
    private int _positionY;

    /// <summary>
    /// Initializes a new instance of the <see cref="TileIterator" /> class.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="blockSizeX">The block size x.</param>
    /// <param name="blockSizeY">The block size y.</param>
    public TileIterator(Rectangle area, int blockSizeX, int blockSizeY)
    {
        this._area = area;
        this._blockSizeX = blockSizeX;
        this._blockSizeY = blockSizeY;
        this._positionX = area.X;
        this._positionY = area.Y;
    }

    /// <summary>
    /// Gets the current rectangle.
    /// </summary>
    /// <returns>Rectangle.</returns>
    public Rectangle GetCurrentTile()
    {
        return _currentRectangle;
    }

    /// <summary>
    /// Switches to next.
    /// </summary>
    /// <returns><c>true</c> if operation was successfull, otherwise <c>false</c>.</returns>
    public bool MoveNext()
    {
        if (_positionX >= _area.Right)
        {
            _positionX = _area.X;
            int areaShiftY = System.Math.Min(_area.Bottom - _positionY, _blockSizeY);
            _positionY += areaShiftY;
        }
        if (_positionY < _area.Bottom)
        {
            int areaWidth = System.Math.Min(_area.Right - _positionX, _blockSizeX);
            int areaHeight = System.Math.Min(_area.Bottom - _positionY, _blockSizeY);
            _currentRectangle = new Rectangle(_positionX, _positionY, areaWidth, areaHeight);
            _positionX += areaWidth;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Current rectangle.
    /// </summary>
    private Rectangle _currentRectangle;
}
