namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcElementarySurface4 : IfcSurface4
    {
        /// <summary>
        /// reference to the base coordinate system of the surface.
        /// </summary>
        private IfcAxis2Placement3D4 position;
        [EntityAttributeAttribute]
        public IfcAxis2Placement3D4 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
    }
}
