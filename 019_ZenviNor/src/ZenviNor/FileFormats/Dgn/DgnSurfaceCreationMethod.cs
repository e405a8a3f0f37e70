using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The methods used to create 3D surfaces and solids.
    /// </summary>
    [ComVisible(false)]
    public enum DgnSurfaceCreationMethod
    {
        /// <summary>
        /// The surface of projection
        /// </summary>
        SurfaceOfProjection = 0x00,
        /// <summary>
        /// The bounded plane
        /// </summary>
        BoundedPlane = 0x01,
        /// <summary>
        /// The second bounded plane variant
        /// </summary>
        BoundedPlane2 = 0x02,
        /// <summary>
        /// The right circular cylinder
        /// </summary>
        RightCircularCylinder = 0x03,
        /// <summary>
        /// The right circular cone
        /// </summary>
        RightCircularCone = 0x04,
        /// <summary>
        /// The tabulated cylinder
        /// </summary>
        TabulatedCylinder = 0x05,
        /// <summary>
        /// The tabulated cone
        /// </summary>
        TabulatedCone = 0x06,
        /// <summary>
        /// The convolute
        /// </summary>
        Convolute = 0x07,
        /// <summary>
        /// The surface of revolution
        /// </summary>
        SurfaceOfRevolution = 0x08,
        /// <summary>
        /// The warped surface
        /// </summary>
        WarpedSurface = 0x09,
        /// <summary>
        /// The volume of projection
        /// </summary>
        VolumeOfProjection = 0x0A,
        /// <summary>
        /// The volume of revolution
        /// </summary>
        VolumeOfRevolution = 0x0B,
        /// <summary>
        /// The volume defined by boundary element
        /// </summary>
        VolumeDefinedByBoundaryElement = 0x0C
    }
}
