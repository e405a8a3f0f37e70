/// <summary>
/// CreatePoint passes its arguments to PaperSettings swapped. ImageReverse builds a 180-degree flip
/// matrix and then passes 270 to RotateArray.
/// </summary>
[TagAttribute]
internal sealed class TransformFactory : FactoryBase
{
    public PaperSettings CreatePoint(float x, float y)
    {
        return new PaperSettings(y, x);
    }

    public TransformMatrix ImageReverse()
    {
        var reverseMatrix = new TransformMatrix(-1, 0, 0, -1, 0, 0);
        reverseMatrix.RotateArray(270.0f);
        return reverseMatrix;
    }
}
