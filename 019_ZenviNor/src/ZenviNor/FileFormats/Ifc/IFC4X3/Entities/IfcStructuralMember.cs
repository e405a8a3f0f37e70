using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A structural member is a connected set of structural elements, where the behavior of the set is not governed by the contribution of any individual element of the set.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcStructuralMember : IfcStructuralItem
    {
		/// <summary>
		/// Inverse reference. Tells whether the given connection relation has this member as its relating member.
		///</summary>
        private bool IsRelatingMemberOf(IfcRelConnectsStructuralMember a)
        {
            if (a.RelatingStructuralMember != null && a.RelatingStructuralMember.Equals(this))
            {
                return true;
            }
            return false;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
