namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A mapping of colors to the surface of a tesselated shape.</para>
    /// </summary>
    /// <dictionary> <para> A mapping of colors to the surface of a tesselated shape.</para> <para><h3>Formal Propositions:</h3> <ol> <li><strong>WR1: </strong><p>IfcColourRgbList </p>Only RGB colors are supported as indexed color maps.</li> </ol> </para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifiindexedcolourmap.htm">IFC4</a> </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifiindexedcolourmap.htm#Mapped_to"> <strong>IfcIndexedColourMap::MappedTo</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifctopologyresource/lexical/IfcTessellatedFaceSet.htm">IfcTessellatedFaceSet</a> - SELF\IfcPresentationItem.AssignedToStyle </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifiindexedcolourmap.htm#Opacity"> <strong>IfcIndexedColourMap::Opacity</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcnormalisedratiomeasure.htm">IfcNormalisedRatioMeasure</a> - optional </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifiindexedcolourmap.htm#Colours"> <strong>IfcIndexedColourMap::Colours</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcpresentationresource/lexical/IfcColourRgbList.htm">IfcColourRgbList</a> </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcrepresentationresource/lexical/ifiindexedcolourmap.htm#Colour_Index"> <strong>IfcIndexedColourMap::ColourIndex</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcpositiveinteger.htm">IfcPositiveInteger</a> - list [3:?] </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIndexedColourMap4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPresentationItem4
    {
        /// <summary>
        /// <para> Reference to the tessellated shape to which the indexed color map is mapped.</para>
        /// </summary>
        /// <value>
        /// <para> Reference to the tessellated shape to which the indexed color map is mapped.</para>
        /// </value>
        [EntityAttribute]
        public IfcTessellatedFaceSet4 MappedTo { get; set; }

        /// <summary>
        /// <para> Optional over all opacity for the color map.</para>
        /// </summary>
        /// <value>
        /// <para> Optional over all opacity for the color map.</para>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure4 Opacity { get; set; }

        /// <summary>
        /// <para> List of colors. These will be indexed by the colour index list using [1:?] as the base. Only RGB color is supported.</para>
        /// </summary>
        /// <value>
        /// <para> List of colors. These will be indexed by the colour index list using [1:?] as the base. Only RGB color is supported.</para>
        /// </value>
        [EntityAttribute]
        public IfcColourRgbList4 Colours { get; set; }

        /// <summary>
        /// <para>List with one entry for each element of the CoordIndex attribute of the TessellatedFaceSet. Each entry defines which color to use for that element. The list must either be empty or contain one entry for each entry of the CoordIndex list.</para>
        /// </summary>
        /// <value>
        /// <para>List with one entry for each element of the CoordIndex attribute of the TessellatedFaceSet. Each entry defines which color to use for that element. The list must either be empty or contain one entry for each entry of the CoordIndex list.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> ColourIndex { get; set; }
    }
}
