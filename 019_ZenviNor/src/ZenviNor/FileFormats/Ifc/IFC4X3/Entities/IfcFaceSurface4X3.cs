using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>A face surface is a subtype of face in which the geometry is defined by an associated surface. The portion of the surface used by the face is specified by the face bounds.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFaceSurface4X3 : IfcFace4X3{
/// <summary>
/// <para>The surface which defines the internal shape of the face.</para>
/// </summary>
[EntityAttribute]
public IfcSurface4X3 FaceSurface { get; set; }
/// <summary>
/// <para>Indication whether the sense of the face surface and the face are the same (basic sense = TRUE) or different (basic sense = FALSE).</para>
/// </summary>
[EntityAttribute]
public IfcBoolean4X3 SameSense { get; set; }
}
}
