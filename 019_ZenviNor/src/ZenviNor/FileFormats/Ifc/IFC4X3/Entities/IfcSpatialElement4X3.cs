using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public abstract class IfcSpatialElement4X3 : IfcProduct4X3
	{
		private IfcLabel4X3 longName;

		[EntityAttribute]
		public IfcLabel4X3 LongName
		{
			get
			{
				return this.longName;
			}

			set
			{
				this.longName = value;
			}
		}
private bool MatchesContainsElements(IfcRelContainedInSpatialStructure4X3 relation)
		{
			 { if (relation.RelatingStructure == null)  return false; return relation.RelatingStructure.Equals(this); };
		}
private bool MatchesServicedBySystems(IfcRelServicesBuildings4X3 relation)
		{
			 { if (relation.RelatedBuildings == null)  return false; return relation.RelatedBuildings.Contains(this); };
		}
private bool MatchesReferencesElements(IfcRelReferencedInSpatialStructure4X3 relation)
		{
			 { if (relation.RelatingStructure == null)  return false; return relation.RelatingStructure.Equals(this); };
		}
private bool MatchesIsInterferedByElements(IfcRelInterferesElements4X3 relation)
		{
			 { if (relation.RelatedElement == null)  return false; return relation.RelatedElement.Equals(this); };
		}
private bool MatchesInterferesElements(IfcRelInterferesElements4X3 relation)
		{
			 { if (relation.RelatingElement == null)  return false; return relation.RelatingElement.Equals(this); };
		}
}
	#endregion

}
