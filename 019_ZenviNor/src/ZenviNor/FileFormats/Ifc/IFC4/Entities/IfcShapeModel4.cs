using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcShapeModel4: IfcRepresentation4
	{
	    private bool IsRepresentationOf(IfcShapeAspect4 aspect)
	    {
		    if (aspect.ShapeRepresentations != null)
			    return aspect.ShapeRepresentations.Contains(this);
		    return false;
	    }
	}
}
