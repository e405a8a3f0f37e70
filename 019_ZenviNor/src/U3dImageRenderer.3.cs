#pragma warning disable
using ZenviNor;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.U3d;
using ZenviNor.FileFormats.U3d.Elements;
using ZenviNor.ImageOptions;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Adapter for the <see cref="U3dImage"/>
/// </summary>
internal sealed partial class U3dImageRenderer : ImageRenderer
{
    /// <summary>
    /// The current 3D render mode
    /// </summary>
    private RenderMode3D renderMode;
    /// <summary>
    /// Initializes a new instance of the <see cref="U3dImageRenderer"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="style">The fill style.</param>
    public U3dImageRenderer(U3dImage image, FillStyle style)
        : base(null, image, style)
    {
    }

    /// <summary>
    /// Gets a value indicating whether this renderer supports mesh rendering.
    /// </summary>
    /// <value>
    ///   Always <c>true</c>.
    /// </value>
    public override bool SupportsMeshRendering => true;

    /// <summary>
    /// Gets an original image.
    /// </summary>
    /// <returns>
    /// Returns the original image.
    /// </returns>
    private U3dImage GetImage()
    {
        return (U3dImage)bccz();
    }

    /// <summary>
    /// Builds pen options.
    /// </summary>
    /// <param name="options">The options.</param>
    internal override void ApplyPenOptions(PenOptions options)
    {
        EntityConverter2.bcyj(options);
    }

    /// <summary>
    /// Updates entities based on the render mode of the options.
    /// </summary>
    private void UpdateEntities()
    {
        // Only CAD rasterization options carry a 3D render mode; any other options, or none at
        // all, fall back to solid shading.
        if (bcdh() != null
            && bcdh().VectorRasterizationOptions != null
            && bcdh().VectorRasterizationOptions is CadRasterizationOptions)
        {
            this.renderMode = bcdj().RenderMode3D;
        }
        else
        {
            this.renderMode = RenderMode3D.Solid;
        }

        // Solid and SolidWithEdges both build a grey mesh scene, and the withEdges flag is passed
        // on to BuildScene; every other mode uses the image's own entities instead.
        switch (this.renderMode)
        {
            case RenderMode3D.Solid:
                this.eghs = this.BuildScene(false);
                break;

            case RenderMode3D.SolidWithEdges:
                this.eghs = this.BuildScene(true);
                break;

            default:
                this.eghs = this.GetImage().ezyz();
                break;
        }
    }

    /// <summary>
    /// Builds entities from the base mesh.
    /// </summary>
    /// <param name="mesh">The mesh.</param>
    /// <param name="model">The model.</param>
    /// <param name="node">The node.</param>
    private void BuildBaseMesh(U3dBaseMesh mesh, MeshData model, MeshGroup node)
    {
        // A missing mesh leaves the root group empty, so the scene still renders with no geometry
        // rather than failing.
        if (mesh == null)
        {
            return;
        }

        // Creating Mesh Entity
        MeshPart roller = new MeshPart(mesh.Name, -1);

        // The mesh is registered with the model first, and its returned id is what the group
        // stores, so the group refers to the mesh by id rather than holding the object.
        var meshId = model.cibm(roller);

        node.ecyy.Add(meshId);

        // Capacities are set up front from the counts of the source mesh, so the lists do not grow
        // again while the faces are copied.
        roller.dtbo.Capacity = mesh.Positions.Count;
        roller.dtbq.Capacity = mesh.Normals.Count;
        // Normals and colors are stored one per face corner, so a mesh of 10 faces takes 30
        // entries of each; positions stay shared and are indexed by the facets.
        roller.dtbr.Capacity = mesh.Faces.Count * 3; // colors are attached to vertices, so we need to multiply by three
        roller.dtbp.bytr(mesh.Faces.Count);

        foreach (var x in mesh.Positions)
        {
            roller.dtbo.Add(ToVector3(x));
        }

        // Filling up Mesh Entity
        foreach (var face in mesh.Faces)
        {
            var cur = face;
            int positionCount = mesh.Positions.Count;
            if ((int)cur.Positions.A < 0 || (int)cur.Positions.A >= positionCount || (int)cur.Positions.B < 0 || (int)cur.Positions.B >= positionCount || (int)cur.Positions.C < 0 || (int)cur.Positions.C >= positionCount)
            {
                continue;
            }

            // Normals
            if (mesh.HasNormals)
            {
                // Stored normals are looked up through the face's own normal indices, which can
                // differ from its position indices.
                roller.dtbq.Add(ToVector3(mesh.Normals[(int)cur.Normals.A]));
                roller.dtbq.Add(ToVector3(mesh.Normals[(int)cur.Normals.B]));
                roller.dtbq.Add(ToVector3(mesh.Normals[(int)cur.Normals.C]));
            }
            else
            {
                // Without stored normals, one flat normal is taken from the cross-style product of
                // the edges B−A and C−A and repeated for all three corners; it is added without
                // normalising, so its length follows the triangle's size.
                var x = Vector3.egsv(
                        ToVector3(mesh.Positions[(int)cur.Positions.B] - mesh.Positions[(int)cur.Positions.A]),
                        ToVector3(mesh.Positions[(int)cur.Positions.C] - mesh.Positions[(int)cur.Positions.A]));
                roller.dtbq.Add(x);
                roller.dtbq.Add(x);
                roller.dtbq.Add(x);
            }

            // Colors
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));

            // Facets
            var n = new FaceIndices(3);
            // Facet indices point into the position list filled above, so positions must be added
            // before any face.
            n.bmwh.Add((int)cur.Positions.A);
            n.bmwh.Add((int)cur.Positions.B);
            n.bmwh.Add((int)cur.Positions.C);

            roller.dtbp.byts(n);
        }
    }

    /// <summary>
    /// Builds entities from the author mesh.
    /// </summary>
    /// <param name="mesh">The mesh.</param>
    /// <param name="model">The model.</param>
    /// <param name="node">The node.</param>
    private void BuildAuthorMesh(U3dAuthorMesh mesh, MeshData model, MeshGroup node)
    {
        if (mesh == null)
        {
            return;
        }

        // Creating Mesh Entity
        MeshPart roller = new MeshPart(mesh.Name, -1);

        var meshId = model.cibm(roller);

        node.ecyy.Add(meshId);

        // The author mesh collections are only enumerated here, so each is walked once to count
        // its items before the capacities are set.
        int positionCount = 0;
        foreach (var x in mesh.Positions)
        {
            positionCount++;
        }

        int faceCount = 0;
        foreach (var face in mesh.PositionFaces)
        {
            faceCount++;
        }

        roller.dtbo.Capacity = positionCount;
        // Author faces carry no normals of their own, so a flat normal is always computed for each
        // face.
        roller.dtbq.Capacity = faceCount * 3;
        roller.dtbr.Capacity = faceCount * 3; // colors are attached to vertices, so we need to multiply by three
        roller.dtbp.bytr(faceCount);

        foreach (var x in mesh.Positions)
        {
            roller.dtbo.Add(ToVector3(x));
        }

        // Filling up Mesh Entity
        foreach (var face in mesh.PositionFaces)
        {
            if ((int)face.A < 0 || (int)face.A >= positionCount || (int)face.B < 0 || (int)face.B >= positionCount || (int)face.C < 0 || (int)face.C >= positionCount)
            {
                continue;
            }
            var x = Vector3.egsv(
                        ToVector3(mesh.Positions[(int)face.B] - mesh.Positions[(int)face.A]),
                        ToVector3(mesh.Positions[(int)face.C] - mesh.Positions[(int)face.A]));

            // Normals
            roller.dtbq.Add(x);
            roller.dtbq.Add(x);
            roller.dtbq.Add(x);

            // Colors
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
            roller.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));

            // Facets
            var n = new FaceIndices(3);
            n.bmwh.Add((int)face.A);
            n.bmwh.Add((int)face.B);
            n.bmwh.Add((int)face.C);

            roller.dtbp.byts(n);
        }
    }

    /// <summary>
    /// Gets the 3d mesh entities.
    /// </summary>
    /// <param name="withEdges">If set to <c>true</c> the edges are requested.</param>
    /// <returns>Return a model containing the image 3d data.</returns>
    internal MeshData BuildScene(bool withEdges)
    {
        MeshData model = new MeshData();
        var root = new MeshGroup("Root", null);
        model.ciau().Add(root);

        // Only one mesh is converted: the base mesh wins, and the author mesh is used only when no
        // base mesh exists.
        if (this.GetImage().BaseMesh != null)
        {
            this.BuildBaseMesh(
                this.GetImage().BaseMesh,
                model,
                root);
        }
        else if (this.GetImage().AuthorMesh != null)
        {
            this.BuildAuthorMesh(
                this.GetImage().AuthorMesh,
                model,
                root);
        }

        return model;
    }

    /// <summary>
    /// Returns data boundary rectangle
    /// </summary>
    /// <param name="boundsType">Boundaries type</param>
    /// <param name="topLeft">Returns data rectangle top-left corner</param>
    /// <param name="bottomRight">Returns data rectangle bottom-right corner</param>
    /// <returns>True if rectangle successfully calculated, otherwise false</returns>
    protected override bool TryGetBounds(int boundsType, out PointD topLeft, out PointD bottomRight)
    {
        // The entities must be rebuilt first, because the render mode checked below is set by
        // UpdateEntities.
        this.UpdateEntities();

        // this workaround is for proper rendering of mesh axis (if user wants to show it)
        if (this.GetImage().AuthorLineSet != null
            || (this.renderMode == RenderMode3D.Wireframe
                && ((this.GetImage().BaseMesh != null) || (this.GetImage().AuthorMesh != null))))
        {
            var bounds = new kwm(this.GetImage(), this.bcdj().ObserverPoint);
            // The extent must be computed before any of the min and max values are read.
            bounds.__n70bdb962e6f595f0008f9dd0();

            topLeft = new PointD(bounds.aeqc(), bounds.aeqe());
            bottomRight = new PointD(bounds.aeqd(), bounds.aeqf());

            return true;
        }

        return base.TryGetBounds(boundsType, out topLeft, out bottomRight);
    }

    /// <summary>
    /// Adds the passed vertices, transformed, as a polyline
    /// </summary>
    /// <param name="vertices">Vertex positions</param>
    /// <param name="matrix">Transformation Matrix</param>
    /// <param name="entity">The entity</param>
    private void AddTransformedPolyline(Vector3F[] vertices, TransformationMatrix matrix, HatchFill entity)
    {
        Point3D p;
        var polyline = new List<PointD>();

        foreach (var point in vertices)
        {
            // W is set to 1 so the point is treated as a position and the translation part of the
            // matrix applies to it.
            p = new Point3D(point.X, point.Y, point.Z, 1); // 1 form W-maxtix - homogeneous/normalized
            p.Transform(matrix);
            PointD p3 = new PointD(p.X, p.Y, p.Z);

            polyline.Add(p3);
        }

        // The points are joined into a closed outline before being added to the fill entity.
        entity.__nec252819bd07980090cbd87f(GeometryHelper.csik(polyline.ToArray(), true));
    }

    /// <summary>
    /// Enumerates the line entities of the layout.
    /// </summary>
    /// <param name="layoutIndex">The layout index.</param>
    /// <returns>
    /// Return a sequence containing the image entities.
    /// </returns>
    public override IEnumerable<GeometryResult> EnumerateLines(int layoutIndex)
    {
        // State -2 marks a fresh enumerable that has not handed out an enumerator yet; the layout
        // index is copied into the enumerator when enumeration starts.
        return new LineEnumerator(-2) { owner = this, lineIndex = layoutIndex };
    }

    /// <inheritdoc />
    protected override EntityGroup GetPrimitives(int layoutIndex)
    {
        // This must match the condition in TryGetBounds, so that line views draw the same entities
        // they were measured with.
        if (this.GetImage().AuthorLineSet != null
            || (this.renderMode == RenderMode3D.Wireframe
                && ((this.GetImage().BaseMesh != null) || (this.GetImage().AuthorMesh != null))))
        {
            var t = new EntityGroup();
            foreach (var dataItem in this.EnumerateLines(layoutIndex))
                t.__nec252819bd07980090cbd87f(dataItem);
            return t;
        }

        return base.GetPrimitives(layoutIndex);
    }

    /// <summary>
    /// Transform coordinates to the vector
    /// </summary>
    /// <param name="value">Vector3F value</param>
    /// <returns>Returns the vector value</returns>
    private Vector3 ToVector3(Vector3F value)
    {
        return new Vector3(value.X, value.Y, value.Z);
    }

    /// <summary>
    /// Gets the primitives of the base renderer.
    /// </summary>
    /// <param name="layoutIndex">The layout index.</param>
    /// <returns>The base primitives.</returns>
    private EntityGroup GetBasePrimitives(int layoutIndex)
    {
        return base.GetPrimitives(layoutIndex);
    }

    /// <summary>
    /// Enumerates the line entities of the image.
    /// </summary>
    private sealed partial class LineEnumerator : IEnumerable<GeometryResult>, IEnumerable, IEnumerator<GeometryResult>, IEnumerator, IDisposable
    {
        private int state;
        private GeometryResult current;
        private int initialThreadId;
        public U3dImageRenderer owner;
        private int index;
        public int lineIndex;
        private TransformationMatrix transform;
        private ColorValue color;
        private List<U3dFace>.Enumerator faceEnumerator;
        private U3dAuthorFace[] authorFaces;
        private int arrayIndex;
        private U3dLine[] lines;

        public LineEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            int currentState = this.state;
            // The face enumerator is open only in states -3 and 2, so only those states release
            // it.
            if (currentState == -3 || currentState == 2)
            {
                this.ReleaseFaceEnumerator();
            }
        }

        private void ReleaseFaceEnumerator()
        {
            // The state is set to -1 before disposing, which marks the enumerator as finished.
            this.state = -1;
            this.faceEnumerator.Dispose();
        }

        GeometryResult IEnumerator<GeometryResult>.Current
        {
            get
            {
                return this.current;
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get
            {
                return this.current;
            }
        }

        IEnumerator<GeometryResult> IEnumerable<GeometryResult>.GetEnumerator()
        {
            LineEnumerator enumerator;
            // The first GetEnumerator call on the creating thread reuses this object; any later or
            // cross-thread call gets a fresh copy, so separate iterations do not share position.
            if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new LineEnumerator(0);
                enumerator.owner = this.owner;
            }

            enumerator.index = this.lineIndex;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<GeometryResult>)this).GetEnumerator();
        }
    }
}
