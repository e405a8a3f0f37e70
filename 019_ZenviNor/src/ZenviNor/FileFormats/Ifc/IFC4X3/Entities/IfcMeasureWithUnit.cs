using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///This entity provides the capability of defining decomposed measures (each composed out of number value and unit type).
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMeasureWithUnit : IfcEntityBase
    {
        private IfcValue valueComponent;
        private IfcUnit unitComponent;

        /// <summary>
///<para>
///Definition from IFC2x3 TC1: Value component of a measure, including its unit type. Examples: IfcLengthMeasure(5.27) or IfcAreaMeasure(3.32).
///</para>
///</summary>
        [IfcAttribute]
        public IfcValue ValueComponent
        {
            get => this.valueComponent;
            set => this.valueComponent = value;
        }

        /// <summary>
///<para>
///Definition from IFC2x3 TC1: Unit component of a measure, given as a <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit" />.
///</para>
///</summary>
        [IfcAttribute]
        public IfcUnit UnitComponent
        {
            get => this.unitComponent;
            set => this.unitComponent = value;
        }
    }
}
