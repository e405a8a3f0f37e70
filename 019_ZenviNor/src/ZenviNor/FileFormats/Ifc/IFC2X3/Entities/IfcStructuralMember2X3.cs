using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public abstract class IfcStructuralMember2X3 : IfcStructuralItem2X3
	{
	    bool checkForConnectsStructuralElement(IfcRelConnectsStructuralElement2X3 crel)
	    {
	        if ((object)crel.RelatedStructuralMember == null)
	            return false;
	        return crel.RelatedStructuralMember.Equals(this);
	    }

	    bool checkForConnectsStructuralMember(IfcRelConnectsStructuralMember2X3 cmel)
	    {
	        if ((object)cmel.RelatingStructuralMember == null)
	            return false;
	        return cmel.RelatingStructuralMember.Equals(this);
	    }
	}

} // namespace
