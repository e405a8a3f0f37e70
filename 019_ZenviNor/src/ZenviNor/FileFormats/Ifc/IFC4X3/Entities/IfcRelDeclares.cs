/*
 * Models a context that declares a list of definitions, derived directly from IfcRelationship,
 * with each definition held as a select value. EstimateMaxSize returns a non-null GetOverrideSize
 * value unchanged. Otherwise it adds to a fixed 200 the context's estimate and, for each listed
 * value, its enum member name length plus two, plus three for each gap.
 */
using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDeclares : IfcRelationship
    {
        #region Properties
        
        private IfcContext relatingContext;
        [IfcEntityProperty]
        public IfcContext RelatingContext { get { return relatingContext; } set { relatingContext = value; } }

        private IfcCollection<IfcDefinitionSelect> relatedDefinitions;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcDefinitionSelect))]
        public IfcCollection<IfcDefinitionSelect> RelatedDefinitions { get { return relatedDefinitions; } set { relatedDefinitions = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            if (RelatingContext != null) total += RelatingContext.EstimateMaxSize();
            if (RelatedDefinitions != null) {
                // Two items whose names are 10 and 7 characters long add 12 + 9 + 3 = 24.
                foreach (IfcDefinitionSelect item in RelatedDefinitions) {
                    total += (uint)(Enum.GetName(typeof(IfcDefinitionSelect), item).Length + 2);
                }

                total += (uint)((RelatedDefinitions.Count - 1) * 3);
            } else {
                // A null definition list adds one; a null context adds nothing.
                total += 1;
            }

            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
