using ZenviNor.FileFormats.Cad.CadConsts;
using System;
using System.Runtime.InteropServices;
namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Provides options for saving CAD document into DXF format.
    /// </summary>
    [ComVisible(false)]
    public abstract class DxfOptionsBase : ImageOptionsBase
    {
        /// <summary>
        /// Output DXF version
        /// </summary>
        public DxfOutputVersion Version { get => this._dxfOutputVersion; set => this._dxfOutputVersion = value; } 
        /// <summary>
        /// Gets or sets the dxf output file format.
        /// </summary>
        /// <value>
        /// The output file format.
        /// </value>
        public CadFileFormat DxfFileFormat { get => this._metafileType; set => this._metafileType = value; }
        

        /// <summary>
        /// New instances write AutoCAD 2000 output until Version is set; any enum value is accepted
        /// without checking.
        /// </summary>
        private DxfOutputVersion _dxfOutputVersion = DxfOutputVersion.AutoCad2000;
        /// <summary>
        /// Defaults to the DXF file format; DxfFileFormat replaces it without validation.
        /// </summary>
        private CadFileFormat _metafileType = CadFileFormat.Dxf;

        /// <summary>
        /// Gets the image format, corresponding to the object.
        /// </summary>
        /// <returns>The format, corresponding to the object.</returns>
        public override FileFormat TargetFormat => FileFormat.DXFCadR11;
    }
}
