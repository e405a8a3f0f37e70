using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// Resource
	/// </para>
	/// <para>
	/// Resource definition for construction management
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcResource2X3 : IfcObject2X3
	{
		private bool IsRelatingResourceOf(IfcRelAssignsToResource2X3 target)
		{
			return target.RelatingResource != null && target.RelatingResource.Equals(this);
		}
	}
}
