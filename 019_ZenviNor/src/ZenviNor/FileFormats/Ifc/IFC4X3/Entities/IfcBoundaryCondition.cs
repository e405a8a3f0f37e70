using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBoundaryCondition : IfcEntityBase
    {
        private IfcLabel _name;

        [IfcAttribute]
        public IfcLabel Name
        { 
            get => _name; 
            set => _name = value; 
        }
    }
    #pragma warning restore CS1591
}
