using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// NOTE The instance attributes PredefinedType, since IFC2x4.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlabType : IfcBuiltElementType
	{
		#region Fields

		private System.Nullable<IfcSlabTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Identifies the predefined types of a slab element from which the type required may be set.
		/// </summary>
		public System.Nullable<IfcSlabTypeEnum> PredefinedType
		{
			get { return predefinedType; }
			set
			{
				predefinedType = value;
			}
		}

		#endregion Properties
	}
}
