using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcNamedUnit4X3 : IfcEntityBase
    {
        private IfcDimensionalExponents4X3 dimensions;
        private IfcUnitEnum4X3? unitType;

        [EntityAttribute]
        public IfcDimensionalExponents4X3 Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        [EntityAttribute]
        public IfcUnitEnum4X3? UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }
    }
}
