/// <summary>
/// Plain public holder for a width, a height and three integer matrices.
/// </summary>
internal sealed class MatrixState
{
    public int Width;

    public int Height;

    public int[,] FirstMatrix;

    public int[,] SecondMatrix;

    public int[,] ThirdMatrix;

    public MatrixState()
    {
    }
}
