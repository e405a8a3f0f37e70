using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBoundaryEdgeCondition2X3 : IfcBoundaryCondition2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 linearStiffnessByLengthX;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 linearStiffnessByLengthY;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 linearStiffnessByLengthZ;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 rotationalStiffnessByLengthX;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 rotationalStiffnessByLengthY;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 rotationalStiffnessByLengthZ;
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 LinearStiffnessByLengthX
        {
            get
            {
                return this.linearStiffnessByLengthX;
            }
            set
            {
                this.linearStiffnessByLengthX = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 LinearStiffnessByLengthY
        {
            get
            {
                return this.linearStiffnessByLengthY;
            }
            set
            {
                this.linearStiffnessByLengthY = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfLinearSubgradeReactionMeasure2X3 LinearStiffnessByLengthZ
        {
            get
            {
                return this.linearStiffnessByLengthZ;
            }
            set
            {
                this.linearStiffnessByLengthZ = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 RotationalStiffnessByLengthX
        {
            get
            {
                return this.rotationalStiffnessByLengthX;
            }
            set
            {
                this.rotationalStiffnessByLengthX = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 RotationalStiffnessByLengthY
        {
            get
            {
                return this.rotationalStiffnessByLengthY;
            }
            set
            {
                this.rotationalStiffnessByLengthY = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure2X3 RotationalStiffnessByLengthZ
        {
            get
            {
                return this.rotationalStiffnessByLengthZ;
            }
            set
            {
                this.rotationalStiffnessByLengthZ = value;
            }
        }
    }
}
