using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRevolvedAreaSolid
    /// <para>
    /// NOTE In the case in which the angle of revolution is 360 degree the swept surface is closed and the resulting solid is valid per se,
    /// if the angle is smaller than 360 degree the resulting solid is bounded by the two outer planar faces (subtype of IfcSurface) corresponding to the
    /// 'SweptArea' at start and end, and the face corresponding to the surface of revolution.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRevolvedAreaSolid : IfcSweptAreaSolid // [DELPHI PART START] IfcRevolvedAreaSolid = CLASS(IfcSweptAreaSolid) [DELPHI PART END]
    {
        private IfcAxis1Placement AxisField;
        private IfcPlaneAngleMeasure AngleField;

        /// <summary>
        /// Axis
        /// <para>
        /// The axis around which the area is revolved.
        ///  NOTE It is not allowed that the axis around which the area will be revolved is intersecting the area to be revolved.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcAxis1Placement Axis
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Axis - GET 
                // [DELPHI PART START]  Result := FAxis
                return this.AxisField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Axis - SET
                // [DELPHI PART START]  FAxis := Value
                this.AxisField = value;
                #endregion
            }
        }

        /// <summary>
        /// Angle
        /// <para>
        /// The angle in plane measure of revolution for the area. From 0.0 up to 2* pi.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPlaneAngleMeasure Angle
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Angle - GET 
                // [DELPHI PART START]  Result := FAngle
                return this.AngleField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Angle - SET
                // [DELPHI PART START]  FAngle := Value
                this.AngleField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
