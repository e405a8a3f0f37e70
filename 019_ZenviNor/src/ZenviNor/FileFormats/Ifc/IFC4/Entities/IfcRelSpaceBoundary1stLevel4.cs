namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A specialization of the relationship between an element and the delimiting spaces including their relative reference.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelSpaceBoundary1stLevel4 : IfcRelSpaceBoundary4
{
    private IfcRelSpaceBoundary1stLevel4 parentBoundary;

    /// <summary>
    /// <p>Reference to the parent space boundary within which this boundary is defined.</p>
    /// </summary>
    [EntityAttribute]
    public IfcRelSpaceBoundary1stLevel4 ParentBoundary
    {
        get
        {
            return this.parentBoundary;
        }
        set
        {
            this.parentBoundary = value;
        }
    }

    private bool HasThisAsParent(IfcRelSpaceBoundary1stLevel4 boundary)
    {
        if (boundary.ParentBoundary is null)
        {
            return false;
        }

        return boundary.ParentBoundary.Equals((object)this);
    }
}
