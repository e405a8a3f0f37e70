namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>An IfcRelInterferesElements relationship identifies elements that are considered to be interfering.</p>
///
///  <p>In a general design environment it is possible that elements interfere with each other. It may be considered as an intermediate situation that has to be resolved at a later time or as an actual error in the design. The IfcRelInterferesElements as instances of the relationship entity should primarily be created by the authoring system performing the interference checking.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelInterferesElements4 : IfcRelConnects4
{
    private IfcElement4 relatingElement;
    private IfcElement4 relatedElement;
    private IfcConnectionGeometry4 interferenceGeometry;
    private IfcIdentifier4 interferenceType;
    private bool? impliedOrder;

    /// <summary>
    /// <p>Element which causes an interference or due to which the interference is examined and tagged as a 'clash' to the RelatedElement.</p>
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
    /// <p>Element which is considered to interfere.</p>
    /// </summary>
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

    /// <summary>
    /// <p>Geometry of the interference, provided by the connection geometry.</p>
    /// </summary>
    [EntityAttribute]
    public IfcConnectionGeometry4 InterferenceGeometry
    {
        get
        {
            return this.interferenceGeometry;
        }
        set
        {
            this.interferenceGeometry = value;
        }
    }

    /// <summary>
    /// <p>Classification work aid, the semantic type of interference identified, e.g., 'HARD', 'SOFT'.</p>
    /// </summary>
    [EntityAttribute]
    public IfcIdentifier4 InterferenceType
    {
        get
        {
            return this.interferenceType;
        }
        set
        {
            this.interferenceType = value;
        }
    }

    /// <summary>
    /// <p>Flag to determine whether which element of the interference pair had been declared the leading :
    /// <ul>
    ///   <li>If TRUE then RelatingElement clashes RelatedElement</li>
    ///   <li>If FALSE then ordering is intentionally reversed: RelatedElement clashes RelatingElement</li>
    ///   <li>If NULL then the order of RelatedElement and RelatingElement is immaterial.</li>
    /// </ul></p>
    /// </summary>
    [EntityAttribute]
    public bool? ImpliedOrder
    {
        get
        {
            return this.impliedOrder;
        }
        set
        {
            this.impliedOrder = value;
        }
    }
}
