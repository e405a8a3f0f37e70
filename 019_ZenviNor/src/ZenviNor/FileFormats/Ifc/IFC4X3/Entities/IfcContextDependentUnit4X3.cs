/*
 * Stores the label of a context-dependent unit. It also checks privately whether an external
 * reference relationship lists this unit among its related resource objects, returning false when
 * that list is null.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcContextDependentUnit4X3 :IfcNamedUnit4X3
    {

        private IFC4X3.Types.IfcLabel4X3 gdad;
        [EntityAttribute]
        public new IFC4X3.Types.IfcLabel4X3 Name { get { return this.@gdad; } set { this.@gdad = value; } }



        bool RelatedResourceObjectsIn(IfcExternalReferenceRelationship4X3 oRef)
        {
            if(!( oRef.RelatedResourceObjects == null))
            {
                // The list holds select wrappers, so each one is projected to its Value before
                // Contains compares it with this. For example, wrappers whose Values are [A, this]
                // give true.
                return (oRef.RelatedResourceObjects.Select(new IfcSelectPredicate<IfcResourceObjectSelect4X3, object>(fx =>  fx.@Value)).Contains(this));
            }
            return false;
        }


    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
