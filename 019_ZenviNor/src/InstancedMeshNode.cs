/*
 * Copies the per-instance local transforms from a node's GPU instancing data once, at
 * construction. That same array is handed to every TransformCollection the node creates and is
 * exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenviNor.FileFormats.GLB.Runtime;
using ZenviNor.FileFormats.GLB.Transforms;

/// <summary>
/// Mesh node that is drawn once per GPU instance transform.
/// </summary>
internal sealed class InstancedMeshNode : MorphWeightBinder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AffineTransform[] instanceTransforms;

    internal InstancedMeshNode(ZenviNor.FileFormats.GLB.Node node, Func<ZenviNor.FileFormats.GLB.Node, int> indexOf) : base(node, indexOf)
    {
        ZenviNor.FileFormats.GLB.MeshGpuInstancing instancing = node.GetGpuInstancing();
        // The array length follows instancing.Count, so a count of zero yields an empty array and
        // no instance transforms.
        this.instanceTransforms = new AffineTransform[instancing.Count];
        for (int i = 0; i < this.instanceTransforms.Length; i++)
        {
            this.instanceTransforms[i] = instancing.GetLocalTransform(i);
        }
    }

    public IReadOnlyList<AffineTransform> GetInstanceTransforms()
    {
        return this.instanceTransforms;
    }

    public override IMeshSkinner CreateInstance()
    {
        return new TransformCollection(this.instanceTransforms);
    }

    public override void Bind(IMeshSkinner skinner, ArmatureInstance armature)
    {
        // Base binding runs first. The skinner is then cast to TransformCollection, so it is
        // expected to come from CreateInstance.
        base.Bind(skinner, armature);
        (skinner as TransformCollection).ApplyTransforms();
    }
}
