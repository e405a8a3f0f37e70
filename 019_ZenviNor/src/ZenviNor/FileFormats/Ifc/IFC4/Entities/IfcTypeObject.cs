using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>The definition of a properties that are common to all occurrences of objects of that type.</summary>
	/// <remarks>
	///   <para>The occurrences which are related to the IfcTypeObject is defined by the IfcRelDefinesByType relationship.</para>
	///   <para>Inverse expression has been added here. It has been added to insure no duplicates, assisting with finding correct name when multiple types have identical names.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTypeObject : IfcObjectDefinition
	{
		private IfcIdentifier applicableOccurrence;
		private IfcCollection<IfcPropertySetDefinition> hasPropertySets;

		/// <summary>An identifier that may be carried over from one IfcTypeObject instance to another supertype instance when the subtype IfcTypeObject's PredefinedType is NOTDEFINED and ElementType isn't provided. The ApplicableOccurrence is likely to be in the form of a full schema name, potentially including an attribute name if appropriate. Used typically by extension projects to specify both the desired class (entity) and also an attribute within that class by which instances should be matched.</summary>
		/// <remarks>
		///   <para>ApplicableOccurrence is an additional information in the format ENTITY.ENTITY.ENTITY[ATTRIBUTE] that describes what/where the type object (i.e. the type object's template such as style or material) will be applicable to. An example is 'IFCWALL[PREDEFINEDTYPE].IFCWALLTYPE[ELEMENTTYPE].IFCDOORPANELPROPERTIES[DOORPANELOPERATION]'</para>
		///   </remarks>
		[IfcProperty]
		public IfcIdentifier ApplicableOccurrence
		{
			get { return this.applicableOccurrence;}
			set { this.applicableOccurrence = value; }
		}

		/// <summary>The optional property sets that can be defined for the type object, each of which contains its own properties.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcPropertySetDefinition))]
		public IfcCollection<IfcPropertySetDefinition> HasPropertySets
		{
			get { return this.hasPropertySets;}
			set { this.hasPropertySets = value; }
		}
		
		private bool RefersToThisType(IfcRelDefinesByType relation)
		{
			return (relation.RelatingType != null) && relation.RelatingType.Equals(this);
		}
	}
	
}
