using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPcurve4 : IfcCurve4
{
    private IfcSurface4 basisSurface;

    private IfcCurve4 referenceCurve;

    [EntityAttribute]
    public IfcSurface4 BasisSurface
    {
        get
        {
            return basisSurface;
        }
        set
        {
            basisSurface = value;
        }
    }

    [EntityAttribute]
    public IfcCurve4 ReferenceCurve
    {
        get
        {
            return referenceCurve;
        }
        set
        {
            referenceCurve = value;
        }
    }
}
