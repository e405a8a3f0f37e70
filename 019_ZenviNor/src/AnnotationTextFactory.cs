/*
 * Turns a descriptor with a placement, box size, alignment and key into at most one labelled
 * polygon item, returned in an ItemCollections. Convert reads a 2D or 3D placement point and a
 * width/height pair, and settles on an alignment name. It passes these to ApplyAlignment, which
 * picks the box's starting corner and writes a four-corner outline onto the polygon. Convert then
 * sets the label and loads style properties from the first related styled item. A missing
 * placement kind, size or label gives an empty collection instead.
 */
using ZenviNor.FileFormats.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
internal sealed class AnnotationTextFactory : IEntityConverter2
{
  /// <summary>
  /// The cast assumes the owner is an IEntityDescriptor; any other type throws InvalidCastException
  /// before any check below runs.
  /// </summary>
  public ItemCollections Convert(IIfcCollectionOwner imodel)
  {
    IEntityDescriptor literalWithExtent = (IEntityDescriptor) imodel;
    PolygonEntity npolylineAttributes = new PolygonEntity();
    List<IRelatedItems> robjList = new List<IRelatedItems>();
    Vector34 placement;
    double[] numArray;
    // Only these two placement kinds are accepted: the wrapper supplies X and Y, the linked form
    // X, Y and Z. Anything else returns the still-empty list.
    if (literalWithExtent.GetSelect().Value is IIfcEntityWrapper placement2D)
    {
      IfcCollection<double> coordinates = placement2D.GetLocation().GetCoordinates();
      placement = new Vector34(coordinates[0], coordinates[1]);
    }
    else if (literalWithExtent.GetSelect().Value is IIfcLinkedEntity placement3D)
    {
      IfcCollection<double> coordinates = placement3D.GetLocation().GetCoordinates();
      placement = new Vector34(coordinates[0], coordinates[1], coordinates[2]);
    }
    else
    {
      return new ItemCollections(robjList);
    }
    // GetInfo also feeds ApplyAlignment, so the offsets in numArray and the outline's extents come
    // from the same width and height.
    if (literalWithExtent.GetInfo() != null)
    {
      numArray = new double[2]
      {
        literalWithExtent.GetInfo().GetWidth(),
        literalWithExtent.GetInfo().GetHeight()
      };
    }
    else
    {
      return new ItemCollections(robjList);
    }
    // The default is the same resource string that ApplyAlignment tests first, so a missing
    // alignment still matches a branch instead of reaching its throwing else.
    npolylineAttributes.SetStyleName(ResourceStrings2.GetString(-923304093));
    if (literalWithExtent.GetAlignment() != null)
      npolylineAttributes.SetStyleName(literalWithExtent.GetAlignment());
    // This runs before the label check, so an unrecognised alignment throws even for a descriptor
    // that is later dropped for lacking a key.
    AnnotationTextFactory.ApplyAlignment(npolylineAttributes, placement, numArray, literalWithExtent.GetInfo());
    if (literalWithExtent.GetKey() != null)
      npolylineAttributes.SetLabel(literalWithExtent.GetKey());
    if (string.IsNullOrEmpty(npolylineAttributes.GetLabel()))
      return new ItemCollections(robjList);
    // Only the first related styled item is read; its selections are loaded onto the polygon in
    // iteration order.
    IIfcCollectionHolder4 styledItem = literalWithExtent.GetRelated().FirstOrDefault();
    if (styledItem != null)
    {
      foreach (ISelectionSet styledRepresentation in styledItem.GetStyles())
      {
        foreach (IfcSelect item in styledRepresentation.GetSelections())
        {
          if (item.Value is IIfcSelectHolder selectHolder)
          {
            npolylineAttributes.LoadProperties(selectHolder.GetSelect());
            if (selectHolder.GetSelectCollection().Value is IIfcStringEntity)
              npolylineAttributes.LoadProperties((IIfcStringEntity) selectHolder.GetSelectCollection().Value);
          }
        }
      }
    }
    robjList.Add((IRelatedItems) npolylineAttributes);
    return new ItemCollections(robjList);
  }

  /// <summary>
  /// Each recognised alignment shifts the placement left by none, half or all of the width, and
  /// down by all, half or none of the height. For example, placement (10,20) with width 4 and
  /// height 2, in the branch that subtracts half the width and all the height, gives corner (8,18).
  /// </summary>
  private static void ApplyAlignment(PolygonEntity nplineAttrib, Vector34 inmpoint, double[] npoffsetXZ, IIfcSizedEntity nmedium)
  {
    // A size array shorter than two entries gets the same exception type as a null argument.
    if (nplineAttrib == null || inmpoint == null || npoffsetXZ == null || npoffsetXZ.Length < 2)
      throw new ArgumentNullException();
    string npaligment = nplineAttrib.GetStyleName();
    if (npaligment == ResourceStrings2.GetString(-923304093))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX(), inmpoint.GetY() - npoffsetXZ[1], inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304076))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0] / 2.0, inmpoint.GetY() - npoffsetXZ[1], inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304125))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0], inmpoint.GetY() - npoffsetXZ[1], inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304109))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX(), inmpoint.GetY() - npoffsetXZ[1] / 2.0, inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304159))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0] / 2.0, inmpoint.GetY() - npoffsetXZ[1] / 2.0, inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304140))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0], inmpoint.GetY() - npoffsetXZ[1] / 2.0, inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304191))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX(), inmpoint.GetY(), inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923304161))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0] / 2.0, inmpoint.GetY(), inmpoint.GetZ()));
    else if (npaligment == ResourceStrings2.GetString(-923307797))
      nplineAttrib.SetClosingVertex(new Vector34(inmpoint.GetX() - npoffsetXZ[0], inmpoint.GetY(), inmpoint.GetZ()));
    else
      throw new Exception(ResourceStrings2.GetString(-923307784));
    // The outline runs up, across and back down from the corner, so corner (8,18) yields (8,18),
    // (8,20), (12,20), (12,18).
    nplineAttrib.SetVertices(new Vector34[4]
    {
      new Vector34(nplineAttrib.GetClosingVertex().GetX(), nplineAttrib.GetClosingVertex().GetY(), nplineAttrib.GetClosingVertex().GetZ()),
      new Vector34(nplineAttrib.GetClosingVertex().GetX(), nplineAttrib.GetClosingVertex().GetY() + nmedium.GetHeight(), nplineAttrib.GetClosingVertex().GetZ()),
      new Vector34(nplineAttrib.GetClosingVertex().GetX() + nmedium.GetWidth(), nplineAttrib.GetClosingVertex().GetY() + nmedium.GetHeight(), nplineAttrib.GetClosingVertex().GetZ()),
      new Vector34(nplineAttrib.GetClosingVertex().GetX() + nmedium.GetWidth(), nplineAttrib.GetClosingVertex().GetY(), nplineAttrib.GetClosingVertex().GetZ())
    });
  }
}
