using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcElement4 : IfcProduct4 
    {
        private IfcIdentifier4 _tag;

        [EntityAttribute]
        public IfcIdentifier4 Tag { get => _tag; set => _tag = value; }

		private bool ContainedInStructure_isInverse(IfcRelFillsElement4 it)
         {
             return (object)it.RelatedBuildingElement != null && it.RelatedBuildingElement.Equals(this);
         }

		private bool ConnectedFrom_isInverse(IfcRelConnectsElements4 it)
         {
             return (object)it.RelatingElement != null && it.RelatingElement.Equals(this);
         }

		private bool ConnectedTo_isInverse(IfcRelInterferesElements4 it)
         {
             return (object)it.RelatedElement != null && it.RelatedElement.Equals(this);
         }

		private bool IsInterferedByElements_isInverse(IfcRelInterferesElements4 it)
         {
             return (object)it.RelatingElement != null && it.RelatingElement.Equals(this);
         }

		private bool ProjectsElements_isInverse(IfcRelProjectsElement4 it)
         {
             return (object)it.RelatingElement != null && it.RelatingElement.Equals(this);
         }

		private bool ReferencedInStructures_isInverse(IfcRelReferencedInSpatialStructure4 it)
         {
             return it.RelatedElements != null && it.RelatedElements.Contains(this);
         }

		private bool HasOpenings_isInverse(IfcRelVoidsElement4 it)
         {
             return (object)it.RelatingBuildingElement != null && it.RelatingBuildingElement.Equals(this);
         }

		private bool IsConnectionRealization_isInverse(IfcRelConnectsWithRealizingElements4 it)
         {
             return it.RealizingElements != null && it.RealizingElements.Contains(this);
         }

		private bool ProvidesBoundaries_isInverse(IfcRelSpaceBoundary4 it)
         {
             return (object)it.RelatedBuildingElement != null && it.RelatedBuildingElement.Equals(this);
         }

		private bool ConnectedTo_isInverse0(IfcRelConnectsElements4 it)
         {
             return (object)it.RelatedElement != null && it.RelatedElement.Equals(this);
         }

		private bool ContainedInStructure_isInverse0(IfcRelContainedInSpatialStructure4 it)
         {
             return it.RelatedElements != null && it.RelatedElements.Contains(this);
         }

		private bool HasCoverings_isInverse(IfcRelCoversBldgElements4 it)
         {
             return (object)it.RelatingBuildingElement != null && it.RelatingBuildingElement.Equals(this);
         }
    }
}
