namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.Instance;
    using ZenviNor.FileFormats.Ifc.SPF;
    using ZenviNor.FileSystem.Streams;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Resources;
    using ZenviNor.FileFormats.Ifc.IFC2X3.SelectTypes;
    using ZenviNor.FileFormats.Ifc.IFC2X3.EntityTypes;

    /// <summary>
    /// defined type IfcGeometricProjectionEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcGeometricProjectionEnum2X3
    {
        /// <summary>
        /// .GRAPH_VIEW.
        /// </summary>
        GRAPH_VIEW,
        /// <summary>
        /// .SKETCH_VIEW.
        /// </summary>
        SKETCH_VIEW,
        /// <summary>
        /// .MODEL_VIEW.
        /// </summary>
        MODEL_VIEW,
        /// <summary>
        /// .PLAN_VIEW.
        /// </summary>
        PLAN_VIEW,
        /// <summary>
        /// .REFLECTED_PLAN_VIEW.
        /// </summary>
        REFLECTED_PLAN_VIEW,
        /// <summary>
        /// .SECTION_VIEW.
        /// </summary>
        SECTION_VIEW,
        /// <summary>
        /// .ELEVATION_VIEW.
        /// </summary>
        ELEVATION_VIEW,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }
}
