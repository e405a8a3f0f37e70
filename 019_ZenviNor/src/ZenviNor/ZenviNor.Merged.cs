// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable EmptyNamespace
#pragma warning disable CS1720

#pragma warning disable CS1591

#pragma warning disable CS1734

namespace ZenviNor;

using System.Collections.Generic;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;



/// <summary>
/// Builds meshes for a STEP image.
/// </summary>
internal sealed class StpImageMeshBuilder : iub
{
    /// <summary>
    /// Chosen by InitRenderMode and read by BuildMesh through GetRenderMode. Until the bounds
    /// method has run InitRenderMode, it keeps the field's default value.
    /// </summary>
    private RenderMode3D renderMode;
    /// <summary>
    /// Running lower corner of the bounds. It is reset to double.MaxValue in every component so
    /// that the first vertex accepted by UpdateBounds replaces it.
    /// </summary>
    private owa minPoint;
    private owa maxPoint;
    /// <summary>
    /// Searched in order with Find, so the first builder whose type list contains an item's
    /// ItemType handles it. If two builders list the same type, the later one is never used for it.
    /// </summary>
    private readonly List<xjh> meshBuilders = new List<xjh>
    {
        new vso(), 
        new dpz(), 
        new njy()
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="StpImageMeshBuilder"/> class.
    /// </summary>
    /// <param name="img">The image.</param>
    /// <param name="pl">Image container loader.</param>
    public StpImageMeshBuilder(StpImage img, kks pl) : base(null, img, pl)
    {
    }

    internal RenderMode3D GetRenderMode()
    {
        return this.renderMode;
    }

    public override bool __ne92f0b2ba6ffded3bc9a4016()
    {
        return true;
    }

    internal override void __nd301bdd68758af388326a7e9(PenOptions options)
    {
        itz.bufl(options);
    }

    private StpImage GetStpImage()
    {
        return (StpImage) bduv();
    }

    private void InitRenderMode()
    {
        // The mode comes from bdvf() only when the rasterization options are
        // CadRasterizationOptions. Missing options, or any other options type, fall back to Solid.
        if (bdvd() != null && bdvd().VectorRasterizationOptions != null && bdvd().VectorRasterizationOptions is CadRasterizationOptions)
        {
            this.renderMode = bdvf().RenderMode3D;
        }
        else
        {
            this.renderMode = RenderMode3D.Solid;
        }

        // Solid and SolidWithEdges build the filled mesh up front, passing whether edges are
        // wanted. Every other mode, Wireframe for example, gets an empty aqn with no faces built.
        switch (this.renderMode)
        {
            case RenderMode3D.Solid:
                bugo = this.CreateSolidMesh(false);
                break;
            case RenderMode3D.SolidWithEdges:
                bugo = this.CreateSolidMesh(true);
                break;
            default:
                bugo = new aqn();
                break;
        }
    }

    /// <summary>
    /// A vertex is skipped as a whole when any of its three read components is NaN, so a partly
    /// defined point cannot widen only some axes. For example, (NaN, 1, 2) changes nothing.
    /// </summary>
    public void UpdateBounds(List<owa> verticesC)
    {
        owa vertexProcessing = default;
        foreach (owa vertex in verticesC)
        {
            vertexProcessing = vertex;
            if (double.IsNaN(vertexProcessing.csyq()))
            {
                continue;
            }

            if (double.IsNaN(vertexProcessing.csys()) || double.IsNaN(vertexProcessing.csyu()))
            {
                continue;
            }

            // Each component is compared on its own, so a corner may mix values from different
            // vertices. For example, (0,5,1) and (3,2,4) give min (0,2,1) and max (3,5,4).
            this.minPoint.csyr(System.Math.Min(this.minPoint.csyq(), vertexProcessing.csyq()));
            this.minPoint.csyt(System.Math.Min(this.minPoint.csys(), vertexProcessing.csys()));
            this.minPoint.csyv(System.Math.Min(this.minPoint.csyu(), vertexProcessing.csyu()));
            this.maxPoint.csyr(System.Math.Max(this.maxPoint.csyq(), vertexProcessing.csyq()));
            this.maxPoint.csyt(System.Math.Max(this.maxPoint.csys(), vertexProcessing.csys()));
            this.maxPoint.csyv(System.Math.Max(this.maxPoint.csyu(), vertexProcessing.csyu()));
        }
    }

    /// <summary>Gets the boundaries.</summary>
    /// <param name="layoutId">Identifier of the layout.</param>
    /// <param name="vert1">First point.</param>
    /// <param name="vert2">Second point.</param>
    /// <returns>Returns flag.</returns>
    protected override bool __n974f8e5181f74e70f11cf2f5(int layoutId, out owa vert1, out owa vert2)
    {
        // This must run first. It fixes the render mode that BuildMesh consults during the
        // BuildMeshes call below, and it builds the solid mesh.
        this.InitRenderMode();
        // Sentinels make the first accepted vertex become both corners. If meshes are built but
        // nothing widens the bounds, these values are returned unchanged.
        this.minPoint = new owa(double.MaxValue, double.MaxValue, double.MaxValue);
        this.maxPoint = new owa(double.MinValue, double.MinValue, double.MinValue);
        var items = this.GetStpImage().GetTopLevelItems();
        // The BuildMeshes result is used only as a flag; the bounds are whatever minPoint and
        // maxPoint hold afterwards. With no top-level items, or no item producing a mesh, the base
        // bounds are returned instead and overwrite both out values.
        var parsed = items.Count > 0 && this.BuildMeshes(items, true) != null;
        vert1 = this.minPoint;
        vert2 = this.maxPoint;
        if (parsed)
        {
            return true;
        }

        return base.__n974f8e5181f74e70f11cf2f5(layoutId, out vert1, out vert2);
    }

    /// <summary>
    /// Gets the boundaries.
    /// </summary>
    /// <param name="layoutId">Identifier of the layout.</param>
    /// <param name="vert1">First point.</param>
    /// <param name="vert2">Second point.</param>
    /// <returns>Returns flag.</returns>
    public bool GetBaseBounds(int layoutId, out owa vert1, out owa vert2)
    {
        // Goes straight to the base bounds, skipping InitRenderMode, the bound reset and all STEP
        // item parsing.
        return base.__n974f8e5181f74e70f11cf2f5(layoutId, out vert1, out vert2);
    }

    /// <summary>
    /// Parses STEP representation items.
    /// </summary>
    /// <param name="representationItems">The representation items.</param>
    /// <param name="greyStroke">Flag passed on to the mesh builders.</param>
    /// <returns>Returns container of mesh.</returns>
    public kvy BuildMeshes(IEnumerable<StepRepresentationItem> representationItems, bool greyStroke)
    {
        // Created lazily, so a null result means no item produced a mesh. The bounds method relies
        // on that null to choose its fallback.
        kvy m2 = null;
        foreach (StepRepresentationItem current in representationItems)
        {
            // Checked before each item, so cancellation stops the work between top-level items.
            bdvh().ThrowIfCancellationRequested();
            var eMesh = this.BuildMesh(current, greyStroke);
            if (eMesh == null)
            {
                continue;
            }

            if (m2 == null)
            {
                m2 = new kvy();
            }

            m2.__nb9dd43ef13550e2282bb3c8a(eMesh);
        }

        return m2;
    }

    /// <summary>
    /// Only items whose builder reports 3 or more and that yield at least 3 vertices become faces.
    /// All faces share one vertex table, and every vertex gets the same grey, opaque oaq value.
    /// </summary>
    internal aqn CreateSolidMesh(bool withEdges)
    {
        aqn m = new aqn();
        vir vertexTable = null;
        // A running index across all faces, so each face's index list points into the shared
        // table. For example, a first face of 4 vertices gets 0 to 3 and a following triangle gets
        // 4 to 6.
        var counter = 0;
        var visualMaterial = new oaq(0.5f, 0.5f, 0.5f, 1);
        foreach (var item in this.GetStpImage().GetTopLevelItems())
        {
            var eSolid = this.meshBuilders.Find(builder => builder.__n0000039d366152bdb16a6775().Contains(item.ItemType));
            if (eSolid == null)
            {
                continue;
            }

            if (eSolid.__n4faf5c5bc9255c8d01645c2f() >= 3)
            {
                var observerPointParser = this.GetObserverPoint();
                var vertices = eSolid.__n450c466c4ed5ae40daae7435(item, observerPointParser);
                if (vertices != null && vertices.Count >= 3)
                {
                    // The table and its single material, which refers to the table's index in m,
                    // are created once, on the first qualifying face, and reused for later faces.
                    if (vertexTable == null)
                    {
                        vertexTable = new vir(cdk.arxp(-1373125397), -1);
                        var materialIndexProxied = m.akvw(vertexTable);
                        var materialProxied = new toh(cdk.arxp(-1373125360), null);
                        materialProxied.dprg.Add(materialIndexProxied);
                        m.akve().Add(materialProxied);
                    }
                    var third = new kqp((float) vertices[0].csyq(), (float) vertices[0].csys(), (float) vertices[0].csyu());
                    var last = new kqp((float) vertices[1].csyq(), (float) vertices[1].csys(), (float) vertices[1].csyu());
                    var other = new kqp((float) vertices[2].csyq(), (float) vertices[2].csys(), (float) vertices[2].csyu());
                    // Derived by kqp.cbzy from the vectors running from vertex 0 to vertices 1 and
                    // 2. It is then stored unchanged for every vertex of this face.
                    var normal = kqp.cbzy(last - third, other - third);
                    rod vertexCounts = new rod(vertices.Count);
                    foreach (owa vertex in vertices)
                    {
                        bdvh().ThrowIfCancellationRequested();
                        vertexTable.dwxg.Add(new kqp((float) vertex.csyq(), (float) vertex.csys(), (float) vertex.csyu()));
                        vertexCounts.dfsc.Add(counter);
                        vertexTable.dwxi.Add(normal);
                        vertexTable.dwxj.Add(visualMaterial);
                        counter++;
                    }

                    // The index list is added only after all of the face's vertices are in the
                    // table, so its indices already refer to stored entries.
                    vertexTable.dwxh.dbss(vertexCounts);
                }
            }
        }
        return m;
    }

    /// <summary>
    /// Items matched by a builder are built directly. Unmatched items are treated as containers:
    /// their children are built recursively, and the non-null results are gathered in a lazily
    /// created pby. The result is null when nothing is built.
    /// </summary>
    internal tyv BuildMesh(StepRepresentationItem parent, bool greyStroke)
    {
        if (parent == null)
        {
            return null;
        }
        pby cMesh = null;
        var eSolid = this.meshBuilders.Find(builder => builder.__n0000039d366152bdb16a6775().Contains(parent.ItemType));
        if (eSolid != null)
        {
            var observerPointParser = this.GetObserverPoint();
            // Builders reporting 3 or more give solid geometry that CreateSolidMesh already
            // handles, so here they are built only in Wireframe and SolidWithEdges modes, where
            // this geometry supplies the edges. Otherwise null is returned to avoid drawing the
            // same item twice.
            if (eSolid.__n4faf5c5bc9255c8d01645c2f() < 3 || (eSolid.__n4faf5c5bc9255c8d01645c2f() >= 3 && (this.GetRenderMode() == RenderMode3D.Wireframe || this.GetRenderMode() == RenderMode3D.SolidWithEdges)))
            {
                return eSolid.__n5898f6469cfdc5a6b65bff56(parent, this, greyStroke, observerPointParser);
            }
        }
        else
        {
            // The recursion depth follows the nesting of the items. A child that yields null is
            // skipped without affecting its siblings.
            foreach (var item in parent.__n1bc9cfd11ecdce1b2777c470())
            {
                var childMesh = this.BuildMesh(item, greyStroke);
                if (childMesh == null)
                {
                    continue;
                }

                if (cMesh == null)
                {
                    cMesh = new pby();
                }
                cMesh.__nb9dd43ef13550e2282bb3c8a(childMesh);
            }
        }
        return cMesh;
    }

    private ObserverPoint GetObserverPoint()
    {
        // Without the options from bdvf(), a newly constructed ObserverPoint is passed to the
        // builders.
        if (bdvf() != null)
        {
            return bdvf().ObserverPoint;
        }
        return new ObserverPoint();
    }

    /// <summary>
    /// Constructs and returns list of meshes for given layout.
    /// </summary>
    /// <param name="layoutId">index 0-based of layout</param>
    /// <returns>returns three dimensional mesh</returns>
    public override IEnumerable<tyv> __na130165d71636afa008e5d41(int layoutId)
    {
        // This runs lazily as an iterator, so no item is built until enumeration starts. It does
        // not call InitRenderMode, so BuildMesh sees whichever mode the last bounds call left.
        bool success = false;
        foreach (var current in this.GetStpImage().GetTopLevelItems())
        {
            bdvh().ThrowIfCancellationRequested();
            var eMesh = this.BuildMesh(current, false);
            if (eMesh == null)
            {
                continue;
            }

            success = true;
            yield return eMesh;
        }

        // The base fallback is used only when no top-level item gave a mesh, so built meshes and
        // the fallback are never mixed.
        if (success)
        {
            yield break;
        }

        // This calls the base implementation directly rather than this class's override, which
        // would rebuild the same STEP items.
        yield return base.__n09ffe396c274dbc168681e56(layoutId)[0];
    }

    /// <summary>
    /// Gets the mesh array.
    /// </summary>
    /// <param name="layoutId">Identifier of the layout.</param>
    /// <returns>Returns mesh array.</returns>
    protected override kvy __n09ffe396c274dbc168681e56(int layoutId)
    {
        // Gathers meshes the same way as BuildMeshes with greyStroke false. The base mesh array is
        // returned when no top-level item yields a mesh.
        kvy solidMesh = null;
        foreach (var current in this.GetStpImage().GetTopLevelItems())
        {
            bdvh().ThrowIfCancellationRequested();
            var eMesh = this.BuildMesh(current, false);
            if (eMesh == null)
            {
                continue;
            }
            if (solidMesh == null)
            {
                solidMesh = new kvy();
            }
            solidMesh.__nb9dd43ef13550e2282bb3c8a(eMesh);
        }

        if (solidMesh != null)
        {
            return solidMesh;
        }
        return base.__n09ffe396c274dbc168681e56(layoutId);
    }
}

#pragma warning restore 1734
