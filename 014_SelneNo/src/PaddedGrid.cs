/// <summary>
/// Stores a 2D array of size width*matrixSize+6 by height*matrixSize+6 and shifts each index by an
/// offset, so negative coordinates still land inside it. The offsets are 3 each, or half of each
/// array dimension when symmetric is set.
/// </summary>
internal sealed class PaddedGrid<T0>
{
    private readonly int _yOffset;
    private readonly int _xOffset;
    private readonly T0[,] _halftoneMatrix;

    public PaddedGrid(int width, int height, int matrixSize = 3, bool symmetric = false)
    {
        int a = width * matrixSize + 6;
        int b = height * matrixSize + 6;
        if (symmetric)
        {
            _yOffset = a / 2;
            _xOffset = b / 2;
        }
        else
        {
            this._xOffset = _yOffset = 3;
        }

        _halftoneMatrix = new T0[a, b];
    }

    [System.Runtime.CompilerServices.IndexerName("TheItem")]
    public T0 this[int x, int y]
    {
        get { return _halftoneMatrix[x + _yOffset, y + _xOffset]; }
        set { _halftoneMatrix[x + _yOffset, y + _xOffset] = value; }
    }
}
