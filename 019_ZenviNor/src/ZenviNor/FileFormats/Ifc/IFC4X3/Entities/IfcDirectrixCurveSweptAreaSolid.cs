using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcDirectrixCurveSweptAreaSolid : IfcSweptAreaSolid
    {
        /// <summary>
        /// Definition from IFC: The curve along which the profile (as given by the subtype attribute SweptArea on the supertype IfcSweptAreaSolid) is being swept. The profile needs to be rigid and its geometric representation needs to be planar.
        ///  A roll angle shall not be applied to the IfcSweptDiskSolid. Its radius shall not be larger than one half of the radius of curvature of its directrix; otherwise self-intersection may occur. The directrix shall have continuous first derivatives.
        /// </summary>
        [InversePropertyAttribute]
        public IfcCurve Directrix { get; set; }

        /// <summary>
        /// Definition from IFC: The position along the directrix where sweeping begins, given in IfcMeasureValue, the unit being implied by the type of directrix.
        /// </summary>
        [InversePropertyAttribute]
        public IfcCurveMeasureSelect StartParam { get; set; }

        /// <summary>
        /// Definition from IFC: The position along the directrix where sweeping ends, given in IfcMeasureValue, the unit being implied by the type of directrix.
        /// </summary>
        [InversePropertyAttribute]
        public IfcCurveMeasureSelect EndParam { get; set; }

    }
}
