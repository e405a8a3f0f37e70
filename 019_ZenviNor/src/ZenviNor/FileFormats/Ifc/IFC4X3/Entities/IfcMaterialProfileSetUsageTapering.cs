using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Usage of a material profile set that tapers from the start profile set to an end profile set.
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProfileSetUsageTapering : IfcMaterialProfileSetUsage
    {
        private IfcMaterialProfileSet forProfileEndSet;
        private IfcCardinalPointReference cardinalEndPoint;

        /// <summary>
///<para>
///The <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSet" /> used at the end of the tapering.
///</para>
///</summary>
        [IfcAttribute]
        public IfcMaterialProfileSet ForProfileEndSet
        {
            get => this.forProfileEndSet;
            set => this.forProfileEndSet = value;
        }

        /// <summary>
///<para>
///Cardinal point reference for the end profile set w.r.t. the reference curve.
///</para>
///</summary>
        [IfcAttribute]
        public IfcCardinalPointReference CardinalEndPoint
        {
            get => this.cardinalEndPoint;
            set => this.cardinalEndPoint = value;
        }
    }
}
