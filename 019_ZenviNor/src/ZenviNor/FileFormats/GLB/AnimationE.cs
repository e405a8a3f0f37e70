/*
 * Three GLB enums, each starting at 0, so their default values are xTranslate, OPAQUE and LINEAR.
 * This AlphaMode is a separate type from the one in the Materials namespace, so the two need an
 * explicit cast between them.
 */
namespace ZenviNor.FileFormats.GLB
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AgiArticulationTransformType
    {
        xTranslate = 0,
        yTranslate = 1,
        zTranslate = 2,
        xRotate = 3,
        yRotate = 4,
        zRotate = 5,
        xScale = 6,
        yScale = 7,
        zScale = 8,
        uniformScale = 9
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AlphaMode
    {
        OPAQUE = 0,
        MASK = 1,
        BLEND = 2
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AnimationInterpolationMode
    {
        LINEAR = 0,
        STEP = 1,
        CUBICSPLINE = 2
    }
}
