/*
 * Abstract structural item whose only member is a private predicate. The predicate checks whether
 * a connection relationship names this instance as its relating member, and guards against a null
 * member first.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public abstract class IfcStructuralMember4X3 : IfcStructuralItem4X3
{
    private bool IsSurfaceSupport(IfcRelConnectsStructuralMember4X3 value)
    {
        return value.RelatingStructuralMember != null && value.RelatingStructuralMember.Equals(this);
    }
}
