/*
 * Skinning data: joints by index, weights set from a SparseWeight8 or a VertexComponent array, and
 * bone offset, scale, rotation and translation as Vector4.
 */
using ZenviNor.FileFormats.GLB.Transforms;

using System.Numerics;

interface ISkinWeights
{
    int GetJointCount();

    VertexComponent GetJoint(int index);

    void SetWeights(in SparseWeight8 weights);

    void SetWeights(VertexComponent[] weights);

    SparseWeight8 GetSparseWeights();

    Vector4 GetBoneOffset();

    Vector4 GetBoneScale();

    Vector4 GetBoneRotation();

    Vector4 GetBoneTranslation();
}
