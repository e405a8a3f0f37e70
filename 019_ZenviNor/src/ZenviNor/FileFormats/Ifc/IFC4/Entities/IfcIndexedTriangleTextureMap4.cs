namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A mapping of textures to the surface of a triangulated shape.</para>
    /// </summary>
    /// <dictionary> <para> A mapping of textures to the surface of a triangulated shape.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm">IFC4</a> </para> <para> SUBTYPE OF <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm">IfcIndexedTextureMap</a> </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm#TexCoordIndex"> <strong>IfcIndexedTextureMap::TexCoordIndex</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm">IfcIndexedTextureMap</a>.<strong>max_index</strong> </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIndexedTriangleTextureMap4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcIndexedTextureMap4
    {
        /// <summary>
        /// <para> List of indices per triangle.</para>
        /// </summary>
        /// <value>
        /// <para> List of indices per triangle.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> TexCoordIndex { get; set; }
    }
}
