using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>The IfcRelVoidsElement relationship is used to represent the associations for voids between a building element, for instance a wall, floor or roof and a feature element, indicating that the building element is a host for the feature element. It means that where the feature element (for instance an opening) cuts the building element (here the wall) an actual opening is defined.</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelVoidsElement: IfcRelDecomposes
    {
        private IfcElement _RelatingBuildingElement;
        private IfcFeatureElementSubtraction _RelatedOpeningElement;
        [EntityAttribute]
        public IfcElement RelatingBuildingElement {get { return _RelatingBuildingElement;  } set {  _RelatingBuildingElement = value;} }
        [EntityAttribute]
        public IfcFeatureElementSubtraction RelatedOpeningElement {get { return _RelatedOpeningElement;  } set {  _RelatedOpeningElement = value;} }
    }
    
}
