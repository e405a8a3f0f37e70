/*
 * Rasterizes the default scene of a glTF model image. The render mode is read from rasterization
 * options when they are CAD options; otherwise it is Solid. Solid and SolidWithEdges turn the
 * scene's node tree into a single drawing through a polygon mesh converter. Wireframe yields one
 * node per instance from EnumerateCanvases, and GetPageBounds measures those nodes. To build the
 * node tree, each visible drawable instance is walked, and every primitive that a matching builder
 * handles becomes shapes transformed by the instance world matrix and a root view matrix.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Runtime;

internal sealed partial class GltfRasterizer : RasterizationContextBase
{
    /// <summary>
    /// Set only by InitRenderingConditions, which GetPageBounds calls. EnumerateCanvases and
    /// MakeGraphicsData read it, so they depend on that call having run.
    /// </summary>
    private ZenviNor.ImageOptions.RenderMode3D _renderMode;

    /// <summary>
    /// Searched in order: the first builder whose primitive types include a primitive's type
    /// handles it, and a primitive that matches no builder is skipped.
    /// </summary>
    private readonly List<PrimitiveBuilderBase> _primitiveBuilders = new List<PrimitiveBuilderBase>
    {
        new LineGeometryBuilder(),
        new PointCloudBuilder(),
        new GlbTriangleConverter()
    };

    public GltfRasterizer(GltfImageBase image, FillMode bitmapOptions)
        : base(null, image, bitmapOptions)
    {
    }

    internal ZenviNor.ImageOptions.RenderMode3D GetRenderMode()
    {
        return _renderMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return true;
    }

    internal override void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions pen)
    {
        DashPatternHelper.SetPenOptions(pen);
    }

    private GltfImageBase ModelImage()
    {
        return (GltfImageBase)GetSourceImage();
    }

    /// <summary>
    /// Picks the render mode and rebuilds Drawing for it. Modes other than Solid and
    /// SolidWithEdges, Wireframe included, get an empty DrawingGroup here.
    /// </summary>
    private void InitRenderingConditions()
    {
        if (GetOptions2() != null && GetOptions2().VectorRasterizationOptions != null && GetOptions2().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions)
        {
            _renderMode = GetRasterizationOptions().RenderMode3D;
        }
        else
        {
            _renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        }

        switch (_renderMode)
        {
            case ZenviNor.ImageOptions.RenderMode3D.Solid:
                Drawing = MakeGraphicsData(false);
                break;
            case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
                Drawing = MakeGraphicsData(true);
                break;
            default:
                Drawing = new DrawingGroup();
                break;
        }
    }

    /// <summary>
    /// Re-initializes the mode and drawing on every call. In Wireframe, when the default scene
    /// yields visible geometry, the bounds are the extent of the view-transformed node tree. In all
    /// other cases the base computes them.
    /// </summary>
    protected override bool GetPageBounds(int layoutIndex, out Vector3D2 minPelvilia, out Vector3D2 maxPelvilia)
    {
        InitRenderingConditions();
        if (_renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            VisitableNode2 blocks = null;
            Scene defaultScene = ModelImage().Data.DefaultScene;
            if (defaultScene != null)
            {
                blocks = GetBlocksForWireframe(defaultScene, CreateMatrixFrom3DParameters());
            }

            if (blocks != null)
            {
                // Starts inverted so that the first recalculated point sets both corners.
                minPelvilia = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                maxPelvilia = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                blocks.Recalculate(ref minPelvilia, ref maxPelvilia, new Transform2(), false);
                return true;
            }
        }

        return base.GetPageBounds(layoutIndex, out minPelvilia, out maxPelvilia);
    }

    /// <summary>
    /// Builds a node holding one shape per vertex group of each handled primitive in the instance's
    /// mesh, colored from its material. It returns null when the instance is hidden or nothing is
    /// drawable. An instance without an armature state uses the identity world matrix.
    /// </summary>
    private NodeBase5 GetBlockForDrawableInstance(INamedNode<ZenviNor.FileFormats.GLB.Material>[] allMeshes, DrawableInstance drawableInstance, System.Numerics.Matrix4x4 root)
    {
        if (!drawableInstance.TransformState.IsVisible())
        {
            return null;
        }

        VisitableNode3 block = null;
        INamedNode<ZenviNor.FileFormats.GLB.Material> mesh = allMeshes[drawableInstance.Template.LogicalMeshIndex];
        ArmatureState armature = drawableInstance.TransformState as ArmatureState;
        System.Numerics.Matrix4x4 matrix = ((armature != null) ? armature.GetWorldMatrix() : System.Numerics.Matrix4x4.Identity);
        // Root is the right operand: System.Numerics uses row vectors, so the instance world
        // transform is applied before the view matrix.
        matrix = matrix * root;
        foreach (IGenericProvider<ZenviNor.FileFormats.GLB.Material> allPrimitive in mesh.GetChildren())
        {
            PrimitiveBuilderBase builder = _primitiveBuilders.Find(x => x.GetPrimitiveTypes().Contains(allPrimitive.GetPrimitiveType()));
            List<System.Numerics.Vector3[]> list = ((builder != null) ? builder.GetVertexGroups(allPrimitive) : null);
            if (list == null)
            {
                continue;
            }

            ColorRgba channels = CollectChannelsForMaterial(allPrimitive.GetMaterial());
            foreach (System.Numerics.Vector3[] item in list)
            {
                // Created lazily, so an instance with no drawable primitive returns null, and
                // callers drop it.
                if (block == null)
                {
                    block = new VisitableNode3();
                }

                block.AddChild(builder.CreateShape(item, this, channels, matrix));
            }
        }

        return block;
    }

    /// <summary>
    /// Builds mesh data for the scene parent's logical meshes and walks each drawable instance,
    /// checking cancellation first. It collects the non-null instance nodes and returns null if
    /// there are none.
    /// </summary>
    private VisitableNode2 GetBlocksForWireframe(Scene scene, System.Numerics.Matrix4x4 rootInstanceMatrix)
    {
        VisitableNode2 blocks = null;
        INamedNode<ZenviNor.FileFormats.GLB.Material>[] allMeshes = MeshDataFactory.CreateMeshData(scene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
        SceneNodeDescriptor sceneBuilder = SceneNodeDescriptor.Create(scene, null);
        foreach (DrawableInstance item in sceneBuilder.CreateSceneInstance())
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            NodeBase5 blockForDrawableInstance = GetBlockForDrawableInstance(allMeshes, item, rootInstanceMatrix);
            if (blockForDrawableInstance != null)
            {
                if (blocks == null)
                {
                    blocks = new VisitableNode2();
                }

                blocks.AddChild(blockForDrawableInstance);
            }
        }

        return blocks;
    }

    /// <summary>
    /// Converts the scene node tree into a DrawingGroup, with edges when requested. The root is the
    /// view matrix only in Wireframe; InitRenderingConditions calls this only for the Solid modes,
    /// where the root is identity. With no scene or no nodes, the result is an empty group.
    /// </summary>
    internal DrawingGroup MakeGraphicsData(bool edges)
    {
        System.Numerics.Matrix4x4 root = ((_renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe) ? CreateMatrixFrom3DParameters() : System.Numerics.Matrix4x4.Identity);
        VisitableNode2 blocks = null;
        Scene defaultScene = ModelImage().Data.DefaultScene;
        if (defaultScene != null)
        {
            blocks = GetBlocksForWireframe(defaultScene, root);
        }

        if (blocks != null)
        {
            PolygonMeshConverter converter = new PolygonMeshConverter(GetCancellationToken(), edges);
            converter.Accept(blocks);
            return converter.GetDrawing();
        }

        return new DrawingGroup();
    }

    /// <summary>
    /// Copies the observer point's view matrix into a float Matrix4x4, with element [i,j] going to
    /// Mij. Without rasterization options a new ObserverPoint is used, and a null view matrix gives
    /// identity.
    /// </summary>
    private System.Numerics.Matrix4x4 CreateMatrixFrom3DParameters()
    {
        ObserverPoint observerPoint = ((GetRasterizationOptions() == null) ? new ObserverPoint() : GetRasterizationOptions().ObserverPoint);
        if (observerPoint.GetViewMatrix() != null)
        {
            Matrix4 matrix = observerPoint.GetViewMatrix();
            return new System.Numerics.Matrix4x4((float)matrix.GetElements()[0, 0], (float)matrix.GetElements()[0, 1], (float)matrix.GetElements()[0, 2], (float)matrix.GetElements()[0, 3], (float)matrix.GetElements()[1, 0], (float)matrix.GetElements()[1, 1], (float)matrix.GetElements()[1, 2], (float)matrix.GetElements()[1, 3], (float)matrix.GetElements()[2, 0], (float)matrix.GetElements()[2, 1], (float)matrix.GetElements()[2, 2], (float)matrix.GetElements()[2, 3], (float)matrix.GetElements()[3, 0], (float)matrix.GetElements()[3, 1], (float)matrix.GetElements()[3, 2], (float)matrix.GetElements()[3, 3]);
        }

        return System.Numerics.Matrix4x4.Identity;
    }

    /// <summary>
    /// Because this is an iterator, the mode is read when enumeration starts, not at the call.
    /// Outside Wireframe it yields only the first base page. In Wireframe it yields each visible
    /// instance node with the view matrix as root.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<NodeBase5> EnumerateCanvases(int layoutIndex)
    {
        if (_renderMode != ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            yield return base.CreatePage(layoutIndex)[0];
            yield break;
        }

        System.Numerics.Matrix4x4 root = CreateMatrixFrom3DParameters();
        Scene defaultScene = ModelImage().Data.DefaultScene;
        if (defaultScene != null)
        {
            // Repeats the walk in GetBlocksForWireframe, but yields nodes one at a time instead of
            // collecting them.
            INamedNode<ZenviNor.FileFormats.GLB.Material>[] allMeshes = MeshDataFactory.CreateMeshData(defaultScene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
            SceneNodeDescriptor sceneBuilder = SceneNodeDescriptor.Create(defaultScene, null);
            foreach (DrawableInstance item in sceneBuilder.CreateSceneInstance())
            {
                GetCancellationToken().ThrowIfCancellationRequested();
                NodeBase5 blockForDrawableInstance = GetBlockForDrawableInstance(allMeshes, item, root);
                if (blockForDrawableInstance != null)
                {
                    yield return blockForDrawableInstance;
                }
            }
        }
    }
}

/// <summary>
/// Holds two floats as a result tagged FloatPair. ToString formats them with the shared culture and
/// a resource format string.
/// </summary>
internal sealed class FloatPair5 : ResultBase
{
    private readonly float _firstValue;

    private readonly float _secondValue;

    public FloatPair5(float firstValue, float secondValue)
        : base(ValueKind5.FloatPair)
    {
        _firstValue = firstValue;
        _secondValue = secondValue;
    }

    public float GetFirstValue()
    {
        return _firstValue;
    }

    public float GetSecondValue()
    {
        return _secondValue;
    }

    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923582227), GetFirstValue(), GetSecondValue());
    }
}
