/*
 * Handles ordinate-dimension context data; its annotation-scale step reads two 3D points into the
 * context object.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimensionContextObject : DimensionContextBase
{
    private readonly CadAcDbOrdDimObjectContextData ordDimObj;

    public DimensionContextObject(CadAcDbOrdDimObjectContextData ordDimObj, 
        AcDbObjectType acdbObjectType, 
        DimensionData callback):base(ordDimObj, acdbObjectType, callback)
    {
        this.ordDimObj = ordDimObj;
    }

    protected override void ReadAnnotScale()
    {
        // The extension point is read before the definition point; swapping these calls would
        // exchange the two values.
        Read3DPointInto(ordDimObj.ExtensionPoint);
        Read3DPointInto(ordDimObj.DefinitionPoint);
    }
}
