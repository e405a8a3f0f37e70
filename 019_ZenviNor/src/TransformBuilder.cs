/// <summary>
/// Builds a new Transform2 by passing the reciprocals of the argument's ayou and ayox values to
/// ayof with MatrixOrder.Prepend; a zero value yields infinity.
/// </summary>
internal static class TransformBuilder
{
    public static Transform2 Reciprocal(Transform2 args)
    {
        Transform2 arg2 = new Transform2();
        Transform2 paramTransform = arg2;

        double val1 = 1.0d / args.ayou();
        double val2 = 1.0d / args.ayox();
        paramTransform.ayof(val1, val2, MatrixOrder.Prepend);

        return arg2;
    }
}
