using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PixelTexture</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPixelTexture4X3 : IfcSurfaceTexture4X3
    {
        private IfcInteger4X3 _width;
        private IfcInteger4X3 _height;
        private IfcInteger4X3 _colourComponents;
        private IfcCollection<IfcBinary4X3> _pixel;

        /// <summary>Width attribute.</summary>

        [EntityAttribute]
        public IfcInteger4X3 Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>Height attribute.</summary>

        [EntityAttribute]
        public IfcInteger4X3 Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>ColourComponents attribute.</summary>

        [EntityAttribute]
        public IfcInteger4X3 ColourComponents
        {
            get { return _colourComponents; }
            set { _colourComponents = value; }
        }

        /// <summary>Pixel attribute.</summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcBinary4X3))]
        public IfcCollection<IfcBinary4X3> Pixel
        {
            get { return _pixel; }
            set { _pixel = value; }
        }
    }
}
