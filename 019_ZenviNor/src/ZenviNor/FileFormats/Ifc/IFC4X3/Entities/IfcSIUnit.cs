using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcSIUnit
    /// <para>
    /// An IfcSIUnit is a named unit with the attribute Name given by the enumeration IfcSIUnitName. Its possible prefixes are given by the enumeration IfcSIPrefix.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSIUnit : IfcNamedUnit // [DELPHI PART START] IfcSIUnit = CLASS(IfcNamedUnit) [DELPHI PART END]
    {
        private IfcSIPrefix? PrefixField;
        private IfcSIUnitName? NameField;

        /// <summary>
        /// Prefix
        /// <para>
        /// SI prefix name.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcSIPrefix? Prefix
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Prefix - GET 
                // [DELPHI PART START]  Result := FPrefix
                return this.PrefixField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Prefix - SET
                // [DELPHI PART START]  FPrefix := Value
                this.PrefixField = value;
                #endregion
            }
        }

        /// <summary>
        /// Name
        /// <para>
        /// SI unit name.
        ///  NOTE  For instance: SQUARE_METRE.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcSIUnitName? Name
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Name - GET 
                // [DELPHI PART START]  Result := FName
                return this.NameField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Name - SET
                // [DELPHI PART START]  FName := Value
                this.NameField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
