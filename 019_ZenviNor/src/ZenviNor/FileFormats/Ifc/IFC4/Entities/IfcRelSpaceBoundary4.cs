namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A direct relationship between an element and a space, here the element is a boundary of the space. </p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelSpaceBoundary4 : IfcRelConnects4
{
    private IfcSpaceBoundarySelect4 relatingSpace;
    private IfcElement4 relatedBuildingElement;
    private IfcConnectionGeometry4 connectionGeometry;
    private IfcPhysicalOrVirtualEnum4? physicalOrVirtualBoundary;
    private IfcInternalOrExternalEnum4? internalOrExternalBoundary;

    /// <summary>
    /// <p>Reference to the space that is delimited by the boundary.</p>
    /// </summary>
    [EntityAttribute]
    public IfcSpaceBoundarySelect4 RelatingSpace
    {
        get
        {
            return this.relatingSpace;
        }
        set
        {
            this.relatingSpace = value;
        }
    }

    /// <summary>
    /// <p>Reference to the IfcElement that forms the boundary of the space.</p>
    /// </summary>
    [EntityAttribute]
    public IfcElement4 RelatedBuildingElement
    {
        get
        {
            return this.relatedBuildingElement;
        }
        set
        {
            this.relatedBuildingElement = value;
        }
    }

    /// <summary>
    /// <p>Reference to the connection geometry, which defines the space boundary in explicit geometric representation.</p>
    /// </summary>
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

    /// <summary>
    /// <p>Indication for whether the space boundary is assumed to be physically present or not.</p>
    /// </summary>
    [EntityAttribute]
    public IfcPhysicalOrVirtualEnum4? PhysicalOrVirtualBoundary
    {
        get
        {
            return this.physicalOrVirtualBoundary;
        }
        set
        {
            this.physicalOrVirtualBoundary = value;
        }
    }

    /// <summary>
    /// <p>Indication for whether the space boundary is located in the interior of the building construction that delimits the space, or if it lies in the exterior of the building construction.</p>
    /// </summary>
    [EntityAttribute]
    public IfcInternalOrExternalEnum4? InternalOrExternalBoundary
    {
        get
        {
            return this.internalOrExternalBoundary;
        }
        set
        {
            this.internalOrExternalBoundary = value;
        }
    }
}
