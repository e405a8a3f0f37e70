using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// A covering is a vertical or horizontal construction that provides a part of the enclosure around a space, mainly against external climatic influences.
	/// HISTORY: New Entity in IFC2x3.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCovering : IfcBuildingElement
	{
		#region Fields
		private System.Nullable<Types.IfcCoveringTypeEnum> predefinedType;
		#endregion

		#region Properties
		/// <summary>
		/// When the attribute predefined type exists, it impacts the list of related elements. If type
		/// CEILING is used, that IfcCovering shall be assigned to an IfcRelCoversBldgElements with one of
		/// the following: CEILING, EXTERNAL, FLOORING or ROOFING stored in the IfcRelCoversBldgElements.
		/// </summary>
		[zkb]
		public System.Nullable<Types.IfcCoveringTypeEnum> PredefinedType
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

		private bool  IsCoveringOfSpaces( Entities.IfcRelCoversSpaces relation){
				if ((relation.RelatedCoverings != null))
				{
					return relation.RelatedCoverings.Contains(((IfcCovering)this));
				}
				return (false);
		}

		private bool  IsCoveringOfElements( Entities.IfcRelCoversBldgElements relation){
				if ((relation.RelatedCoverings != null))
				{
					return relation.RelatedCoverings.Contains(((IfcCovering)this));
				}
				return (false);
		}
		#endregion
	}
}
