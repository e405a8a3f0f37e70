internal sealed partial class SceneConverter
{
    private int counter = 0;
    /// <summary>
    /// GetMaterial indexes this map directly, so a builder that was never added raises
    /// KeyNotFoundException rather than returning null.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<
		ZenviNor.FileFormats.GLB.Materials.MaterialBuilder,
		ZenviNor.FileFormats.GLB.Material> materials = new System.
		Collections.Generic.Dictionary<
		ZenviNor.FileFormats.GLB.Materials.MaterialBuilder,
		ZenviNor.FileFormats.GLB.Material>();

    private readonly System.Collections.Generic.Dictionary<IMeshBuilder<ZenviNor.
		FileFormats.GLB.Materials.MaterialBuilder>,
		ZenviNor.FileFormats.GLB.Mesh> meshes = new System.Collections.Generic.
		Dictionary<IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder>,
		ZenviNor.FileFormats.GLB.Mesh>();

    /// <summary>
    /// Each NodeBuilder maps to the node CreateNodes made for it. Convert clears the map first, so
    /// GetNode only sees nodes from the latest conversion.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<
		ZenviNor.FileFormats.GLB.Scenes.NodeBuilder,
		ZenviNor.FileFormats.GLB.Node> nodes = new System.Collections.Generic.
		Dictionary<ZenviNor.FileFormats.GLB.Scenes.NodeBuilder,
		ZenviNor.FileFormats.GLB.Node>();


    public int GetCounter()
    {
        int counter = this.counter;
        return counter;
    }

    public void SetCounter(int value)
    {
        this.counter = value;
    }

    /// <summary>
    /// Returns null both for a null builder and for one with no cached mesh, so callers cannot tell
    /// these two cases apart.
    /// </summary>
    public ZenviNor.FileFormats.GLB.Mesh GetMesh(
		IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder> materials)
    {
        if (materials == null)
        {
            return null;
        }

        if (this.meshes.TryGetValue(materials, out ZenviNor.FileFormats.GLB.Mesh mesh))
        {
            return mesh;
        }

        return null;
    }

    public ZenviNor.FileFormats.GLB.Node GetNode(
		ZenviNor.FileFormats.GLB.Scenes.NodeBuilder node)
    {
        if (node == null)
        {
            return null;
        }

        if (this.nodes.TryGetValue(node,
			out ZenviNor.FileFormats.GLB.Node result))
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// Any attachment makes the node required: children, mesh, skin, camera, light or instancing. A
    /// non-identity local matrix counts only when armature is true. A node with none of these
    /// returns false.
    /// </summary>
    public static bool IsNodeRequired(
		ZenviNor.FileFormats.GLB.Node nn, bool armature)
    {
        if (armature)
        {
            if (nn.LocalMatrix != System.Numerics.Matrix4x4.Identity)
            {
                return true;
            }
        }

        if (EnumerableIterators.ahtq(nn.VisualChildren))
        {
            return true;
        }

        if (nn.Mesh != null)
        {
            return true;
        }

        if (nn.Skin != null)
        {
            return true;
        }

        if (nn.Camera != null)
        {
            return true;
        }

        if (nn.PunctualLight != null)
        {
            return true;
        }

        if (nn.GetGpuInstancing() != null)
        {
            return true;
        }

        return false;
    }

    /// <param name="node">The node to convert.</param>
    /// <param name="createNode">Creates the target node.</param>
    private void CreateNodes(ZenviNor.FileFormats.GLB.Scenes.NodeBuilder node,
		System.Func<ZenviNor.FileFormats.GLB.Node> createNode)
    {
        // The delegate decides where the node is created, so the same recursion serves top-level
        // nodes made on the scene and child nodes made under their parent.
        ZenviNor.FileFormats.GLB.Node nodeB2 = createNode();
        node.fvlc(nodeB2);

        // The indexer overwrites any earlier entry, so a builder visited twice keeps only its last
        // node.
        this.nodes[node] = nodeB2;

        // Animated nodes take the decomposed form of the builder transform and then get one
        // animation per track name for scale, rotation and translation. Static nodes copy the
        // transform as is.
        if (node.HasAnimations)
        {
            ZenviNor.FileFormats.GLB.Transforms.AffineTransform localTransform =
				node.LocalTransform;

            nodeB2.LocalTransform = localTransform.GetDecomposed();

            // copy animations
            if (node.Scale != null)
            {
                foreach (
				System.Collections.Generic.KeyValuePair<string,
				ZenviNor.FileFormats.GLB.Animations.ICurveSampler<
				System.Numerics.Vector3>> scaleTrack in
				node.Scale.Tracks)
                {
                    ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithScaleAnimation(
						nodeB2, scaleTrack.Key, scaleTrack.Value);
                }
            }

            if (node.Rotation != null)
            {
                foreach (
				System.Collections.Generic.KeyValuePair<string,
					ZenviNor.FileFormats.GLB.Animations.
					ICurveSampler<System.Numerics.Quaternion>> rotationTrack in
					node.Rotation.Tracks)
                {
                    ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithRotationAnimation(
						nodeB2, rotationTrack.Key, rotationTrack.Value);
                }
            }

            if (node.Translation != null)
            {
                foreach (
				System.Collections.Generic.KeyValuePair<string,
				ZenviNor.FileFormats.GLB.Animations.
				ICurveSampler<System.Numerics.Vector3>> translationTrack in
				node.Translation.Tracks)
                {
                    ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithTranslationAnimation(
						nodeB2, translationTrack.Key, translationTrack.Value);
                }
            }
        }
        else
        {
            nodeB2.LocalTransform = node.LocalTransform;
        }

        foreach (ZenviNor.FileFormats.GLB.Scenes.NodeBuilder child in
			node.VisualChildren)
        {
            // The lambda captures this call's nodeB2, so each child is created under its own new
            // parent, depth-first.
            this.CreateNodes(child, () => nodeB2.CreateNode());
        }
    }

    public static void ApplyMorphWeights(ZenviNor.FileFormats.GLB.Node gg,
		ZenviNor.FileFormats.GLB.Animations.AnimatableProperty<
		ZenviNor.FileFormats.GLB.Transforms.
		SparseWeight8> anim)
    {
        // The node and its mesh are checked before the null test on anim, so a node without a mesh
        // still fails even when there is no animation.
        ArgumentGuard.allc(gg, ResourceStrings2.GetString(-923343047));
        ArgumentGuard.allc(gg.Mesh, ResourceStrings2.GetString(-923304535),
			ResourceStrings2.GetString(-923338707));

        if (anim == null)
        {
            return;
        }

        // The static weights come from anim.Value. Each named track then adds its own morphing
        // animation on top of them.
        gg.Mesh.SetMorphWeights(anim.Value);

        foreach (System.Collections.Generic.KeyValuePair<string,
			ZenviNor.FileFormats.GLB.Animations.ICurveSampler<
			ZenviNor.FileFormats.GLB.Transforms.
			SparseWeight8>> track in anim.Tracks)
        {
            ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithMorphingAnimation(
				gg, track.Key, track.Value);
        }
    }

    /// <summary>
    /// Same steps as the overload above, but for weights given as float segments instead of
    /// SparseWeight8.
    /// </summary>
    public static void ApplyMorphWeights(ZenviNor.FileFormats.GLB.Node gg,
		ZenviNor.FileFormats.GLB.Animations.AnimatableProperty<
	    System.ArraySegment<float>> anim)
    {
        ArgumentGuard.allc(gg, ResourceStrings2.GetString(-923343047));
        ArgumentGuard.allc(gg.Mesh, ResourceStrings2.GetString(-923304535),
			ResourceStrings2.GetString(-923338707));

        if (anim == null)
        {
            return;
        }

        gg.Mesh.SetMorphWeights(anim.Value);

        foreach (System.Collections.Generic.KeyValuePair<string,
			ZenviNor.FileFormats.GLB.Animations.ICurveSampler<
		    System.ArraySegment<float>>> track in anim.Tracks)
        {
            ZenviNor.FileFormats.GLB.ToolKit.Toolkit.WithMorphingAnimation(
				gg, track.Key, track.Value);
        }
    }

    public void Convert(ZenviNor.FileFormats.GLB.Scene scene,
		ZenviNor.FileFormats.GLB.Scenes.SceneBuilder root)
    {
        this.nodes.Clear();

        // The root builder is wrapped in a one-element array, and nodes at that top level are
        // created straight on the scene.
        EnumerateInstances(new[] { root }, () => scene.CreateNode());

        // These passes run only after all nodes exist and the map is filled, and they run in this
        // order.
        this.XGPass3_HandleSkinWithoutArmature(scene, root);

        this.XGPass4_AddGpuInstancing(scene, root);
    }

    private ZenviNor.FileFormats.GLB.Material GetMaterial(
		ZenviNor.FileFormats.GLB.Materials.MaterialBuilder mat)
    {
        ZenviNor.FileFormats.GLB.Material b2mat = this.materials[mat];
        return b2mat;
    }

    internal static bool HasSpecialContent(
		ZenviNor.FileFormats.GLB.Scenes.ContentTransformer content)
    {
        // The null-conditional calls make null content return false. Content is special when fwkg
        // yields either of the two types.
        if (content?.fwkg() is CameraNodeSync)
        {
            return true;
        }

        if (content?.fwkg() is LightBuilderHolder)
        {
            return true;
        }

        return false;
    }

    public interface INodeVisitor<T>
    {
        void Visit(T item, SceneConverter converter);
    }
}
