using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBoundaryFaceCondition2X3 : IfcBoundaryCondition2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 linearStiffnessByAreaX;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 linearStiffnessByAreaY;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 linearStiffnessByAreaZ;
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 LinearStiffnessByAreaX
        {
            get
            {
                return this.linearStiffnessByAreaX;
            }
            set
            {
                this.linearStiffnessByAreaX = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 LinearStiffnessByAreaY
        {
            get
            {
                return this.linearStiffnessByAreaY;
            }
            set
            {
                this.linearStiffnessByAreaY = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfSubgradeReactionMeasure2X3 LinearStiffnessByAreaZ
        {
            get
            {
                return this.linearStiffnessByAreaZ;
            }
            set
            {
                this.linearStiffnessByAreaZ = value;
            }
        }
    }
}
