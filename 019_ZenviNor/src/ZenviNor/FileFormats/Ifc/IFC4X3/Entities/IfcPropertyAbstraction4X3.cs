namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.Linq;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// The general abstraction of any type of property definition used to endow objects with additional attributes not otherwise captured.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcPropertyAbstraction4X3 : IfcEntityBase
    {
        private bool HasExternalReference(IfcExternalReferenceRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3> relatedObjects = relationship.RelatedResourceObjects;
                IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> predicate = IfcPropertyAbstraction4X3.PropertyAbstractionResourceSelector.ExternalResourcePredicate;
                if (predicate == null)
                {
                    predicate = new IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object>(IfcPropertyAbstraction4X3.PropertyAbstractionResourceSelector.Instance.SelectExternalValue);
                    IfcPropertyAbstraction4X3.PropertyAbstractionResourceSelector.ExternalResourcePredicate = predicate;
                }

                return relatedObjects.Select<object>(predicate).Contains(this);
            }

            return false;
        }

        [System.Serializable]
        private sealed class PropertyAbstractionResourceSelector
        {
            public static IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3, object> ExternalResourcePredicate;

            public static readonly IfcPropertyAbstraction4X3.PropertyAbstractionResourceSelector Instance = new IfcPropertyAbstraction4X3.PropertyAbstractionResourceSelector();

            internal object SelectExternalValue(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcResourceObjectSelect4X3 select)
            {
                return select.Value;
            }
        }
    }
}
