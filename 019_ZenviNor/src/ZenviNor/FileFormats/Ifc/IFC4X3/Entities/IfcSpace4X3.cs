using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSpace4X3 : IfcSpatialStructureElement4X3
	{
		private IfcSpaceTypeEnum4X3? predefinedType;
		private IfcLengthMeasure4X3 elevationWithFlooring;

		[EntityAttribute]
		public IfcSpaceTypeEnum4X3? PredefinedType
		{
			get
			{
				return this.predefinedType;
			}

			set
			{
				this.predefinedType = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 ElevationWithFlooring
		{
			get
			{
				return this.elevationWithFlooring;
			}

			set
			{
				this.elevationWithFlooring = value;
			}
		}
private bool MatchesHasCoverings(IfcRelCoversSpaces4X3 relation)
		{
			 { if (relation.RelatingSpace == null)  return false; return relation.RelatingSpace.Equals(this); };
		}
private bool MatchesBoundedBy(IfcRelSpaceBoundary4X3 relation)
		{
			 { if (relation.RelatingSpace == null)  return false; return relation.RelatingSpace.Equals(this); };
		}
}
	#endregion

}
