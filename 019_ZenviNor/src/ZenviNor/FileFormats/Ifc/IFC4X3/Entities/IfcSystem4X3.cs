/*
 * Defines a system entity that extends the group entity with two private predicates, each testing
 * whether this instance takes part in a relationship passed as its argument. ServesBuilding
 * compares the relationship's RelatingSystem with this instance through Equals. ServedBySystem
 * projects each related element to its Value and looks for this instance among the results. Both
 * return false instead of failing when the member they inspect is null.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Neither predicate reads state of its own, so its result depends only on the relationship
    /// argument and on how this instance compares with the values it holds.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSystem4X3 : IfcGroup4X3
    {



        ///<summary>
        ///Whether the given relationship has this system as its relating system.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] private bool ServesBuilding(IfcRelServicesBuildings4X3 rel)
         { if(rel.RelatingSystem != null) return rel.RelatingSystem.Equals(this); else return false; }

        ///<summary>
        ///Whether the given spatial assignment lists this system among its related elements.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] private bool ServedBySystem(IfcRelReferencedInSpatialStructure4X3 assig)
         { if(assig.RelatedElements != null) return assig.RelatedElements.Select<object>(q => q.Value).Contains(this); else return false; }
	}
}
