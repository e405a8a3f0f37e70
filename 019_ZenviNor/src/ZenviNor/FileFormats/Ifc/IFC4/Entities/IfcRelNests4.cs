namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A nesting relationship between <code>IfcObjectDefinition</code> within a parent-child hierarchy. </p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelNests4 : IfcRelDecomposes4
{
    private IfcObjectDefinition4 relatingObject;
    private IfcCollection<IfcObjectDefinition4> relatedObjects;

    /// <summary>
    /// <p>Parent object definition, such as an IfcObject or its subtype.</p>
    /// </summary>
    [EntityAttribute]
    public IfcObjectDefinition4 RelatingObject
    {
        get
        {
            return this.relatingObject;
        }
        set
        {
            this.relatingObject = value;
        }
    }

    /// <summary>
    /// <p>Subparts of the whole along which the item is nested.</p>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcObjectDefinition4))]
    public IfcCollection<IfcObjectDefinition4> RelatedObjects
    {
        get
        {
            return this.relatedObjects;
        }
        set
        {
            this.relatedObjects = value;
        }
    }
}
