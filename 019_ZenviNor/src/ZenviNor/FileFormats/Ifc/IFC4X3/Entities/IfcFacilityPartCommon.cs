using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A facility part is an aggregation of elements of a given type, for example 'Superstructure'. Its physical
    /// representation is facilitated by composite elements of the respective type, which are aggregated to the 
    /// facility part. Facility parts may be aggregated to other facility parts via the relationship 
    /// <see cref="IfcRelAggregates"/>.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFacilityPartCommon : IfcFacilityPart
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcFacilityPartCommonTypeEnum? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a facility part element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcFacilityPartCommonTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }

        #endregion
    }
}
