using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRoundedRectangleProfileDef
    /// <para>
    /// The IfcRoundedRectangleProfileDef describes a profile consisting of a rectangle with the corners filled by a part of a circle (with the same radius).
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef // [DELPHI PART START] IfcRoundedRectangleProfileDef = CLASS(IfcRectangleProfileDef) [DELPHI PART END]
    {
        private IfcPositiveLengthMeasure RoundingRadiusField;

        /// <summary>
        /// RoundingRadius
        /// <para>
        /// The radius of the circular part used to fill in corners of the rectangle.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveLengthMeasure RoundingRadius
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:RoundingRadius - GET 
                // [DELPHI PART START]  Result := FRoundingRadius
                return this.RoundingRadiusField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:RoundingRadius - SET
                // [DELPHI PART START]  FRoundingRadius := Value
                this.RoundingRadiusField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
