/*
 * Stores a drawing model as a header plus nine read-only lists. The nested builder collects items
 * one at a time, each Add returning the item's index, and Build hands its lists to the private
 * constructor. Elements refer to one another by these indices: loops point into edges, colors into
 * faces, segments into loops, groups into colors and textures into groups. Validate checks each
 * such index against the count of its target list. ComputeBounds uses the header's two corners
 * when both are set and otherwise scans the node points.
 */
using System;
using System.Collections.Generic;

internal sealed class DrawingModel2
{
  private readonly Snapshot3 header;
  private readonly IReadOnlyList<ValueReference> nodes;
  private readonly IReadOnlyList<ShapeFactoryBase> edges;
  private readonly IReadOnlyList<SizedBase> faces;
  private readonly IReadOnlyList<AxisRangeOptions> loops;
  private readonly IReadOnlyList<IndexedPath> segments;
  private readonly IReadOnlyList<RegionSampler> colors;
  private readonly IReadOnlyList<PathSelection> groups;
  private readonly IReadOnlyList<ElementIntegrator> textures;
  private readonly IReadOnlyList<Matrix4> materials;

  /// <summary>
  /// The read-only wrappers are views over the passed lists, not copies, so items added to the
  /// builder after Build also appear here.
  /// </summary>
  private DrawingModel2(Snapshot3 header, List<ValueReference> nodes, List<ShapeFactoryBase> edges, List<SizedBase> faces, List<AxisRangeOptions> loops, List<IndexedPath> segments, List<RegionSampler> colors, List<PathSelection> groups, List<ElementIntegrator> textures, List<Matrix4> materials)
  {
    this.header = header;
    this.nodes = nodes.AsReadOnly();
    this.edges = edges.AsReadOnly();
    this.faces = faces.AsReadOnly();
    this.loops = loops.AsReadOnly();
    this.segments = segments.AsReadOnly();
    this.colors = colors.AsReadOnly();
    this.groups = groups.AsReadOnly();
    this.textures = textures.AsReadOnly();
    this.materials = materials.AsReadOnly();
  }

  internal Snapshot3 GetHeader()
  {
    return this.header;
  }

  internal IReadOnlyList<ValueReference> GetNodes()
  {
    return this.nodes;
  }

  internal IReadOnlyList<ShapeFactoryBase> GetEdges()
  {
    return this.edges;
  }

  internal IReadOnlyList<SizedBase> GetFaces()
  {
    return this.faces;
  }

  internal IReadOnlyList<AxisRangeOptions> GetLoops()
  {
    return this.loops;
  }

  internal IReadOnlyList<IndexedPath> GetSegments()
  {
    return this.segments;
  }

  internal IReadOnlyList<RegionSampler> GetColors()
  {
    return this.colors;
  }

  internal IReadOnlyList<PathSelection> GetGroups()
  {
    return this.groups;
  }

  internal IReadOnlyList<ElementIntegrator> GetTextures()
  {
    return this.textures;
  }

  internal IReadOnlyList<Matrix4> GetMaterials()
  {
    return this.materials;
  }

  /// <summary>
  /// Returns the header's primary and secondary pair when both are non-null. Otherwise it returns
  /// an axis-aligned box over every node that carries a literal point. Example: nodes at (1,5,0)
  /// and (3,2,-1) give min (1,2,-1) and max (3,5,0).
  /// </summary>
  internal Interval ComputeBounds()
  {
    if (this.GetHeader().GetPrimary() != null && this.GetHeader().GetSecondary() != null)
      return new Interval(this.GetHeader().GetPrimary(), this.GetHeader().GetSecondary());
    // Starting the minimums at +infinity and the maximums at -infinity lets the first literal
    // point set all six values.
    double minX = double.PositiveInfinity;
    double minY = double.PositiveInfinity;
    double minZ = double.PositiveInfinity;
    double maxX = double.NegativeInfinity;
    double maxY = double.NegativeInfinity;
    double maxZ = double.NegativeInfinity;
    for (int index = 0; index < this.GetNodes().Count; ++index)
    {
      ValueReference node = this.GetNodes()[index];
      // Nodes without a literal point are skipped and do not affect the box.
      if (node.GetLiteral() != null)
      {
        Vector3D2 point = node.GetLiteral();
        if (point.GetX() < minX)
          minX = point.GetX();
        if (point.GetY() < minY)
          minY = point.GetY();
        if (point.GetZ() < minZ)
          minZ = point.GetZ();
        if (point.GetX() > maxX)
          maxX = point.GetX();
        if (point.GetY() > maxY)
          maxY = point.GetY();
        if (point.GetZ() > maxZ)
          maxZ = point.GetZ();
      }
    }
    // minX is still +infinity only when no node had a literal point, which includes an empty node
    // list; then both corners are Vector3D2.eqis.
    if (double.IsPositiveInfinity(minX))
      return new Interval(Vector3D2.eqis, Vector3D2.eqis);
    return new Interval(new Vector3D2(minX, minY, minZ), new Vector3D2(maxX, maxY, maxZ));
  }

  /// <summary>
  /// Empty nodes, edges, faces or textures only add warnings. Each cross-reference index outside
  /// its target list adds an error. Any error makes the result invalid and carries both lists;
  /// otherwise the result is valid, with no error list and the warnings, or null when there are
  /// none.
  /// </summary>
  internal NameFilter Validate()
  {
    List<string> errors = new List<string>();
    List<string> warnings = new List<string>();
    if (this.GetNodes().Count == 0)
      warnings.Add(ResourceStrings2.GetString(-923332208));
    if (this.GetEdges().Count == 0)
      warnings.Add(ResourceStrings2.GetString(-923332237));
    if (this.GetFaces().Count == 0)
      warnings.Add(ResourceStrings2.GetString(-923332280));
    if (this.GetTextures().Count == 0)
      warnings.Add(ResourceStrings2.GetString(-923332309));
    for (int index = 0; index < this.GetLoops().Count; ++index)
    {
      AxisRangeOptions loop = this.GetLoops()[index];
      // Valid end indices run from 0 to the edge count minus one. With 3 edges, an end index of 3
      // or -1 adds an error formatted with the loop's position and the bad value.
      if (loop.GetEndIndex() < 0 || loop.GetEndIndex() >= this.GetEdges().Count)
        errors.Add(string.Format(ResourceStrings2.GetString(-923332352), index, loop.GetEndIndex()));
    }
    for (int index = 0; index < this.GetColors().Count; ++index)
    {
      RegionSampler color = this.GetColors()[index];
      // Each color's exyx value must index the faces list.
      if (color.exyx() < 0 || color.exyx() >= this.GetFaces().Count)
        errors.Add(string.Format(ResourceStrings2.GetString(-923331843), index, color.exyx()));
    }
    for (int index1 = 0; index1 < this.GetSegments().Count; ++index1)
    {
      IndexedPath segment = this.GetSegments()[index1];
      // Every index in a segment must point into loops. Each bad index adds its own error, so one
      // segment can produce several.
      for (int index2 = 0; index2 < segment.GetIndices().Length; ++index2)
      {
        int n = segment.GetIndices()[index2];
        if (n < 0 || n >= this.GetLoops().Count)
          errors.Add(string.Format(ResourceStrings2.GetString(-923331928), index1, n));
      }
    }
    for (int index1 = 0; index1 < this.GetGroups().Count; ++index1)
    {
      PathSelection group = this.GetGroups()[index1];
      for (int index2 = 0; index2 < group.GetIndices().Length; ++index2)
      {
        int n = group.GetIndices()[index2];
        // Group indices point into colors.
        if (n < 0 || n >= this.GetColors().Count)
          errors.Add(string.Format(ResourceStrings2.GetString(-923331994), index1, n));
      }
    }
    for (int index1 = 0; index1 < this.GetTextures().Count; ++index1)
    {
      ElementIntegrator texture = this.GetTextures()[index1];
      for (int index2 = 0; index2 < texture.GetIndices().Length; ++index2)
      {
        int n = texture.GetIndices()[index2];
        // Texture indices point into groups, completing the chain from textures to groups to
        // colors to faces.
        if (n < 0 || n >= this.GetGroups().Count)
          errors.Add(string.Format(ResourceStrings2.GetString(-923332013), index1, n));
      }
    }
    return errors.Count > 0 ? new NameFilter(false, errors, warnings) : new NameFilter(true, null, warnings.Count > 0 ? warnings : null);
  }

  /// <summary>
  /// Mutable collector for the model's parts. The header is built through GetHeaderBuilder, and
  /// each Add appends to one list.
  /// </summary>
  internal sealed class DrawingModelBuilder
  {
    private readonly Snapshot3.SnapshotBuilder headerBuilder = new Snapshot3.SnapshotBuilder();
    private readonly List<ValueReference> nodes = new List<ValueReference>();
    private readonly List<ShapeFactoryBase> edges = new List<ShapeFactoryBase>();
    private readonly List<SizedBase> faces = new List<SizedBase>();
    private readonly List<AxisRangeOptions> loops = new List<AxisRangeOptions>();
    private readonly List<IndexedPath> segments = new List<IndexedPath>();
    private readonly List<RegionSampler> colors = new List<RegionSampler>();
    private readonly List<PathSelection> groups = new List<PathSelection>();
    private readonly List<ElementIntegrator> textures = new List<ElementIntegrator>();
    private readonly List<Matrix4> materials = new List<Matrix4>();

    internal Snapshot3.SnapshotBuilder GetHeaderBuilder()
    {
      return this.headerBuilder;
    }

    /// <summary>
    /// Returns the new item's position, for example 0 for the first node; other elements use this
    /// index to refer to it.
    /// </summary>
    internal int AddNode(ValueReference jglCamera)
    {
      this.nodes.Add(jglCamera);
      return this.nodes.Count - 1;
    }

    internal int AddEdge(ShapeFactoryBase jglColor)
    {
      this.edges.Add(jglColor);
      return this.edges.Count - 1;
    }

    internal int AddFace(SizedBase jglImage)
    {
      this.faces.Add(jglImage);
      return this.faces.Count - 1;
    }

    internal int AddLoop(AxisRangeOptions jglLayer)
    {
      this.loops.Add(jglLayer);
      return this.loops.Count - 1;
    }

    internal int AddSegment(IndexedPath jglObject)
    {
      this.segments.Add(jglObject);
      return this.segments.Count - 1;
    }

    internal int AddColor(RegionSampler jglPrimitive)
    {
      this.colors.Add(jglPrimitive);
      return this.colors.Count - 1;
    }

    internal int AddGroup(PathSelection jglPrimitiveGroup)
    {
      this.groups.Add(jglPrimitiveGroup);
      return this.groups.Count - 1;
    }

    internal int AddTexture(ElementIntegrator jglPrimitiveGroupSet)
    {
      this.textures.Add(jglPrimitiveGroupSet);
      return this.textures.Count - 1;
    }

    internal int AddMaterial(Matrix4 jglVertex)
    {
      this.materials.Add(jglVertex);
      return this.materials.Count - 1;
    }

    /// <summary>
    /// Builds the header at this point and passes the builder's own lists, so the model shares them
    /// instead of copying them.
    /// </summary>
    internal DrawingModel2 Build()
    {
      return new DrawingModel2(this.headerBuilder.Build(), this.nodes, this.edges, this.faces, this.loops, this.segments, this.colors, this.groups, this.textures, this.materials);
    }
  }
}
