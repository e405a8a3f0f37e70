/*
 * Samples a parabola element as a polyline, either adding the points to a path container or
 * returning their bounding box. Both methods take the holder's controller matrix, combined with
 * the node's own transform when there is one, then format and parse two three-component points and
 * a two-value parameter range from string-list entries. After rejecting degenerate input they
 * sample x = t*t/focal, y = t, z = 0 across the range and apply the matrix. ReadNode adds the
 * samples as a point sequence, and TryReadInputs returns their min and max corners.
 */
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using System;
using ZenviNor.Primitives;
internal sealed class ColladaParabolaSampler : ColladaReaderBase {
   internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada) {
      // Nothing is added unless the document, its items and the holder exist and the container is
      // a PathGeometry3.
      if (collada == null || collada.Items == null || holder == null || !(container is PathGeometry3)) {
         return;
      }

      IStringListProperties properties = holder as IStringListProperties;
      IOrientationSource orientationSource = holder as IOrientationSource;
      Parabola parabola = holder.Element() as Parabola;
      Matrix4 matrix = GetControllerOf(holder);
      if (holder is IColladaTransform transform) {
         matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
      }

      // A NaN, zero or negative focal is rejected because every x is divided by it.
      if (properties == null || properties.GetAliases() == null || properties.GetFamilyNames() == null || properties.GetFallbackNames() == null || parabola == null || double.IsNaN(parabola.Focal) || parabola.Focal <= 0) {
         return;
      }

      // Family names and aliases each need three entries and fallback names two range ends;
      // shorter lists leave the element unread.
      if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3 || properties.GetFallbackNames().Length < 2) {
         return;
      }

      double[] first = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923304730), properties.GetFamilyNames()[0], properties.GetFamilyNames()[1], properties.GetFamilyNames()[2]));
      double[] second = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923304730), properties.GetAliases()[0], properties.GetAliases()[1], properties.GetAliases()[2]));
      double[] range = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923333542), properties.GetFallbackNames()[0], properties.GetFallbackNames()[1]));
      // Parsing can yield fewer numbers than were formatted in, so the lengths are checked again.
      if (first.Length < 3 || second.Length < 3 || range.Length < 2) {
         return;
      }

      // The two points serve only this test: when they match in every component the element is
      // skipped.
      if (Math.Abs(first[0] - second[0]) < double.Epsilon && Math.Abs(first[1] - second[1]) < double.Epsilon && Math.Abs(first[2] - second[2]) < double.Epsilon) {
         return;
      }

      OrientationTypes orientation = OrientationTypes.FORWARD;
      if (orientationSource != null) {
         orientation = orientationSource.GetOrientation();
      }

      double parameter;
      // One sample per unit of span plus one, with at least ten: span 25.5 gives (int)25.5 + 1 =
      // 26 samples, span 3 gives 10.
      int count = (int)Math.Abs(range[0] - range[1]) + 1;
      if (count < 10) {
         count = 10;
      }

      // The step is span over count - 1, so the last sample lands on the far end.
      double step = Math.Abs(range[0] - range[1]) / (count - 1);
      // Forward walks up from the smaller end; any other orientation starts at the larger end with
      // a negative step: range 2 to -2 gives 10 samples stepping by -4/9 from 2 down to -2.
      if (orientation == OrientationTypes.FORWARD) {
         parameter = Math.Min(range[0], range[1]);
      }
      else {
         parameter = Math.Max(range[0], range[1]);
         step = -1 * step;
      }

      Vector3D2[] samples = new Vector3D2[count];
      for (int index = 0; index < count; index++) {
         // Focal 2 and parameter 4 give the point (8, 4, 0).
         double x = parameter * parameter / parabola.Focal;
         double y = parameter;
         samples[index] = new Vector3D2(x, y, 0);
         parameter += step;
      }

      // Each sample is wrapped as a Point3D only so the matrix can be applied, then copied back.
      if (matrix != null) {
         for (int index = 0; index < samples.Length; index++) {
            Point3D point = new Point3D(samples[index]);
            point.gjmq(matrix);
            samples[index] = new Vector3D2(point.X, point.Y, point.Z);
         }
      }

      container.AddChild(new PointSequence3(samples));
   }

   /// <summary>
   /// Repeats ReadNode's checks and sampling without needing a container; any rejected input
   /// returns false with min and max left null.
   /// </summary>
   internal override bool TryReadInputs(ElementHolder holder, Collada collada, out Vector3D2 min, out Vector3D2 max) {
      min = null;
      max = null;
      if (collada == null || collada.Items == null || holder == null) {
         return false;
      }

      IStringListProperties properties = holder as IStringListProperties;
      IOrientationSource orientationSource = holder as IOrientationSource;
      Parabola parabola = holder.Element() as Parabola;
      Matrix4 matrix = GetControllerOf(holder);
      if (holder is IColladaTransform transform) {
         matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
      }

      if (properties == null || properties.GetAliases() == null || properties.GetFamilyNames() == null || properties.GetFallbackNames() == null || parabola == null || double.IsNaN(parabola.Focal) || parabola.Focal <= 0) {
         return false;
      }

      if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3 || properties.GetFallbackNames().Length < 2) {
         return false;
      }

      double[] first = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923304730), properties.GetFamilyNames()[0], properties.GetFamilyNames()[1], properties.GetFamilyNames()[2]));
      double[] second = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923304730), properties.GetAliases()[0], properties.GetAliases()[1], properties.GetAliases()[2]));
      double[] range = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923333542), properties.GetFallbackNames()[0], properties.GetFallbackNames()[1]));
      if (first.Length < 3 || second.Length < 3 || range.Length < 2) {
         return false;
      }

      if (Math.Abs(first[0] - second[0]) < double.Epsilon && Math.Abs(first[1] - second[1]) < double.Epsilon && Math.Abs(first[2] - second[2]) < double.Epsilon) {
         return false;
      }

      OrientationTypes orientation = OrientationTypes.FORWARD;
      if (orientationSource != null) {
         orientation = orientationSource.GetOrientation();
      }

      double parameter;
      int count = (int)Math.Abs(range[0] - range[1]) + 1;
      if (count < 10) {
         count = 10;
      }

      double step = Math.Abs(range[0] - range[1]) / (count - 1);
      if (orientation == OrientationTypes.FORWARD) {
         parameter = Math.Min(range[0], range[1]);
      }
      else {
         parameter = Math.Max(range[0], range[1]);
         step = -1 * step;
      }

      ZenviNor.Primitives.Point3D[] samples = new ZenviNor.Primitives.Point3D[count];
      for (int index = 0; index < count; index++) {
         double x = parameter * parameter / parabola.Focal;
         double y = parameter;
         samples[index] = new ZenviNor.Primitives.Point3D(x, y, 0);
         parameter += step;
      }

      // These Point3D samples are transformed in place.
      if (matrix != null) {
         for (int index = 0; index < samples.Length; index++) {
            samples[index].gjmq(matrix);
         }
      }

      ColladaHelper.ComputeBounds(samples, out ZenviNor.Primitives.Point3D lower, out ZenviNor.Primitives.Point3D upper);
      // Missing corners mean no bounds could be computed, which is reported as false.
      if (lower == null || upper == null) {
         return false;
      }

      min = new Vector3D2(lower.X, lower.Y, lower.Z);
      max = new Vector3D2(upper.X, upper.Y, upper.Z);
      return true;
   }
}
