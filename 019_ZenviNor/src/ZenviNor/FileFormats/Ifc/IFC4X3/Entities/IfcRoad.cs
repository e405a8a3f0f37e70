using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRoad
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoad : IfcFacility // [DELPHI PART START] IfcRoad = CLASS(IfcFacility) [DELPHI PART END]
    {
        private IfcRoadTypeEnum? PredefinedTypeField;

        /// <summary>
        /// PredefinedType
        /// <para>
        /// Identifies the type assigned to the road.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcRoadTypeEnum? PredefinedType
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:PredefinedType - GET 
                // [DELPHI PART START]  Result := FPredefinedType
                return this.PredefinedTypeField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:PredefinedType - SET
                // [DELPHI PART START]  FPredefinedType := Value
                this.PredefinedTypeField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
