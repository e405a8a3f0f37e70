using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRevolvedAreaSolidTapered
    /// <para>
    /// NOTE In the case in which the angle of revolution is 360 degree the swept surface is closed and the resulting solid is valid per se, if the angle is smaller
    /// than 360 degree the resulting solid is bounded by the two outer planar faces (subtype of IfcSurface) corresponding to the 'SweptArea' at start and end, and the face corresponding to the surface
    /// of revolution. The same holds for the 'EndSweptArea' corresponding to an Offset position.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRevolvedAreaSolidTapered : IfcRevolvedAreaSolid // [DELPHI PART START] IfcRevolvedAreaSolidTapered = CLASS(IfcRevolvedAreaSolid) [DELPHI PART END]
    {
        private IfcProfileDef EndSweptAreaField;

        /// <summary>
        /// EndSweptArea
        /// <para>
        /// A profile that describes the shape of the area at the end of the sweep.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcProfileDef EndSweptArea
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:EndSweptArea - GET 
                // [DELPHI PART START]  Result := FEndSweptArea
                return this.EndSweptAreaField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:EndSweptArea - SET
                // [DELPHI PART START]  FEndSweptArea := Value
                this.EndSweptAreaField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
