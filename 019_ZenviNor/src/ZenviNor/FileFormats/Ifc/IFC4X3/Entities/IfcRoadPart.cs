using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRoadPart
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoadPart : IfcFacilityPart // [DELPHI PART START] IfcRoadPart = CLASS(IfcFacilityPart) [DELPHI PART END]
    {
        private IfcRoadPartTypeEnum? PredefinedTypeField;

        /// <summary>
        /// PredefinedType
        /// <para>
        /// Identifies the type assigned to the road part.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcRoadPartTypeEnum? PredefinedType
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
