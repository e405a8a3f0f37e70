using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PhysicalSimpleQuantity</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPhysicalSimpleQuantity4X3 : IfcPhysicalQuantity4X3
    {
        private IfcNamedUnit4X3 _unit;

        /// <summary>Unit attribute.</summary>

        [EntityAttribute]
        public IfcNamedUnit4X3 Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
    }
}
