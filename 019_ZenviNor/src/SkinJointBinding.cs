/*
 * Captures a skinned node's joints once and applies them to runtime armatures. The constructor
 * stores the node and joint indices from nidx and copies each joint's Transform. Bind gives
 * SkinDeformer those matrices with each joint's current ModelMatrix, then sets the node's
 * MorphWeights.
 */
using System;
using System.Numerics;

using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Runtime;

internal sealed class SkinJointBinding : NodeTemplate
{
    #region data

    private readonly int _NodeIndex;
    private readonly int[] _ArmaturePath;
    private readonly Matrix4x4[] _InverseBind;

    #endregion

    #region constructors
    internal SkinJointBinding
    (Node node, Func<Node, int> nidx) : base(node)
    {
        Skin skin = node.Skin;

        _NodeIndex = nidx(node);

        _ArmaturePath =  new int[skin.JointsCount];
        _InverseBind = new Matrix4x4[skin.JointsCount];

        for (int i = 0; i < _ArmaturePath.Length; ++i)
        {
            var jn = skin.fwqz(i);

            // Indices from nidx must be valid positions in the armature's LogicalNodes, because
            // Bind looks joints up there.
            _ArmaturePath[i] = nidx(jn.ebrk);
            _InverseBind[i] = jn.Transform;
        }
    }
    #endregion
    #region API
    public override IMeshSkinner CreateInstance()
    {
        return new SkinDeformer();
    }

    public override void Bind(IMeshSkinner s, ArmatureInstance model)
    {
        // The cast requires s to come from CreateInstance; any other IMeshSkinner type throws
        // InvalidCastException.
        var skinner = (SkinDeformer)s;

        skinner.Bind(_ArmaturePath.Length,
            idx => _InverseBind[idx],
            idx => model.LogicalNodes[_ArmaturePath[idx]].ModelMatrix);

        var weights = model.LogicalNodes[_NodeIndex].MorphWeights;
        skinner.SetWeights(in weights, false);
    }
    #endregion
}
