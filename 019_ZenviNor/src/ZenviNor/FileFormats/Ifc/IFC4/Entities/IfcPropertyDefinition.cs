using System;
using System.Linq;
//CS USE IFC4.Entities.IfcRelAssociates
//CS USE IFC4.Entities.IfcRelDeclares
//CS USE IFC4.Types.IfcDefinitionSelect
//CS GEN IFC4.Entities.IfcPropertyDefinition


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An object from which properties are attributed, including property templates and property sets
	/// </summary>
	/// <remarks>
	/// <para>
	/// Definition from IAI: A <see cref="IfcPropertyDefinition"/> is an object from which <see cref="IfcProperty"/> are attributed. A property definition can be defined globally within a project or as part of a specific element or group of elements (for definition of this kind see the list of specific subtypes), The example shows how to add context specific properties to the same property set that have global definition. <ol><li>This example shows the definition of a property set used for general context. The property set is defined with the schema name of <code>Pset_WallCommon</code>.
	/// <p>
	/// <code>#2701= IFCPROPERTYSET(’0jrWp3mkxAgOpEeCGlvmmg’,$, 'Pset_WallCommon', $,   (#2586,#2587,#2588,#2589,#2590,#2591,#2592,#2593, #2594,#2595,#2596,#2597,#2598,#2599,#2600,#2601, #2602,#2603,#2604,#2605,#2606));
	/// </code></p>
	/// This property set may be used with context  elements which are derived from the IfcBuildingElement, so that 21 properties are not necessary valid.
	/// </li>
	/// <li>
	/// Example for a context specific property set. The property set bears a specific name <code>ArcGroutingAttributes</code>.
	/// <p><code>#6278= IFCPROPERTYSET('3J0OoNHhDwiAuQq$ocb73e',$, 'ArcGroutingAttributes', $,(#6265));</code></p>
	/// This property set may be use with any type of element referenced in the given context. 
	/// </li>
	/// </ol>
	/// </para>
	/// <para>HISTORY: New entity in IFC Release 2x.</para>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPropertyDefinition : IfcRoot
	{
		private bool IFCRelDeclares(IfcRelDeclares refEntity)
		{
			if (refEntity.RelatedDefinitions!=null)
			{
				return refEntity.RelatedDefinitions.Select(c => c.Value).Contains(this);
			}
			return false;
		}

		private bool IFCRelAssociates(IfcRelAssociates refEntity)
		{
			if (refEntity.RelatedObjects!=null)
			{
				return refEntity.RelatedObjects.Select(c => c.Value).Contains(this);
			}
			return false;
		}
	}
}
