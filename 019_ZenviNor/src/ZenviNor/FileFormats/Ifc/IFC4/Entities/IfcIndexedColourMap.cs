using ZenviNor.FileFormats.Ifc.IfcToolBox.BasicTypes;
using ZenviNor.FileFormats.Ifc.MemoryManagment;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // This code was generated using the IfcDataModelGenerator 
    // Any changes made to this file will be lost if the code is regenerated. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcIndexedColourMap : IfcPresentationItem
    {
        private IfcTessellatedFaceSet _mappedTo;
        private IfcNormalisedRatioMeasure _opacity;
        private IfcColourRgbList _colours;
        private IfcCollection<IfcPositiveInteger> _colourIndex;

        [IfcAttribute]
        public IfcTessellatedFaceSet MappedTo
        {
            get
            {
                return _mappedTo;
            }
            set
            {
                _mappedTo = value;
            }
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
            }
        }

        [IfcAttribute]
        public IfcColourRgbList Colours
        {
            get
            {
                return _colours;
            }
            set
            {
                _colours = value;
            }
        }

        [IfcAttribute, XmlSchemaTypeInfo(ItemType = typeof(IfcPositiveInteger))]
        public IfcCollection<IfcPositiveInteger> ColourIndex
        {
            get
            {
                return _colourIndex;
            }
            set
            {
                _colourIndex = value;
            }
        }
    }
}
