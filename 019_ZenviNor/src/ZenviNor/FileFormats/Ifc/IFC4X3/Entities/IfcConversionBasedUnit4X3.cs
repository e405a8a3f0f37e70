/*
 * Stores a unit's label and its conversion factor. A private check tests whether an external
 * reference relationship lists this unit among its related resource objects, returning false when
 * that list is null. The relationship argument must be non-null.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConversionBasedUnit4X3 :IfcNamedUnit4X3
    {

        private IFC4X3.Types.IfcLabel4X3 gdam;
        [EntityAttribute]
        public new IFC4X3.Types.IfcLabel4X3 Name { get { return this.@gdam; } set { this.@gdam = value; } }
        /// <summary>
        /// The factor is stored as given, and nothing here checks that it is set before use.
        /// </summary>
        private IfcMeasureWithUnit4X3 gdan;
        [EntityAttribute]
        public IfcMeasureWithUnit4X3 ConversionFactor { get { return this.@gdan; } set { this.@gdan = value; } }



        bool RelatedResourceObjectsIn(IfcExternalReferenceRelationship4X3 oRef)
        {
            if(!( oRef.RelatedResourceObjects == null))
            {
                // Each select wrapper is reduced to its Value first, so Contains compares the
                // wrapped objects with this. For example, Values [B, this] give true, and [B]
                // gives false.
                return (oRef.RelatedResourceObjects.Select(new IfcSelectPredicate<IfcResourceObjectSelect4X3, object>(fx =>  fx.@Value)).Contains(this));
            }
            return false;
        }


    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
