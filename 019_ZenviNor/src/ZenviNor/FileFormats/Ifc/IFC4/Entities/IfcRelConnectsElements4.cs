namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelConnectsElements4 : IfcRelConnects4
{
    private IfcConnectionGeometry4 connectionGeometry;

    [EntityAttribute]
    public IfcConnectionGeometry4 ConnectionGeometry
    {
        get
        {
            return this.connectionGeometry;
        }
        set
        {
            this.connectionGeometry = value;
        }
    }

    private IfcElement4 relatingElement;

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

    private IfcElement4 relatedElement;

    [EntityAttribute]
    public IfcElement4 RelatedElement
    {
        get
        {
            return this.relatedElement;
        }
        set
        {
            this.relatedElement = value;
        }
    }
}
