using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcContextDependentUnit4: IfcNamedUnit4
    {
        private IfcLabel4 name;

        [EntityAttributeAttribute]
        public IfcLabel4 Name { get => name; set { name = value;} }

        /// <summary>
        /// Checks whether the external reference relationship relates this unit.
        /// </summary>
        private bool IsRelatedByExternalReference(IfcExternalReferenceRelationship4 relationship)
        {
            {
                if (relationship.RelatedResourceObjects != null)
                    return relationship.RelatedResourceObjects.Select(i => i.Value).Contains(this);
            }
            return false;
        }
    }
}
