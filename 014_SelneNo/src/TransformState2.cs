/*
 * Mutable holder of three floats and a Matrix. The accessors keep their own names: PositionX is
 * stored in scaleX, PositionY in scaleY and Rotation in translateOffset. ToString prints all four
 * values.
 */
using SelneNo;

internal sealed class TransformState2
{
    //--- Attributes
    private float scaleX;

    private float scaleY;

    private float translateOffset;

    private Matrix matrix;

    //--- Methods
    public float GetPositionX()
    {
        return scaleX;
    }

    public void SetPositionX(float value)
    {
        scaleX = value;
    }

    public float GetPositionY()
    {
        return scaleY;
    }

    public void SetPositionY(float value)
    {
        scaleY = value;
    }

    public float GetRotation()
    {
        return translateOffset;
    }

    public void SetRotation(float value)
    {
        translateOffset = value;
    }

    public Matrix GetTransform()
    {
        return matrix;
    }

    public void SetTransform(Matrix value)
    {
        matrix = value;
    }

    //--- Overriders
    public override string ToString()
    {
        // The matrix is formatted through its own ToString; a null matrix comes out as an empty
        // string.
        string str =
            string.Format(
                "OX: {0}; OY: {1}; TR: {2} Matrix: {3}",
                GetPositionX(),
                GetPositionY(),
                GetRotation(),
                GetTransform());
        return str;
    }
}
