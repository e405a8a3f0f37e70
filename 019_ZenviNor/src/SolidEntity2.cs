/*
 * Supplies the 3D solid entity type and picks its default transform from the object map.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class SolidEntity2 : AcisEntityConverter
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.SOLID3D;
    }

    protected override Matrix4 CreateDefaultTransform(Dictionary<int, ValueNode> objectMap)
    {
        // Only entries of exactly type NameProvider2 are checked, since subclasses fail the
        // GetType test. The first referenced index that maps to a TransformBlock supplies the
        // matrix; otherwise the base default is used.
        foreach (var entry in objectMap)
        {
            if (entry.Value.GetType() != typeof(NameProvider2))
            {
                continue;
            }

            NameProvider2 provider = (NameProvider2)entry.Value;
            for (var j = 0; j < provider.GetIndices().Count; j++)
            {
                if (objectMap.ContainsKey(provider.GetIndices()[j]) && objectMap[provider.GetIndices()[j]] is TransformBlock)
                {
                    return ((TransformBlock)objectMap[provider.GetIndices()[j]]).ComputeMatrix();
                }
            }
        }

        return base.CreateDefaultTransform(objectMap);
    }
}
