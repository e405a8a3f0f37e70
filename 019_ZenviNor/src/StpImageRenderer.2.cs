/*
 * Turns a STEP model into render output in two ways: a triangle-mesh Scene3D of its faces, and a
 * stream of entities drawn by per-item-type handlers. GetPlacedItems walks the logical model tree
 * from the root models down. It composes each placement transform with its parent's and yields
 * every leaf item with its accumulated transform; BuildScene and CreateEntity both consume that
 * sequence. TryGetBounds first runs PrepareScene, which fixes the render mode and builds the
 * scene, then resets the shared min/max fields and collects entities with bounds collection on.
 * Style colors come from a map built once on first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Helpers;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;

internal sealed class StpImageRenderer : ImageRenderer
{
  /// <summary>
  /// Assigned in PrepareScene from the CAD rasterization options, or Solid without them;
  /// CreateEntity reads it through GetRenderMode, so entity output follows the mode set by the last
  /// PrepareScene call.
  /// </summary>
  private RenderMode3D renderMode;
  /// <summary>
  /// Running bounding box: TryGetBounds resets it to inverted extremes and ExpandBounds widens it.
  /// </summary>
  private Point3D minPoint;
  private Point3D maxPoint;
  private Dictionary<StepRepresentationItem, StepStyle> styles;
  /// <summary>
  /// Find returns the first handler whose supported types contain an item's type, so if two
  /// handlers claim the same type, the earlier one in this list wins.
  /// </summary>
  private readonly List<StepItemHandler> handlers = new List<StepItemHandler>()
  {
    (StepItemHandler) new ShellItemHandler(),
    (StepItemHandler) new SolidItemHandler(),
    (StepItemHandler) new FaceItemHandler()
  };

  public StpImageRenderer(
    StpImage image,
    RenderOptions options)
    : base(null, image, options)
  {
  }

  internal RenderMode3D GetRenderMode()
  {
    RenderMode3D renderMode = this.renderMode;
    return renderMode;
  }

  [SpecialName]
  public override bool IsRenderable() => true;

  internal override void ApplyPenOptions(PenOptions options) => PenOptionsHelper.Prepare(options);

  private StpImage GetImage() => (StpImage) this.GetSource();

  /// <summary>
  /// Built on the first call and then reused, so later changes to the image's style collection are
  /// not picked up.
  /// </summary>
  private Dictionary<StepRepresentationItem, StepStyle> GetStyles()
  {
    if (this.styles == null)
      this.styles = this.BuildStyleMap();
    return this.styles;
  }

  /// <summary>
  /// Depth-first, pre-order collection of non-null descendants. Items a handler supports are added
  /// but not descended into, since the handler renders them whole. Unsupported items are added and
  /// their children are explored too; an unsupported group holding a shell adds the group and the
  /// shell, but none of the shell's faces.
  /// </summary>
  private void CollectChildItems(StepRepresentationItem parent, List<StepRepresentationItem> items)
  {
    foreach (StepRepresentationItem representationItem in parent.GetChildItems())
    {
      if (representationItem != null)
      {
        items.Add(representationItem);
        if (this.handlers.Find(handler => handler.GetSupportedItemTypes().Contains(representationItem.ItemType)) == null)
          this.CollectChildItems(representationItem, items);
      }
    }
  }

  private IEnumerable<StpImageRenderer.PlacedItem> GetPlacedItems(
    StepRepresentationItem parent,
    Transform3D parentTransform)
  {
    StepCollections collections = this.GetImage().Collections;
    foreach (KeyValuePair<StepRepresentationItem, StepLogicalModel> model in collections.LogicalModels)
    {
      // Only direct children of the given parent are handled at this level; deeper models come
      // through the recursion below.
      if (model.Value.ParentModel != parent)
        continue;
      // A model is an assembly if any other model names it as parent; the inner loop stops at the
      // first match, so hasChildren ends true exactly when one exists.
      bool hasChildren = false;
      foreach (KeyValuePair<StepRepresentationItem, StepLogicalModel> other in collections.LogicalModels)
      {
        hasChildren = other.Value.ParentModel == model.Key;
        if (hasChildren)
          break;
      }
      List<StepRepresentationItem> items = (List<StepRepresentationItem>) null;
      if (!hasChildren)
      {
        // For a leaf, the item list is gathered once and reused for every transformation of the
        // model; an indirect-model entry redirects collection to the item it maps to.
        StepRepresentationItem root = model.Key;
        if (collections.IndirectModels.ContainsKey(root))
          root = collections.IndirectModels[root];
        items = new List<StepRepresentationItem>();
        this.CollectChildItems(root, items);
      }
      // Each transformation is one placed instance, so a model with no transformations yields
      // nothing; a transformation that is not an axis placement leaves the identity.
      foreach (StepRepresentationItem transformation in model.Value.Transformations)
      {
        Transform3D transform = new Transform3D();
        if (transformation is StepItemDefinedTransformation itemDefinedTransformation && itemDefinedTransformation.TransformItem2 is StepAxis2Placement3D stepAxis2Placement3D)
          transform = stepAxis2Placement3D.ToTransform();
        // The parent is on the left, so the child's placement applies to local coordinates first
        // and the ancestors' after; a part translated by x=10 inside an assembly translated by x=5
        // ends at x=15.
        transform = parentTransform * transform;
        if (hasChildren)
        {
          // An assembly recurses with its own key as the new parent and the composed transform as
          // the new base.
          foreach (StpImageRenderer.PlacedItem placed in this.GetPlacedItems(model.Key, transform))
          {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            yield return placed;
          }
        }
        else
        {
          foreach (StepRepresentationItem item in items)
          {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            yield return new StpImageRenderer.PlacedItem()
            {
              item = item,
              transform = transform
            };
          }
        }
      }
    }
  }

  /// <summary>
  /// With logical models, the walk starts at every root (ParentModel null) with the identity.
  /// Without any, it falls back to top-level items and passes only handled ones. In the model
  /// branch every collected item is yielded, handled or not; BuildScene and CreateEntity drop those
  /// without a handler.
  /// </summary>
  private IEnumerable<StpImageRenderer.PlacedItem> GetPlacedItems()
  {
    StepCollections collections = this.GetImage().Collections;
    if (collections.LogicalModels.Count > 0)
    {
      foreach (KeyValuePair<StepRepresentationItem, StepLogicalModel> model in collections.LogicalModels)
      {
        if (model.Value.ParentModel == null)
        {
          foreach (StpImageRenderer.PlacedItem placed in this.GetPlacedItems(model.Key, new Transform3D()))
          {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            yield return placed;
          }
        }
      }
    }
    else
    {
      Transform3D identity = new Transform3D();
      foreach (StepRepresentationItem item in this.GetImage().GetTopLevelItems())
      {
        this.GetCancellationToken().ThrowIfCancellationRequested();
        if (this.handlers.Find(handler => handler.GetSupportedItemTypes().Contains(item.ItemType)) != null)
        {
          yield return new StpImageRenderer.PlacedItem()
          {
            item = item,
            transform = identity
          };
        }
      }
    }
  }

  /// <summary>
  /// Two passes, so that a directly styled item keeps its own style even when it also lies below
  /// another styled item. Pass one records each style key and collects its descendants. Pass two
  /// gives each unstyled descendant the style of the first styled ancestor in enumeration order. A
  /// solid styled red containing a face styled blue leaves that face blue and makes an unstyled
  /// sibling face red.
  /// </summary>
  private Dictionary<StepRepresentationItem, StepStyle> BuildStyleMap()
  {
    Dictionary<StepRepresentationItem, StepStyle> styleDictionary = new Dictionary<StepRepresentationItem, StepStyle>();
    List<StpImageRenderer.StyledItems> styledItemsList = new List<StpImageRenderer.StyledItems>();
    foreach (KeyValuePair<StepRepresentationItem, StepStyle> style in this.GetImage().Collections.Styles)
    {
      this.GetCancellationToken().ThrowIfCancellationRequested();
      StpImageRenderer.StyledItems styledItems = new StpImageRenderer.StyledItems();
      styledItems.style = style.Value;
      styledItems.items = new List<StepRepresentationItem>();
      this.CollectChildItems(style.Key, styledItems.items);
      styledItemsList.Add(styledItems);
      // Keys come from a dictionary, so this Add never meets a duplicate.
      styleDictionary.Add(style.Key, style.Value);
    }
    foreach (StpImageRenderer.StyledItems styledItems1 in styledItemsList)
    {
      foreach (StepRepresentationItem key in styledItems1.items)
      {
        this.GetCancellationToken().ThrowIfCancellationRequested();
        if (!styleDictionary.ContainsKey(key))
          styleDictionary.Add(key, styledItems1.style);
      }
    }
    return styleDictionary;
  }

  /// <summary>
  /// Sets the Scene as a side effect. Wireframe and any other mode get an empty scene, which leaves
  /// all geometry to the entities.
  /// </summary>
  private void PrepareScene()
  {
    // The mode is read from the CAD options only when the vector rasterization options are of that
    // type.
    if (this.GetImageOptions() != null && this.GetImageOptions().VectorRasterizationOptions != null && this.GetImageOptions().VectorRasterizationOptions is CadRasterizationOptions)
      this.renderMode = this.GetCadRasterizationOptions().RenderMode3D;
    else
      this.renderMode = RenderMode3D.Solid;
    switch (this.renderMode)
    {
      case RenderMode3D.Solid:
        this.Scene = this.BuildScene(false);
        break;
      case RenderMode3D.SolidWithEdges:
        this.Scene = this.BuildScene(true);
        break;
      default:
        this.Scene = new Scene3D();
        break;
    }
  }

  /// <summary>
  /// Only points with all three coordinates defined widen the box; a NaN in any coordinate skips
  /// the point. The box must be reset first, as TryGetBounds does, or earlier bounds carry over.
  /// </summary>
  public void ExpandBounds(List<Point3D> points)
  {
    foreach (Point3D point in points)
    {
      if (double.IsNaN(point.GetX()))
        continue;
      if (!double.IsNaN(point.GetY()) && !double.IsNaN(point.GetZ()))
      {
        this.minPoint.SetX(Math.Min(this.minPoint.GetX(), point.GetX()));
        this.minPoint.SetY(Math.Min(this.minPoint.GetY(), point.GetY()));
        this.minPoint.SetZ(Math.Min(this.minPoint.GetZ(), point.GetZ()));
        this.maxPoint.SetX(Math.Max(this.maxPoint.GetX(), point.GetX()));
        this.maxPoint.SetY(Math.Max(this.maxPoint.GetY(), point.GetY()));
        this.maxPoint.SetZ(Math.Max(this.maxPoint.GetZ(), point.GetZ()));
      }
    }
  }

  /// <summary>
  /// PrepareScene runs first so that CreateEntity sees the current render mode. The box starts at
  /// MaxValue/MinValue so that the first point sets both corners. If any entity is produced, the
  /// box is returned for any index; otherwise the default bounds overwrite both outputs.
  /// </summary>
  protected override bool TryGetBounds(int index, out Point3D min, out Point3D max)
  {
    this.PrepareScene();
    this.minPoint = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
    this.maxPoint = new Point3D(double.MinValue, double.MinValue, double.MinValue);
    if (this.CollectFaces(this.GetPlacedItems(), true) != null)
    {
      min = this.minPoint;
      max = this.maxPoint;
      return true;
    }
    min = this.minPoint;
    max = this.maxPoint;
    return base.TryGetDefaultBounds(index, out min, out max);
  }

  /// <summary>
  /// Gives the default bounds directly, without preparing a scene or walking items.
  /// </summary>
  public bool TryGetBoundsInternal(int index, out Point3D min, out Point3D max) => this.TryGetDefaultBounds(index, out min, out max);

  /// <summary>
  /// Renders each placed item through CreateEntity and gathers the non-null results. It returns
  /// null rather than an empty collection when nothing renders, which TryGetBounds treats as its
  /// signal to fall back.
  /// </summary>
  public EntityCollection CollectFaces(
    IEnumerable<StpImageRenderer.PlacedItem> placedItems,
    bool collectBounds)
  {
    EntityCollection entities = (EntityCollection) null;
    foreach (StpImageRenderer.PlacedItem placed in placedItems)
    {
      this.GetCancellationToken().ThrowIfCancellationRequested();
      RenderEntity fromItemDefinedTransformation = this.CreateEntity(placed.item, placed.transform, collectBounds);
      if (fromItemDefinedTransformation != null)
      {
        if (entities == null)
          entities = new EntityCollection();
        entities.Add(fromItemDefinedTransformation);
      }
    }
    return entities;
  }

  /// <summary>
  /// All faces from 3D handlers go into one mesh on one node, created at the first face with at
  /// least three points; a model without such faces gives a scene with no nodes. Faces share no
  /// vertices, so vertexIndex simply counts vertices added and each face's IndexBuffer lists
  /// consecutive indices. Every vertex of a face carries the same normal and color.
  /// </summary>
  internal Scene3D BuildScene(bool withEdges)
  {
    Scene3D scene = new Scene3D();
    SceneNode node = (SceneNode) null;
    TriangleMesh mesh = (TriangleMesh) null;
    int vertexIndex = 0;
    List<Point3D> points = (List<Point3D>) null;
    // Opaque black for faces with no style entry.
    Color4 empty = new Color4(0.0f, 0.0f, 0.0f, 1f);
    foreach (StpImageRenderer.PlacedItem placed in this.GetPlacedItems())
    {
      this.GetCancellationToken().ThrowIfCancellationRequested();
      StepItemHandler handler = this.handlers.Find(candidate => candidate.GetSupportedItemTypes().Contains(placed.item.ItemType));
      if (handler != null)
      {
        if (handler.GetDimension() >= 3)
        {
          points = handler.GetPoints(placed.item);
          // Fewer than three points enclose no face, so such items are skipped.
          if (points != null && points.Count >= 3)
          {
            if (mesh == null)
            {
              mesh = new TriangleMesh("", -1);
              node = new SceneNode("", (SceneNode) null);
              scene.GetNodes().Add(node);
              int meshIndex = scene.AddMesh(mesh);
              node.MeshIndices.Add(meshIndex);
            }
            for (int index1 = 0; index1 < points.Count; ++index1)
            {
              // The point is treated as homogeneous with w=1; only the first three components of
              // the result are kept, with no division by the fourth.
              double[] numArray = placed.transform.Apply(new double[4]
              {
                points[index1].GetX(),
                points[index1].GetY(),
                points[index1].GetZ(),
                1.0
              });
              // Points are overwritten in place in the list GetPoints returned.
              points[index1] = new Point3D(numArray[0], numArray[1], numArray[2]);
            }
            // Lookup is by item; inherited styles are already in the map from BuildStyleMap.
            Color4 color = this.GetStyles().ContainsKey(placed.item) ? this.GetStyles()[placed.item].FillColor : empty;
            Vector3F p0 = new Vector3F((float) points[0].GetX(), (float) points[0].GetY(), (float) points[0].GetZ());
            Vector3F p1 = new Vector3F((float) points[1].GetX(), (float) points[1].GetY(), (float) points[1].GetZ());
            Vector3F p2 = new Vector3F((float) points[2].GetX(), (float) points[2].GetY(), (float) points[2].GetZ());
            // One flat normal per face comes from all of its points, so collinear first points
            // still give a usable direction; the first three points are used only as a fallback.
            Vector3F cross = Vector3F.Cross(p1 - p0, p2 - p0);
            // Newell's method sums over the edges. For the square (0,0,0),(1,0,0),(1,1,0),(0,1,0),
            // nx and ny stay 0 and nz=0+0+2+0=2, so the length is 2 and the normal is (0,0,1).
            // Reversing the winding flips the sign.
            double nx = 0.0, ny = 0.0, nz = 0.0;
            for (int i = 0; i < points.Count; ++i)
            {
              Point3D a = points[i];
              Point3D b = points[(i + 1) % points.Count];
              nx += (a.GetY() - b.GetY()) * (a.GetZ() + b.GetZ());
              ny += (a.GetZ() - b.GetZ()) * (a.GetX() + b.GetX());
              nz += (a.GetX() - b.GetX()) * (a.GetY() + b.GetY());
            }
            double length = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            // The length is zero when the points enclose no area; then the normalized cross
            // product of the first three points is used.
            Vector3F normal = length > 0.0 ? new Vector3F((float) (nx / length), (float) (ny / length), (float) (nz / length)) : cross.Normalize();
            IndexBuffer indices = new IndexBuffer(points.Count);
            foreach (Point3D point in points)
            {
              this.GetCancellationToken().ThrowIfCancellationRequested();
              mesh.Vertices.Add(new Vector3F((float) point.GetX(), (float) point.GetY(), (float) point.GetZ()));
              indices.Indices.Add(vertexIndex);
              mesh.Normals.Add(normal);
              mesh.Colors.Add(color);
              ++vertexIndex;
            }
            mesh.Faces.Add(indices);
          }
        }
      }
    }
    return scene;
  }

  /// <summary>
  /// Returns null for a null item, an item without a handler, or a 3D item outside the conditions
  /// below. Handlers with dimension below 3 always render.
  /// </summary>
  internal RenderEntity CreateEntity(StepRepresentationItem item, Transform3D transform, bool collectBounds)
  {
    if (item == null)
      return null;
    PdfOptions pdfOptions = this.GetImageOptions() as PdfOptions;
    // 3D items go through handlers only in wireframe and solid-with-edges modes, where they supply
    // the edges, or while bounds are collected for 3D PDF content or with no image options;
    // otherwise solid geometry is left to the scene.
    bool use3DContent = (pdfOptions != null && pdfOptions.Is3DContent || this.GetImageOptions() == null) & collectBounds;
    StepItemHandler handler = this.handlers.Find(candidate => candidate.GetSupportedItemTypes().Contains(item.ItemType));
    if (handler != null)
    {
      ObserverPoint observerPoint = this.GetObserverPoint();
      if (handler.GetDimension() < 3 || handler.GetDimension() >= 3 && (this.GetRenderMode() == RenderMode3D.Wireframe || this.GetRenderMode() == RenderMode3D.SolidWithEdges || use3DContent))
        return handler.Render(item, this, collectBounds, transform, observerPoint);
    }
    return null;
  }

  /// <summary>
  /// A default-constructed observer point is used when there are no CAD rasterization options.
  /// </summary>
  private ObserverPoint GetObserverPoint()
  {
    if (this.GetCadRasterizationOptions() == null)
      return new ObserverPoint();
    return this.GetCadRasterizationOptions().ObserverPoint;
  }

  /// <summary>
  /// Lazy: items are placed and rendered as the caller enumerates. If nothing renders, it yields
  /// the first entity of the base class's face group, not of this class's override, which would
  /// repeat the same empty walk.
  /// </summary>
  public override IEnumerable<RenderEntity> GetEntities(int index)
  {
    bool hasEntities = false;
    foreach (StpImageRenderer.PlacedItem placed in this.GetPlacedItems())
    {
      this.GetCancellationToken().ThrowIfCancellationRequested();
      RenderEntity entity = this.CreateEntity(placed.item, placed.transform, false);
      if (entity != null)
      {
        hasEntities = true;
        yield return entity;
      }
    }
    if (!hasEntities)
      yield return base.BuildFaceGroup(index)[0];
  }

  /// <summary>
  /// Same walk as CollectFaces without bounds collection; falls back to the base group when no item
  /// renders.
  /// </summary>
  protected override EntityCollection BuildFaceGroup(int index)
  {
    EntityCollection entities = (EntityCollection) null;
    foreach (StpImageRenderer.PlacedItem placed in this.GetPlacedItems())
    {
      this.GetCancellationToken().ThrowIfCancellationRequested();
      RenderEntity fromItemDefinedTransformation = this.CreateEntity(placed.item, placed.transform, false);
      if (fromItemDefinedTransformation != null)
      {
        if (entities == null)
          entities = new EntityCollection();
        entities.Add(fromItemDefinedTransformation);
      }
    }
    return entities ?? base.BuildFaceGroup(index);
  }

  /// <summary>
  /// One instance of an item in world space; an item appears in several PlacedItems when its model
  /// is placed more than once.
  /// </summary>
  internal struct PlacedItem
  {
    public StepRepresentationItem item;
    public Transform3D transform;
  }

  /// <summary>
  /// A style paired with the descendants collected in BuildStyleMap's first pass.
  /// </summary>
  internal struct StyledItems
  {
    public StepStyle style;
    public List<StepRepresentationItem> items;
  }
}
