namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A specialization of the relationship between an element and its delimiting spaces including their relative references.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelSpaceBoundary2ndLevel4 : IfcRelSpaceBoundary1stLevel4
{
    private IfcRelSpaceBoundary2ndLevel4 correspondingBoundary;

    /// <summary>
    /// <p>Reference to the second level space boundary that correspond with the boundary.</p>
    /// </summary>
    [EntityAttribute]
    public IfcRelSpaceBoundary2ndLevel4 CorrespondingBoundary
    {
        get
        {
            return this.correspondingBoundary;
        }
        set
        {
            this.correspondingBoundary = value;
        }
    }

    private bool HasThisAsCorresponding(IfcRelSpaceBoundary2ndLevel4 boundary)
    {
        if (boundary.CorrespondingBoundary is null)
        {
            return false;
        }

        return boundary.CorrespondingBoundary.Equals((object)this);
    }
}
