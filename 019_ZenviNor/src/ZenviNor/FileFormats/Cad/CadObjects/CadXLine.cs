using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Xline dxf entity object class
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadXLine : CadBaseInfinityEntity
    {

        /// <summary>
        /// Always XLINE. The point and the direction are each read from three coordinate groups
        /// under the AcDbXline marker.
        /// </summary>
        public override CadEntityTypeName TypeName => CadEntityTypeName.XLINE;

        /// <summary>
        /// Gets or sets first point of XLine
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbXline", false)]
        public override Cad3DPoint FirstPoint { get; set; }

        /// <summary>
        /// Gets or sets unit direction vector of XLine
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.MustHave, "AcDbXline", false)]
        public override Cad3DPoint UnitDirectionVector { get; set; }


        /// <summary>
        /// Always XLINE, matching TypeName.
        /// </summary>
        [SpecialName]
        internal override AcDbObjectType GetObjectType() =>
            AcDbObjectType.XLINE;
    }
}
