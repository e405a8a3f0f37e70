/*
 * Produces copies of a base geometry's line segments, moved along a direction by a length. Convert
 * resolves the representation's next item through the TypeHandlerRegistry3 instance to get the
 * base items. GetDirection scales the bounds' ratios to a unit vector, and every LineSegment4
 * among the base items is shifted by that vector times the length. Other item kinds are dropped.
 */
using ZenviNor.FileFormats.Ifc;
using System;
using System.Collections.Generic;

#nullable enable
internal sealed class LineOffsetBuilder : IEntityConverter2
{
  public ItemCollections Convert(IIfcCollectionOwner imodel)
  {
    IIfcRepresentation representation = (IIfcRepresentation) imodel;
    List<IRelatedItems> robjList = new List<IRelatedItems>();
    List<IRelatedItems> basisItems = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner) representation.GetNext()).GetPrimaryItems();
    Vector34 direction = LineOffsetBuilder.GetDirection(representation);
    double num = (double) representation.GetLength();
    // For example, ratios (0,0,2) normalise to (0,0,1), so with length 5 every endpoint moves by
    // (0,0,5).
    double ndx = direction.GetX() * num;
    double ndy = direction.GetY() * num;
    double ndz = direction.GetZ() * num;
    foreach (IRelatedItems obj in basisItems)
    {
      if (obj is LineSegment4 segment)
      {
        Vector34 erpoint1 = segment.GetStart();
        Vector34 erpoint2 = segment.GetEnd();
        robjList.Add((IRelatedItems) new LineSegment4(erpoint1.GetX() + ndx, erpoint1.GetY() + ndy, erpoint1.GetZ() + ndz, erpoint2.GetX() + ndx, erpoint2.GetY() + ndy, erpoint2.GetZ() + ndz));
      }
    }
    return new ItemCollections(robjList);
  }

  private static Vector34 GetDirection(IIfcRepresentation imodel)
  {
    IfcCollection<double> n = imodel.GetBounds().GetRatios();
    double dx = n[0];
    double dy = n[1];
    double dz = n[2];
    // At least three ratios are read. An all-zero ratio vector makes this factor infinite, and the
    // resulting coordinates NaN.
    double num = 1.0 / Math.Sqrt(dx * dx + dy * dy + dz * dz);
    double ndx1 = dx * num;
    double ndy1 = dy * num;
    double ndz1 = dz * num;
    return new Vector34(ndx1, ndy1, ndz1);
  }
}
