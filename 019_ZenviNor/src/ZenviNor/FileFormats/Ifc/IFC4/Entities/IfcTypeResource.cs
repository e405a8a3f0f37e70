using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>The definition of properties, applicable units and resource requirement that are common to all occurrences of objects of that type.</summary>
	/// <remarks>
	///   <para>The occurrences are related to the IfcTypeResource by the IfcRelDefinesByType relationship, as defined by the ResourceDefinitionOf inverse attribute.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcTypeResource : IfcTypeObject
	{
		private IfcIdentifier identification;
		private IfcText longDescription;
		private IfcLabel resourceType;

		/// <summary>An alternative identification of this resource type by the owning organization.</summary>
		[IfcProperty]
		public IfcIdentifier Identification
		{
			get { return this.identification;}
			set { this.identification = value; }
		}

		/// <summary>A detailed description of the resource, typically used as a type resource definition.</summary>
		[IfcProperty]
		public IfcText LongDescription
		{
			get { return this.longDescription;}
			set { this.longDescription = value; }
		}

		/// <summary>Additional description of the resource type. It may be used to provide the user defined label whenever the PredefinedType attribute is set to USERDEFINED.</summary>
		[IfcProperty]
		public IfcLabel ResourceType
		{
			get { return this.resourceType;}
			set { this.resourceType = value; }
		}
		
		private bool RefersToThisResource(IfcRelAssignsToResource relation)
		{
			return (relation.RelatingResource != null) && relation.RelatingResource.Equals(this);
		}
	}
	
}
