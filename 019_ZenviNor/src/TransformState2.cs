/*
 * Mutable holder for an ArgbColor3 kept as transform, a scale, start and end points, and a matrix
 * with its inverse, each with a get/set pair. Nothing here recomputes the inverse when the matrix
 * changes, so both must be set to keep them consistent.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TransformState2
{
    private ArgbColor3 transform;
    private float scale;
    private Cad2DPoint startPoint;
    private Cad2DPoint endPoint;
    private Matrix4 matrix;
    private Matrix4 inverseMatrix;

    public ArgbColor3 GetTransform()
    {
        return transform;
    }

    public void SetTransform(ArgbColor3 value)
    {
        transform = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public Cad2DPoint GetStartPoint()
    {
        return startPoint;
    }

    public void SetStartPoint(Cad2DPoint value)
    {
        startPoint = value;
    }

    public Cad2DPoint GetEndPoint()
    {
        return endPoint;
    }

    public void SetEndPoint(Cad2DPoint value)
    {
        endPoint = value;
    }

    public Matrix4 GetMatrix()
    {
        return matrix;
    }

    public void SetMatrix(Matrix4 value)
    {
        matrix = value;
    }

    public Matrix4 GetInverseMatrix()
    {
        return inverseMatrix;
    }

    public void SetInverseMatrix(Matrix4 value)
    {
        inverseMatrix = value;
    }
}
