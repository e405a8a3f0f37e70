using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcColourSpecification2X3 : IfcEntityBase,
        IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        //public properties

        //2.2.13.3  Entity IfcColourSpecification

        [EntityAttribute]
        public IfcLabel2X3 Name { get; set; }	//IfcLabel2X3
    }
}
