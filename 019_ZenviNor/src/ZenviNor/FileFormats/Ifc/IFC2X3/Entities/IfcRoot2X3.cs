using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// Root
	/// </para>
	/// <para>
	/// A root is an object with an unique identifier.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcRoot2X3 : IfcEntityBase, IIfcRelatable, IIfcEntity, IDrawingEntity
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGloballyUniqueId2X3 fywu;
		private IfcOwnerHistory2X3 fywv;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 fyww;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 fywx;

		/// <summary>
		/// This is the global unique identifier of the root object instance.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGloballyUniqueId2X3 GlobalId
		{
			get
			{
				return fywu;
			}
			set
			{
				fywu = value;
			}
		}

		/// <summary>
		/// This is the owner history of the root object.
		/// </summary>
		[EntityAttribute]
		public IfcOwnerHistory2X3 OwnerHistory
		{
			get
			{
				return fywv;
			}
			set
			{
				fywv = value;
			}
		}

		/// <summary>
		/// This is the optional name of the root object.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Name
		{
			get
			{
				return fyww;
			}
			set
			{
				fyww = value;
			}
		}

		/// <summary>
		/// This is an optional description provided for the object.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 Description
		{
			get
			{
				return fywx;
			}
			set
			{
				fywx = value;
			}
		}
	}
}
