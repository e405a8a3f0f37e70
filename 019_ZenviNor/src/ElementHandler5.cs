/// <summary>
/// Reads one or more coordinate pairs and treats each as an offset from the cursor position. It
/// appends the resulting points to the open point sequence of the last path geometry in the group,
/// creating the geometry when needed. It then moves the cursor to the final point and switches the
/// cursor to a new EntityFactory7 tool. IsResolved reports false.
/// </summary>
internal sealed class ElementHandler5 : IPathResolver
{
  [System.Runtime.CompilerServices.SpecialName]
  public bool IsResolved() => false;

  public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
  {
    if (cursor == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923394225));
    if (group == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923394220));
    // Values are read two at a time; the first array shorter than two ends the loop, so a trailing
    // odd value is dropped.
    int length = 2;
    System.Collections.Generic.List<double[]> doubleArrayList = new System.Collections.Generic.List<double[]>();
    while (true)
    {
      double[] doubleArray = cursor.GetValues(ref scanner, length);
      if (doubleArray.Length == length)
        doubleArrayList.Add(doubleArray);
      else
        break;
    }
    // At least one full pair is required.
    if (doubleArrayList.Count <= 0)
      throw new System.Exception(ResourceStrings2.GetString(-923394529));
    if (cursor.GetPosition() == null)
      cursor.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(0.0, 0.0));
    // The points go into the group's last item only when it is a PathGeometry3; otherwise a fresh
    // geometry is appended and used.
    if (group.GetCount() <= 0)
      group.Add(new PathGeometry3());
    PathGeometry3 path = group[group.GetCount() - 1] as PathGeometry3;
    if (path == null)
    {
      path = new PathGeometry3();
      group.Add(path);
    }
    // The last point sequence is taken out of the path and rebuilt with the new points, so the
    // path keeps one extended sequence instead of gaining a second one.
    PointSequence3 last = (PointSequence3) null;
    if (path.GetCount() > 0)
    {
      last = path[path.GetCount() - 1] as PointSequence3;
      path.Remove(last);
    }
    System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
    if (last != null)
      points.AddRange((System.Collections.Generic.IEnumerable<Vector3D2>) last.GetPoints());
    else
      points.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
    foreach (double[] numArray in doubleArrayList)
    {
      // Offsets add up from one pair to the next: from (1,2), the pairs (3,0) and (0,4) give
      // points (4,2) and (4,6), and the cursor ends at (4,6).
      cursor.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(cursor.GetPosition().X + numArray[0], cursor.GetPosition().Y + numArray[1]));
      points.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
    }
    path.Add(new PointSequence3(points.ToArray()));
    cursor.SetCurrentTool(new EntityFactory7());
  }
}
