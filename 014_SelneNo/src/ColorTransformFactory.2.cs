/*
 * Picks a profile color transform for a transform type: monochrome and matrix/TRC get
 * parameterless transforms, both N-dimensional lookup-table types share one shape transform built
 * from the input and output codecs.
 */
using System;

internal sealed class ColorTransformFactory
{
    public ColorTransformFactory()
    {
    }

    public static ProfileColorTransform CreateTransform(ColorTransformType type, BlockCodec input, BlockCodec output)
    {
        switch (type)
        {
            case ColorTransformType.Monochrome:
                return new MonochromeTransform();
            case ColorTransformType.MatrixTrc:
                return new MatrixTrcTransform();
            case ColorTransformType.N3DLut:
            case ColorTransformType.N4DLut:
                return new ShapeTransform(input, output);
            default:
                // Any other type, including one added to the enum later, ends here; the message
                // comes from the string table, formatted with the type.
                throw new NotSupportedException(string.Format(StringTable.GetString(1522884866), type));
        }
    }
}
