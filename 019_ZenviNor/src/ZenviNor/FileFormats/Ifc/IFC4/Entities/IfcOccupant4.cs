using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> Person or organization expected to occupy an asset.
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b> PredefinedType </b> - Predefined generic types for an occupant that are specificed in an enumeration.
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOccupant4 : IfcActor4
	{
		private IfcOccupantTypeEnum4? gayb;

		#region Attributes

		///<summary>
		///Predefined generic types for an occupant that are specificed in an enumeration.
		///</summary>
		///
		[EntityAttribute]
		public IfcOccupantTypeEnum4? PredefinedType
		{
			get
			{
				
				return gayb;
			}
			set
			{
				gayb = value; 
			}
		}

		#endregion
	}
}
