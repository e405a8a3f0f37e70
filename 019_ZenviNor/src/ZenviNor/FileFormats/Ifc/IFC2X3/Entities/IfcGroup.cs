using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGroup

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGroup : IfcObject
	{
#region Private Methods
		private bool SystemAssignment( IfcRelAssignsToGroup a )
		{
			return a.RelatingGroup.Equals( this );
		}
#endregion
#region Private Fields

#endregion

#region Public Properties

#endregion

	}
}
