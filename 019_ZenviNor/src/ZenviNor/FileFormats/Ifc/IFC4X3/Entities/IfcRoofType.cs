using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// A roof type defines the information common to occurrences of roofs.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoofType : IfcBuiltElementType // [DELPHI PART START] IfcRoofType = CLASS(IfcBuiltElementType) [DELPHI PART END]
    {
        private IfcRoofTypeEnum? PredefinedTypeField;

        /// <summary>
        /// PredefinedType
        /// <para>
        /// Identifies the predefined types for a roof from which the required type is to be selected.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcRoofTypeEnum? PredefinedType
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
