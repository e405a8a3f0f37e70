using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
/// <summary>
/// Defines a texture by an explicit array of pixel values.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPixelTexture2X3 : IfcSurfaceTexture2X3
    {
        private IfcInteger2X3 fyla;
        private IfcInteger2X3 fylb;
        private IfcInteger2X3 fylc;
        private IfcCollection<long> fyld;

        /// <summary>
        /// Number of pixels as encoded in the pixel data in x direction.
        /// </summary>
        [EntityAttribute]
        public IfcInteger2X3 Width { get { return this.fyla; } set { this.fyla = value; } }

        /// <summary>
        /// Number of pixels as encoded in the pixel data in y direction.
        /// </summary>
        [EntityAttribute]
        public IfcInteger2X3 Height { get { return this.fylb; } set { this.fylb = value; } }

        /// <summary>
        /// Number of colour components as encoded in the pixel data. The colour components may include components addressing transparency (Alpha) for one major colour. 
        /// </summary>
        [EntityAttribute]
        public IfcInteger2X3 ColourComponents { get { return this.fylc; } set { this.fylc = value; } }

        /// <summary>
        /// List of pixel values that form the image.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(long))]
        public IfcCollection<long> Pixel { get { return this.fyld; } set { this.fyld = value; } }
    }
}
