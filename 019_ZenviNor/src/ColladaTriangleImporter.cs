/*
 * Turns a COLLADA triangles element into scene geometry and computes its bounding box; both paths
 * use the same index arithmetic. Each finds the stride from the largest input offset, and the
 * offset and source of the input whose semantic matches a resource string. Each then reads three
 * vertices per triangle from the interleaved index list, applying the holder's transform when one
 * exists. ReadNode adds one group per triangle to the container, while TryReadInputs gathers all
 * the points and reduces them to min and max corners.
 */
using System;
using System.Collections.Generic;

internal sealed class ColladaTriangleImporter : ColladaReaderBase
{
  internal override void ReadNode(
    ElementHolder holder,
    ContainerElement container,
    ColladaGeometryBuilder builder,
    ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
  {
    if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
      return;
    ZenviNor.FileFormats.Collada.FileParser.Elements.Triangles triangles1 = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Triangles;
    if (triangles1 == null || triangles1.Primitives == null || triangles1.Count <= 0UL || triangles1.Input == null)
      return;
    ArgbColor3 color = this.ResolveTargetById(builder, holder, triangles1.Material, collada);
    Matrix4 transform = this.GetControllerOf(holder);
    ulong num1 = 1;
    ulong num2 = 0;
    string source = string.Empty;
    // The stride is the largest offset plus one, so inputs at offsets 0 and 1 give a stride of 2.
    // If several inputs match the semantic, the last one wins.
    foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in triangles1.Input)
    {
      num1 = Math.Max(num1, input.Offset + 1UL);
      if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
      {
        num2 = input.Offset;
        source = input.Source;
      }
    }
    int[] numArray = ColladaSourceReader.ParseIndices(triangles1.Primitives.Text);
    // An empty index list adds nothing to the container.
    if (numArray.Length == 0)
      return;
    ulong num3 = 0;
    // num3 is where the current triangle starts in the index list. With stride 2 and vertex offset
    // 0, triangle 0 reads indices 0, 2 and 4, and triangle 1 starts at 6.
    for (ulong index1 = 0; index1 < triangles1.Count; ++index1)
    {
      ShapeGroup group = new ShapeGroup();
      if (color != null)
        group.ApplyProperty(new PenSettings(color, 0.0f));
      ulong num4 = 3;
      List<Vector3D2> list = new List<Vector3D2>();
      for (ulong index2 = 0; index2 < num4; ++index2)
      {
        ulong num7 = index2 * num1 + num2 + num3;
        // An index past the end or an unreadable vertex stops the whole read, but groups already
        // added to the container stay.
        if (num7 >= (ulong) numArray.Length)
          return;
        Vector3D2 vector = ColladaHelper.ReadInputVector(numArray[num7], source, collada);
        if (vector == null)
          return;
        if (transform != null)
        {
          ZenviNor.Primitives.Point3D point3D = new ZenviNor.Primitives.Point3D(vector);
          point3D.Multiply(transform);
          vector = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
        }
        list.Add(vector);
      }
      // Each triangle becomes a group holding a closed path, which holds its point sequence. When
      // there is a material color, the group also gets a zero-width pen and the sequence carries
      // the color.
      PointSequence3 sequence = color != null ? new PointSequence3(list.ToArray(), color) : new PointSequence3(list);
      PathGeometry3 path = new PathGeometry3();
      path.SetClosed(true);
      group.AddChild(path);
      path.AddChild(sequence);
      container.AddChild(group);
      // Moves past the three vertices of this triangle, each of which spans one full stride.
      num3 += num4 * num1;
    }
  }

  internal override bool TryReadInputs(
    ElementHolder holder,
    ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada,
    out Vector3D2 min,
    out Vector3D2 max)
  {
    // The outputs start as null, so every false return leaves them unset.
    min = (Vector3D2) null;
    max = (Vector3D2) null;
    if (collada == null || collada.Items == null || holder == null)
      return false;
    ZenviNor.FileFormats.Collada.FileParser.Elements.Triangles triangles1 = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Triangles;
    if (triangles1 == null || triangles1.Primitives == null || triangles1.Count <= 0UL || triangles1.Input == null)
      return false;
    Matrix4 transform = this.GetControllerOf(holder);
    ulong num = 1;
    ulong index1 = 0;
    string source = string.Empty;
    foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in triangles1.Input)
    {
      num = Math.Max(num, input.Offset + 1UL);
      if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
      {
        index1 = input.Offset;
        source = input.Source;
      }
    }
    int[] numArray = ColladaSourceReader.ParseIndices(triangles1.Primitives.Text);
    if (numArray.Length == 0)
      return false;
    ulong index2 = 0;
    List<ZenviNor.Primitives.Point3D> source1 = new List<ZenviNor.Primitives.Point3D>();
    for (ulong index3 = 0; index3 < triangles1.Count; ++index3)
    {
      ulong num1 = 3;
      for (ulong index4 = 0; index4 < num1; ++index4)
      {
        ulong index6 = index4 * num + index1 + index2;
        // Any bad index or vertex fails the whole bounds computation instead of skipping just that
        // triangle.
        if (index6 >= (ulong) numArray.Length)
          return false;
        Vector3D2 vector = ColladaHelper.ReadInputVector(numArray[index6], source, collada);
        if (vector == null)
          return false;
        ZenviNor.Primitives.Point3D point3D = new ZenviNor.Primitives.Point3D(vector);
        if (transform != null)
          point3D.Multiply(transform);
        source1.Add(point3D);
      }
      index2 += num1 * num;
    }
    ZenviNor.Primitives.Point3D lower;
    ZenviNor.Primitives.Point3D upper;
    // Points are transformed before bounding, so the box lies in the transformed space.
    ColladaHelper.ComputeBounds(source1.ToArray(), out lower, out upper);
    if (lower == (ZenviNor.Primitives.Point3D) null || upper == (ZenviNor.Primitives.Point3D) null)
      return false;
    min = new Vector3D2(lower.X, lower.Y, lower.Z);
    max = new Vector3D2(upper.X, upper.Y, upper.Z);
    return true;
  }
}
