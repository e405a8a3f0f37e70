namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>The IfcRelVoidsElement relationship is used to define an IfcFeatureElementSubtraction that creates a void in the basic geometrical representation of an IfcElement by subtraction.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelVoidsElement4 : IfcRelDecomposes4
{
    private IfcElement4 relatingBuildingElement;
    private IfcFeatureElementSubtraction4 relatedOpeningElement;

    /// <summary>
    /// <p>Element that is subject of the IfcRelVoidsElement relationship.</p>
    /// </summary>
    [EntityAttribute]
    public IfcElement4 RelatingBuildingElement
    {
        get
        {
            return this.relatingBuildingElement;
        }
        set
        {
            this.relatingBuildingElement = value;
        }
    }

    /// <summary>
    /// <p>The geometric element that is used to create the void.</p>
    /// </summary>
    [EntityAttribute]
    public IfcFeatureElementSubtraction4 RelatedOpeningElement
    {
        get
        {
            return this.relatedOpeningElement;
        }
        set
        {
            this.relatedOpeningElement = value;
        }
    }
}
