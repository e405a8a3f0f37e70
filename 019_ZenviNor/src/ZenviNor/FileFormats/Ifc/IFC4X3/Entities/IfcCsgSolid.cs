namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// <p>IfcCsgSolid is a combination of Boolean Algebra and Euclidean Solid Modeling where complex solids can be built up by regularized set operations out of primitive solids.</p>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCsgSolid : IfcSolidModel, ojq, sxu, bzb, uui, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// <p>The expression that defines a whole CSG solid by recursively applying the rooted
    /// construction. </p>
    /// </summary>
    [zkb]
    public IfcCsgSelect TreeRootExpression
    {
        get;
        set;
    }

    IIfcSelect ojq.GetTreeRootExpression()
    {
        return TreeRootExpression;
    }

}
