namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A reparametrisation of an underlying composite curve segment.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcReparametrisedCompositeCurveSegment4 : IfcCompositeCurveSegment4
{
    private IfcParameterValue4 paramLength;

    /// <summary>
    /// <p>The length of the resultant reparametrized segment, relative to the parameter range of the underlying curve segment.</p>
    /// </summary>
    [EntityAttribute]
    public IfcParameterValue4 ParamLength
    {
        get
        {
            return this.paramLength;
        }
        set
        {
            this.paramLength = value;
        }
    }
}
