using System;
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Runtime;
using ZenviNor.FileFormats.GLB.Transforms;
using ZenviNor.ImageOptions;
using Material = ZenviNor.FileFormats.GLB.Material;

/// <summary>
/// Rasterizer for glTF/GLB images.
/// </summary>
internal sealed class GltfCadRasterizer : ImageRasterizerBase
{
    /// <summary>
    /// The rendering mode for 3D visualization.
    /// </summary>
    private RenderMode3D fixRenderMode3D;
    
    /// <summary>
    /// Minimum coordinates of the bounding box.
    /// </summary>
    private BoundingCorner floatingshapesource;
    
    /// <summary>
    /// Maximum coordinates of the bounding box.
    /// </summary>
    private BoundingCorner floatingshapetarget;
    
    /// <summary>
    /// Providers of primitive geometry, one per primitive kind.
    /// </summary>
    private readonly List<IPrimitiveProvider> floatingshapeConverter = new List<IPrimitiveProvider>
    {
        new PointPrimitiveProvider(),
        new LinePrimitiveProvider(),
        new TrianglePrimitiveProvider()
    };
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GltfCadRasterizer"/> class.
    /// </summary>
    /// <param name="img">The GLTF image base.</param>
    /// <param name="options">The raster options.</param>
    public GltfCadRasterizer(GltfImageBase img, RasterOptions options)
        : base(null, img, options)
    {
    }
    
    /// <summary>
    /// Gets the rendering mode for 3D visualization.
    /// </summary>
    internal RenderMode3D CurrentRenderMode()
    {
        // This holds the default enum value until ConfigureRenderMode has run.
        return fixRenderMode3D;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool SupportsRasterization()
    {
        return true;
    }
    
    /// <summary>
    /// Configures the pen options used for rendering.
    /// </summary>
    /// <param name="pen">The pen options to configure.</param>
    internal override void ApplyPenOptions(PenOptions pen)
    {
        PenSettingsApplier.cdcv(pen);
    }
    
    /// <summary>
    /// Gets the GLTF image being rasterized.
    /// </summary>
    private GltfImageBase GetImg()
    {
        return (GltfImageBase)(object)biqf();
    }
    
    /// <summary>
    /// Prepares the list of layouts based on the given options.
    /// </summary>
    /// <param name="options">The CAD rasterization options.</param>
    public override List<LayoutRasterizationResult> BuildLayouts(CadRasterizationOptions options)
    {
        List<LayoutRasterizationResult> result = new List<LayoutRasterizationResult>();
        
        // If no layouts are set, default to layout index 1 only.
        if (options.Layouts == null)
        {
            // Without explicit layouts a single layout 1 is built. Explicit layouts are named by
            // their number text instead.
            result.Add(
                new LayoutRasterizationResult(
                    1,
                    __n720b1181d4fe1b0f4ccbc09b(
                        GetImg(),
                        options,
                        1
                    ),
                    ResourceStrings.efon(812355040)
                ));
        }
        else
        {
            // Parse the layout indexes from the options.
            for (int i = 0; i < options.Layouts.Length; i++)
            {
                int idx;
                // Every entry must parse as an integer from 1 to 9, or the whole call throws.
                // Duplicates are not removed, so "1","1" yields two results.
                if (int.TryParse(options.Layouts[i], out idx) == false
                    || idx < 1 || idx > 9)
                {
                    throw new CadException(
                        ResourceStrings.efon(812370125)
                    );
                }

                result.Add(
                    new LayoutRasterizationResult(
                        idx,
                        __n720b1181d4fe1b0f4ccbc09b(
                            GetImg(),
                            options,
                            idx
                        ),
                        idx.ToString()
                    ));
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Configures the render mode and mesh model based on the image's rasterization options.
    /// </summary>
    private void ConfigureRenderMode()
    {
        // The mode is read only when the vector options are CAD rasterization options. Otherwise
        // it defaults to Solid.
        if (biqn() != null
            && biqn().VectorRasterizationOptions != null
            && biqn().VectorRasterizationOptions is CadRasterizationOptions)
        {
            fixRenderMode3D = biqp().RenderMode3D;
        }
        else
        {
            fixRenderMode3D = RenderMode3D.Solid;
        }

        switch (fixRenderMode3D)
        {
            case RenderMode3D.Solid:
                {
                    dtls = BuildMeshModel(false);
                    break;
                }
            case RenderMode3D.SolidWithEdges:
                {
                    dtls = BuildMeshModel(true);
                    break;
                }
            // Other modes, such as wireframe, get an empty mesh model. Triangles are then drawn
            // only as layers by RasterizeInstance.
            default:
                {
                    dtls = new MeshModel();
                    break;
                }
        }
    }

    /// <summary>
    /// Updates the overall bounding box based on a set of mesh vertices and a transformation matrix.
    /// </summary>
    /// <param name="mesh">Array of mesh vertices.</param>
    /// <param name="matrix">Transformation matrix.</param>
    public void ExpandBounds(Vector3[] mesh, Matrix4x4 matrix)
    {
        foreach (var t in mesh)
        {
            // Math.Min and Math.Max return NaN if either argument is NaN. One NaN vertex would
            // poison the box, so it is skipped.
            if (float.IsNaN(t.X) || float.IsNaN(t.Y) || float.IsNaN(t.Z))
            {
                continue;
            }
            Vector3 transformed = Vector3.Transform(
                new Vector3(t.X, t.Y, t.Z), 
                matrix
            );
            // Expand bounding box if vertex is out of current range:
            floatingshapesource.dtvu(Math.Min(floatingshapesource.dtvt(), transformed.X));
            floatingshapesource.dtvw(Math.Min(floatingshapesource.dtvv(), transformed.Y));
            floatingshapesource.dtvy(Math.Min(floatingshapesource.dtvx(), transformed.Z));

            floatingshapetarget.dtvu(Math.Max(floatingshapetarget.dtvt(), transformed.X));
            floatingshapetarget.dtvw(Math.Max(floatingshapetarget.dtvv(), transformed.Y));
            floatingshapetarget.dtvy(Math.Max(floatingshapetarget.dtvx(), transformed.Z));
        }
    }

    /// <summary>
    /// Calculates the scene's bounding box without actually rendering the geometry.
    /// </summary>
    /// <param name="layoutIndex">The layout index to use.</param>
    /// <param name="minPoint">The minimum point of the bounding box.</param>
    /// <param name="maxPoint">The maximum point of the bounding box.</param>
    /// <returns>True if a bounding box was computed; otherwise, the base class result.</returns>
    protected override bool TryGetBounds(
        int layoutIndex,
        out BoundingCorner minPoint,
        out BoundingCorner maxPoint)
    {
        // Set up render mode and mesh model based on rasterization options.
        ConfigureRenderMode();

        // Initialize bounding box values to extremes.
        floatingshapesource = new BoundingCorner(double.MaxValue, double.MaxValue, double.MaxValue);
        // MinValue as the starting maximum lets the first vertex replace it. With no vertex the
        // corners stay inverted (min > max), and the base result is used instead.
        floatingshapetarget = new BoundingCorner(double.MinValue, double.MinValue, double.MinValue);

        // ConfigureRenderMode above must run first, because RasterizeInstance filters triangles by
        // the current render mode. In solid modes only point and line primitives reach
        // ExpandBounds here.
        Scene glbScene = GetImg().Data.DefaultScene;
        bool haveBbox = (glbScene != null) && RasterizeScene(glbScene, true) != null;

        // Return the computed bounding box.
        minPoint = floatingshapesource;
        maxPoint = floatingshapetarget;

        // If a bounding box was found, return true.
        if (haveBbox)
        {
            return true;
        }
        // Otherwise, fallback to the base class method.
        return base.TryGetBounds(layoutIndex, out minPoint, out maxPoint);
    }

    /// <summary>
    /// Calculates the bounding box for the specified layout.
    /// </summary>
    /// <param name="layoutIndex">The layout index.</param>
    /// <param name="minPoint">The minimum point of the bounding box.</param>
    /// <param name="maxPoint">The maximum point of the bounding box.</param>
    /// <returns>True if a bounding box was computed; otherwise, false.</returns>
    public bool TryGetLayerBounds(
        int layoutIndex,
        out BoundingCorner minPoint,
        out BoundingCorner maxPoint)
    {
        // Each call runs ConfigureRenderMode again, which rebuilds the mesh model, and then
        // recomputes the box.
        return TryGetBounds(layoutIndex, out minPoint, out maxPoint);
    }

    /// <summary>
    /// Builds the geometry for a specified <see cref="DrawableInstance"/>.
    /// Returns <c>null</c> if nothing applies.
    /// </summary>
    /// <param name="instanceMats">Material groups for each logical mesh in the scene.</param>
    /// <param name="instance">The <see cref="DrawableInstance"/> to process.</param>
    /// <param name="computeBoundingBoxOnly">
    /// If <c>true</c>, the method only updates the bounding box via <see cref="ExpandBounds"/>;
    /// otherwise it actually constructs geometry data.
    /// </param>
    internal RasterLayer RasterizeInstance(
        MaterialGroup<Material>[] instanceMats,
        DrawableInstance instance,
        bool computeBoundingBoxOnly)
    {
        // Skip if the transform indicates invisibility.
        if (!instance.Transform.Visible)
        {
            return null;
        }

        IPrimitiveProvider renderer;
        GeometryCollection result = null;

        // The material groups are indexed by logical mesh, so this index must lie within the array
        // loaded for the same scene.
        var logicalMesh = instanceMats[instance.Template.LogicalMeshIndex];
        // Non-rigid transforms fall back to identity, so their geometry is placed in local
        // coordinates.
        var transformMatrix = (instance.Transform is RigidTransform rt)
            ? rt.WorldMatrix
            : Matrix4x4.Identity;

        foreach (PrimitiveEntry<Material> primIter in logicalMesh.__nb907e45e83e5b24ae3440c40())
        {
            // The first provider whose kinds contain this primitive's kind is taken, so list order
            // decides ties. A kind no provider claims is skipped silently.
            renderer = floatingshapeConverter.Find(
                dependency => dependency.__nd86d1b51c5046f33e105882b().Contains(primIter.__n6648525ceeec90cfb9937c3f())
            );

            // Points and lines always; triangles only in wireframe mode
            if (renderer != null &&
                (renderer.__nad8f0668c9d554f5676ded9e() < 3 ||
                (renderer.__nad8f0668c9d554f5676ded9e() >= 3 && CurrentRenderMode() == RenderMode3D.Wireframe)))
            {
                var list = renderer != null ? renderer.__n7fc571237207a4e66633c130(primIter) : null;
                if (list != null)
                {
                    foreach (var mesh in list)
                    {
                        // The collection is created lazily, so null means no mesh was seen. In
                        // bounds-only mode it stays empty but non-null once any mesh passes. That
                        // is the signal TryGetBounds uses to report success.
                        if (result == null)
                        {
                            result = new GeometryCollection();
                        }

                        if (computeBoundingBoxOnly)
                        {
                            ExpandBounds(mesh, transformMatrix);
                        }
                        else
                        {
                            result.__n6076bed01056ad1617f819f2(renderer.__na4c2b287a0500c055da2f1df(
                                mesh, this, transformMatrix
                            ));
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Iterates over all drawables in the provided GLB scene, optionally only computing a bounding box,
    /// and merges results from <see cref="RasterizeInstance"/>.
    /// </summary>
    /// <param name="glbScene">The GLB scene to parse.</param>
    /// <param name="computeBoundingBoxOnly">If <c>true</c>, only bounding box logic is used.</param>
    /// <returns>The collected layers, or <c>null</c> if no drawable produced any.</returns>
    public RasterLayerList RasterizeScene(Scene glbScene, bool computeBoundingBoxOnly)
    {
        RasterLayerList result = null;
        RasterLayer processed;
        // Material groups are loaded once per scene and shared by all drawables.
        MaterialGroup<Material>[] materials = MaterialLoader.ftgs(glbScene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);

        foreach (DrawableInstance drawable in SceneWalker.ddvm(glbScene, null).ddvq())
        {
            // Cancellation is checked once per drawable, before its geometry is built.
            biqr().ThrowIfCancellationRequested();
            processed = RasterizeInstance(
                materials,
                drawable,
                computeBoundingBoxOnly
            );
            if (processed != null)
            {
                if (result == null)
                {
                    result = new RasterLayerList();
                }
                result.__n6076bed01056ad1617f819f2(processed);
            }
        }
        return result;
    }

    /// <summary>
    /// Builds a shaded triangle mesh model of the visible scene geometry.
    /// </summary>
    /// <param name="withEdges">Whether edges are drawn together with the solid.</param>
    internal MeshModel BuildMeshModel(bool withEdges)
    {
        MeshModel model = new MeshModel();
        MeshPart part = null;
        int vertexIndex = 0;
        // Mid grey, fully opaque, is used for every vertex whatever the primitive's material.
        ColorValue defaultColor = new ColorValue(0.5f, 0.5f, 0.5f, 1f);

        Scene glbScene = GetImg().Data.DefaultScene;
        if (glbScene == null)
        {
            return model;
        }

        MaterialGroup<Material>[] materials = MaterialLoader.ftgs(glbScene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
        foreach (DrawableInstance instance in SceneWalker.ddvm(glbScene, null).ddvq())
        {
            if (!instance.Transform.Visible)
            {
                continue;
            }

            MaterialGroup<Material> logicalMesh = materials[instance.Template.LogicalMeshIndex];
            Matrix4x4 transformMatrix = (instance.Transform is RigidTransform rt)
                ? rt.WorldMatrix
                : Matrix4x4.Identity;

            foreach (PrimitiveEntry<Material> primIter in logicalMesh.__nb907e45e83e5b24ae3440c40())
            {
                IPrimitiveProvider renderer = floatingshapeConverter.Find(
                    dependency => dependency.__nd86d1b51c5046f33e105882b().Contains(primIter.__n6648525ceeec90cfb9937c3f())
                );

                // Only triangles go into the mesh model
                if (renderer != null && renderer.__nad8f0668c9d554f5676ded9e() >= 3)
                {
                    // This buffer is reused for every mesh of the primitive. A mesh must hold no
                    // more vertices than the provider's count, or the loop below writes past the
                    // end.
                    Vector3[] transformed = new Vector3[renderer.__nad8f0668c9d554f5676ded9e()];
                    List<Vector3[]> list = renderer != null ? renderer.__n7fc571237207a4e66633c130(primIter) : null;
                    if (list != null)
                    {
                        foreach (Vector3[] mesh in list)
                        {
                            // Cancellation is checked per triangle because a single instance can
                            // hold many.
                            biqr().ThrowIfCancellationRequested();
                            for (int i = 0; i < mesh.Length; i++)
                            {
                                transformed[i] = Vector3.Transform(
                                    new Vector3(mesh[i].X, mesh[i].Y, mesh[i].Z),
                                    transformMatrix
                                );
                            }

                            // The part and its node are created on the first triangle only. A
                            // scene without triangle primitives yields a model with no parts and
                            // no nodes.
                            if (part == null)
                            {
                                part = new MeshPart(ResourceStrings.efon(812381854), -1);
                                int partIndex = model.durz(part);
                                SceneNode node = new SceneNode(ResourceStrings.efon(812381921), (SceneNode)null);
                                // The node refers to the part by the index returned when the part
                                // was added.
                                node.divy.Add(partIndex);
                                model.durh().Add(node);
                            }

                            FloatVector3 first = new FloatVector3(transformed[0].X, transformed[0].Y, transformed[0].Z);
                            FloatVector3 second = new FloatVector3(transformed[1].X, transformed[1].Y, transformed[1].Z);
                            FloatVector3 third = new FloatVector3(transformed[2].X, transformed[2].Y, transformed[2].Z);
                            FloatVector3 normal = FloatVector3.buyv(second - first, third - first);

                            PrimitiveIndexBuffer indices = new PrimitiveIndexBuffer(mesh.Length);
                            foreach (Vector3 vertex in transformed)
                            {
                                part.ceor.Add(new FloatVector3(vertex.X, vertex.Y, vertex.Z));
                                indices.bfjz.Add(vertexIndex);
                                // Every vertex of the triangle stores the same normal, which is
                                // built from its first three transformed vertices. Shading is
                                // therefore per face, not smoothed across neighbours.
                                part.ceot.Add(normal);
                                part.ceou.Add(defaultColor);
                                // All triangles share one part, and each adds its own copies of
                                // its vertices. The index keeps counting across instances, so
                                // indices stay unique model-wide. For example, the second triangle
                                // gets 3, 4, 5.
                                vertexIndex++;
                            }
                            part.ceos.bjwc(indices);
                        }
                    }
                }
            }
        }
        return model;
    }

    /// <summary>
    /// Retrieves the observer point from the rasterization options.
    /// If none is available, returns a default observer point.
    /// </summary>
    /// <returns>The observer point.</returns>
    private ObserverPoint GetObserverPoint()
    {
        if (biqp() != null)
        {
            return biqp().ObserverPoint;
        }
        return new ObserverPoint();
    }

    /// <summary>
    /// Yields a layer per drawable of the default scene, or the base class's first layer if none was produced.
    /// </summary>
    /// <param name="layoutIndex">The layout index.</param>
    public override IEnumerable<RasterLayer> __n528b7d487fbed40c350a2e89(int layoutIndex)
    {
        bool anyLayer = false;
        Scene glbScene = GetImg().Data.DefaultScene;
        if (glbScene != null)
        {
            MaterialGroup<Material>[] materials = MaterialLoader.ftgs(glbScene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
            foreach (DrawableInstance drawable in SceneWalker.ddvm(glbScene, null).ddvq())
            {
                biqr().ThrowIfCancellationRequested();
                RasterLayer layer = RasterizeInstance(materials, drawable, false);
                if (layer != null)
                {
                    anyLayer = true;
                    yield return layer;
                }
            }
        }

        // The fallback applies only when no drawable produced a layer. Because this is a lazy
        // iterator, the scene is walked only as far as the caller enumerates.
        if (!anyLayer)
        {
            // The base method is called explicitly so this class's override does not rasterize the
            // scene again. This assumes the base returns at least one layer.
            yield return base.CreateDefaultLayers(layoutIndex)[0];
        }
    }

    /// <summary>
    /// Creates the layers of the default scene, falling back to the base class if there are none.
    /// </summary>
    /// <param name="layoutIndex">The layout index.</param>
    protected override RasterLayerList CreateDefaultLayers(int layoutIndex)
    {
        RasterLayerList scene3DShape = null;
        if (GetImg().Data.DefaultScene != null)
        {
            scene3DShape = RasterizeScene(
                GetImg().Data.DefaultScene,
                false
            );
        }

        if (scene3DShape != null)
        {
            return scene3DShape;
        }
        // The base layers are used only when the scene is missing or produced no layer.
        return base.CreateDefaultLayers(layoutIndex);
    }
}
