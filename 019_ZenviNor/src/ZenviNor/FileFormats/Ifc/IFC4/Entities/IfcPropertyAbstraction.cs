using System;
using System.Linq;
//CS USE IFC4.Entities.IfcExternalReferenceRelationship
//CS USE IFC4.Types.IfcResourceObjectSelect
//CS GEN IFC4.Entities.IfcPropertyAbstraction

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Super class describing <see cref="IfcProperty"/> and <see cref="IfcPropertyEnumeration"/>, and <see cref="IfcExternalReference"/>
	/// </summary>
	/// <remarks>
	/// <para>
	/// Definition from IAI: 
	/// The abstract supertype IfcPropertyAbstraction generalizes various types of entities that are used for property dictionaries; and or may be used for properties. It serves as the based class for all entities that may be used in a property set, the actual subtype <see cref="IfcProperty"/> and <see cref="IfcSimpleProperty"/>, as weel as may be used as a template <see cref="IfcPropertyTemplate"/> for construction of a property set. In addition to the concrete properties, the abstract property type may be used for a list constructed of concrete properties (or other list) using the <see cref="IfcComplexProperty"/> entity; or as the value of an enumeration constructed as <see cref="IfcPropertyEnumeration"/>. Additionally the entity <see cref="IfcExternalReference"/> may be used as a property value, refering to values outside an IFC file. The entity <see cref="IfcExternalReference"/> does not inherit from the abstract property type, but is included in the SELECT data type IfcPropertyAbstractionSelect to be used as a value in a property.
	/// </para>
	/// <para>HISTORY: New entity in IFC Release 4.</para>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertyAbstraction : IfcEntityBase
	{
		private bool IFCExternalReferenceRelationship(IfcExternalReferenceRelationship refEntity)
		{
			if (refEntity.RelatedResourceObjects!=null)
			{
				return refEntity.RelatedResourceObjects.Select(c => c.Value).Contains(this);
			}
			return false;
		}
	}
}
