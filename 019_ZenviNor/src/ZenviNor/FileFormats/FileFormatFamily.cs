using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats
{
    /// <summary>
    /// Defines the set of image file formats for <see cref="CAD.EldeTix"/> support
    /// </summary>
    [ComVisible(false)]
    public enum FileFormatFamily
    {
        /// <summary>The DXF file format</summary>
        Dxf = 1,
        /// <summary>The DWG file format</summary>
        Dwg,
        /// <summary>The DWT file format</summary>
        Dwt,
        /// <summary>The DGN file format</summary>
        Dgn,
        /// <summary>The DWF file format</summary>
        Dwf,
        /// <summary>The IFC file format</summary>
        Ifc,
        /// <summary>The STL file format</summary>
        Stl,
        /// <summary>The IGES file format</summary>
        IGES,
        /// <summary>The CF2 file formart</summary>
        CF2,
        /// <summary>The SVG file format</summary>
        SVG,
        /// <summary>The FBX file format</summary>
        FBX,
        /// <summary>The PLT file format</summary>
        PLT,
        /// <summary>The DXB file format</summary>
        DXB,
        /// <summary>The STEP file format</summary>
        Stp,
        /// <summary>The CGM file format</summary>
        Cgm,
        /// <summary>The GLB file format</summary>
        Glb,

        /// <summary>
        /// Implicit value 17, one after Glb; inserting members above would renumber it.
        /// </summary>
        Gltf
    }
}
