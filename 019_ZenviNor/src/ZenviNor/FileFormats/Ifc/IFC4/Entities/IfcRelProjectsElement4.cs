namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>An IfcRelProjectsElement relationship is used to define an additional feature to an IfcElement besides its geometric body representation.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelProjectsElement4 : IfcRelDecomposes4
{
    private IfcElement4 relatingElement;
    private IfcFeatureElementAddition4 relatedFeatureElement;

    /// <summary>
    /// <p>Element to which the feature is added.</p>
    /// </summary>
    [EntityAttribute]
    public IfcElement4 RelatingElement
    {
        get
        {
            return this.relatingElement;
        }
        set
        {
            this.relatingElement = value;
        }
    }

    /// <summary>
    /// <p>Additional feature that is added to the elements basic geometrical representation.</p>
    /// </summary>
    [EntityAttribute]
    public IfcFeatureElementAddition4 RelatedFeatureElement
    {
        get
        {
            return this.relatedFeatureElement;
        }
        set
        {
            this.relatedFeatureElement = value;
        }
    }
}
