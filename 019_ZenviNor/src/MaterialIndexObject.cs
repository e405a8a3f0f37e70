/*
 * Reads a material id from a WHIP stream. After the base read, it requires a DwfWhipParser and a
 * numeric parameter token, then reads the value through ReadColorValue(true). The object is marked
 * materialized only when both checks pass.
 */
using System;


internal sealed class MaterialIndexObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    
    private int materialId;
    
    internal int GetMaterialId()
    {
        return this.materialId;
    }
    
    private void SetMaterialId(int value)
    {
        this.materialId = value;
    }

    internal override void ReadFrom(WhipReader pStream, IWhipDataReader relevantObject)
    {
        base.ReadFrom(pStream, relevantObject);
        DwfWhipParser parent = (relevantObject as DwfWhipParser);
        // Both failures throw the same resource-string message before IsMaterialized is set.
        if ((parent == null))
        {
            throw new global::System.Exception(ResourceStrings2.GetString(-923368618));
        }
        if ((pStream.GetTokenKind() == ObjectKind.NumericParameter))
        {
            this.SetMaterialId(parent.ReadColorValue(true));
            pStream.WriteTo(relevantObject);
        } else
        {
            throw new global::System.Exception(ResourceStrings2.GetString(-923368618));
        }
        this.IsMaterialized = true;
    }
}
