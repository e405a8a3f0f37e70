namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcIdentifier2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3;

	using System.Xml.Serialization;


	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcElement2X3 : IfcProduct2X3
	{
		private IfcIdentifier2X3 tag;

		/// <summary>
		/// Gets or sets the Tag.
		/// </summary>
		[EntityAttribute]
		public IfcIdentifier2X3 Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		private bool IsFillsVoidsRelation(IfcRelFillsElement2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatedBuildingElement, null))
			{
				return false;
			}
			return relation.RelatedBuildingElement.Equals(this);
		}

		private bool IsConnectedToRelation(IfcRelConnectsElements2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatingElement, null))
			{
				return false;
			}
			return relation.RelatingElement.Equals(this);
		}

		private bool IsCoveringsRelation(IfcRelCoversBldgElements2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatingBuildingElement, null))
			{
				return false;
			}
			return relation.RelatingBuildingElement.Equals(this);
		}

		private bool IsProjectionsRelation(IfcRelProjectsElement2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatingElement, null))
			{
				return false;
			}
			return relation.RelatingElement.Equals(this);
		}

		private bool IsStructuralMemberRelation(IfcRelConnectsStructuralElement2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatingElement, null))
			{
				return false;
			}
			return relation.RelatingElement.Equals(this);
		}

		private bool IsReferencedInStructureRelation(IfcRelReferencedInSpatialStructure2X3 relation)
		{
			if (relation.RelatedElements == null)
			{
				return false;
			}
			return relation.RelatedElements.Contains(this);
		}

		private bool IsPortsRelation(IfcRelConnectsPortToElement2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatedElement, null))
			{
				return false;
			}
			return relation.RelatedElement.Equals(this);
		}

		private bool IsOpeningsRelation(IfcRelVoidsElement2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatingBuildingElement, null))
			{
				return false;
			}
			return relation.RelatingBuildingElement.Equals(this);
		}

		private bool IsConnectionRealizationRelation(IfcRelConnectsWithRealizingElements2X3 relation)
		{
			if (relation.RealizingElements == null)
			{
				return false;
			}
			return relation.RealizingElements.Contains(this);
		}

		private bool IsSpaceBoundaryRelation(IfcRelSpaceBoundary2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatedBuildingElement, null))
			{
				return false;
			}
			return relation.RelatedBuildingElement.Equals(this);
		}

		private bool IsConnectedFromRelation(IfcRelConnectsElements2X3 relation)
		{
			if (object.ReferenceEquals(relation.RelatedElement, null))
			{
				return false;
			}
			return relation.RelatedElement.Equals(this);
		}

		private bool IsContainedInStructureRelation(IfcRelContainedInSpatialStructure2X3 relation)
		{
			if (relation.RelatedElements == null)
			{
				return false;
			}
			return relation.RelatedElements.Contains(this);
		}
	}
}
