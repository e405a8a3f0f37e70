using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElementComponent" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMechanicalFastener : IfcElementComponent
    {
        private IfcPositiveLengthMeasure nominalDiameter;
        private IfcPositiveLengthMeasure nominalLength;
        private IfcMechanicalFastenerTypeEnum? predefinedType;

        /// <summary>
///<para>
///Nominal diameter of the mechanical fastener.
///</para>
///</summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure NominalDiameter
        {
            get => this.nominalDiameter;
            set => this.nominalDiameter = value;
        }

        /// <summary>
///<para>
///Nominal length of the mechanical fastener.
///</para>
///</summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure NominalLength
        {
            get => this.nominalLength;
            set => this.nominalLength = value;
        }

        /// <summary>
///<para>
///Predefined generic type of the mechanical fastener.
///</para>
///</summary>
        [IfcAttribute]
        public IfcMechanicalFastenerTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
}
