namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A mapping of textures to the surface of a triangulated shape.</para>
    /// </summary>
    /// <dictionary> <para> A mapping of textures to the surface of a triangulated shape.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm">IFC4</a> </para> <para> SUBTYPE OF IfcTextureCoordinate </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm#Mapped_to"> <strong>IfcIndexedTextureMap::MappedTo</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctopologyresource/lexical/IfcTessellatedFaceSet.htm">IfcTessellatedFaceSet</a> - SELF\IfcPresentationItem.AssignedToStyle </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifciindexedtexturemap.htm#TexCoords"> <strong>IfcIndexedTextureMap::TexCoords</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/IfcTextureVertexList.htm">IfcTextureVertexList</a> </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcIndexedTextureMap4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTextureCoordinate4
    {
        /// <summary>
        /// <para> Reference to the tessellated shape to which the indexed texture is applied.</para>
        /// </summary>
        /// <value>
        /// <para> Reference to the tessellated shape to which the indexed texture is applied.</para>
        /// </value>
        [EntityAttribute]
        public IfcTessellatedFaceSet4 MappedTo { get; set; }

        /// <summary>
        /// <para> List of texture coordinates to which indices are applied.</para>
        /// </summary>
        /// <value>
        /// <para> List of texture coordinates to which indices are applied.</para>
        /// </value>
        [EntityAttribute]
        public IfcTextureVertexList4 TexCoords { get; set; }
    }
}
