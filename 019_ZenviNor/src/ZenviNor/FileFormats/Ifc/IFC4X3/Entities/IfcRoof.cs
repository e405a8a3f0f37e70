using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRoof
    /// <para>
    /// A roof element is an assembly of an internal or external roof system for a building, such as an external closure of a building located at the highest level of the building. A roof may be composed of roof slabs, that are represented as <see cref="IfcSlab"/>.
    /// 
    ///  NOTE An enclosed space below the roof may be represented by <see cref="IfcSpace"/>. The <see cref="IfcSpace"/> forms part of the spatial structure that is also defined by the <see cref="IfcBuildingStorey"/>. The boundary between the roof and the <see cref="IfcSpace"/> is represented by <see cref="IfcRelSpaceBoundary"/>.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoof : IfcBuiltElement // [DELPHI PART START] IfcRoof = CLASS(IfcBuiltElement) [DELPHI PART END]
    {
        private IfcRoofTypeEnum? PredefinedTypeField;

        /// <summary>
        /// PredefinedType
        /// <para>
        /// Identifies the predefined type of the roof.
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
