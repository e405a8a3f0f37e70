using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The types of Dgn elements that can be created.
    /// </summary>
    [ComVisible(false)]
    public enum DgnElementType
    {
        /// <summary>
        /// The cell library
        /// </summary>
        CellLibrary = 0x01,
        /// <summary>
        /// The cell header
        /// </summary>
        CellHeader = 0x02,
        /// <summary>
        /// The line
        /// </summary>
        Line = 0x03,
        /// <summary>
        /// The poly line
        /// </summary>
        PolyLine = 0x04,
        /// <summary>
        /// The group data
        /// </summary>
        GroupData = 0x05,
        /// <summary>
        /// The shape
        /// </summary>
        Shape = 0x06,
        /// <summary>
        /// The text node
        /// </summary>
        TextNode = 0x07,
        /// <summary>
        /// The digitizer setup
        /// </summary>
        DigitizerSetup = 0x08,
        /// <summary>
        /// The TCB
        /// </summary>
        TCB = 0x09,
        /// <summary>
        /// The symbology
        /// </summary>
        Symbology = 0x0A,
        /// <summary>
        /// The curve
        /// </summary>
        Curve = 0x0B,
        /// <summary>
        /// The complex chain header
        /// </summary>
        ComplexChainHeader = 0x0C,
        /// <summary>
        /// The complex shape header
        /// </summary>
        ComplexShapeHeader = 0x0E,
        /// <summary>
        /// The ellipse
        /// </summary>
        Ellipse = 0x0F,
        /// <summary>
        /// The arc
        /// </summary>
        Arc = 0x10,
        /// <summary>
        /// The text
        /// </summary>
        Text = 0x11,
        /// <summary>
        /// The surface header3 d
        /// </summary>
        SurfaceHeader3D = 0x12,
        /// <summary>
        /// The solid header3 d
        /// </summary>
        SolidHeader3D = 0x13,
        /// <summary>
        /// The B spline pole
        /// </summary>
        BSplinePole = 0x15,
        /// <summary>
        /// The point string
        /// </summary>
        PointString = 0x16,
        /// <summary>
        /// The B spline surface header
        /// </summary>
        BSplineSurfaceHeader = 0x18,
        /// <summary>
        /// The B spline surface boundary
        /// </summary>
        BSplineSurfaceBoundary = 0x19,
        /// <summary>
        /// The B spline knot
        /// </summary>
        BSplineKnot = 0x1A,
        /// <summary>
        /// The B spline curve header
        /// </summary>
        BSplineCurveHeader = 0x1B,
        /// <summary>
        /// The B spline weigth factor
        /// </summary>
        BSplineWeigthFactor = 0x1C,
        /// <summary>
        /// The cone
        /// </summary>
        Cone = 0x17,
        /// <summary>
        /// The dimension element
        /// </summary>
        DimensionElement = 0x21,
        /// <summary>
        /// The shared cell definition
        /// </summary>
        SharedCellDefinition = 0x22,
        /// <summary>
        /// The shared cell element
        /// </summary>
        SharedCellElement = 0x23,
        /// <summary>
        /// The tag value
        /// </summary>
        TagValue = 0x25,
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = 0x26,
        /// <summary>
        /// The application element
        /// </summary>
        ApplicationElement = 0x42,
        /// <summary>
        /// The non graphical extended element
        /// </summary>
        NonGraphicalExtendedElement = 0x6B,
        /// <summary>
        /// The end of design marker
        /// </summary>
        EndOfDesignMarker = 0x7F
    }
}
