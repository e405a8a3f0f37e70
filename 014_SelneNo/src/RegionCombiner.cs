/*
 * Applies System.Drawing-style combine modes to the clip held by a ShapeBase, where the second
 * operand is a path, a region or a rectangle. The shape holds its clip as either a path or a
 * region. Most modes read it through GetClipRegion, change that Region and store it back with
 * SetClipRegion, while Replace, and Intersect in one state, store a path instead. For Xor,
 * Complement and Exclude, CombinePath converts the path to a region and passes it to
 * CombineRegion. TranslateClip moves whichever clip form is present.
 */
using Aspose.Rendering;
using System.Drawing.Drawing2D;

internal static class RegionCombiner
{
  public static void CombinePath(
    ShapeBase shape,
    CombineMode combineMode,
    GarmenixPath path)
  {
    switch (combineMode)
    {
      case CombineMode.Replace:
        shape.SetClipPath(path);
        break;
      case CombineMode.Intersect:
        // When both tests hold, Intersect simply stores the operand as the clip instead of
        // intersecting; Union then does nothing, and Xor, Complement and Exclude start from an
        // infinite Region instead of the current clip.
        if (shape.HasClipRegion() && shape.HasNoClipPath())
        {
          shape.SetClipPath(path);
          break;
        }
        System.Drawing.Region clipInfiniteRegion = shape.GetClipRegion();
        System.Drawing.Region region = GraphicsConversions.ToRegion(path);
        // If either region is null, the current region is stored back unchanged.
        if (region != null && clipInfiniteRegion != null)
          clipInfiniteRegion.Intersect(region);
        shape.SetClipRegion(clipInfiniteRegion);
        break;
      case CombineMode.Union:
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          break;
        System.Drawing.Region r = shape.GetClipRegion();
        System.Drawing.Region region2 = GraphicsConversions.ToRegion(path);
        // When the path does not convert to a region, the clip is left unchanged.
        if (region2 == null)
          break;
        r.Union(region2);
        shape.SetClipRegion(r);
        break;
      case CombineMode.Xor:
      case CombineMode.Complement:
      case CombineMode.Exclude:
        // A null conversion makes CombineRegion leave the clip untouched in all three of these
        // modes.
        CombineRegion(shape, combineMode, GraphicsConversions.ToRegion(path));
        break;
    }
  }

  public static void CombineRegion(
    ShapeBase shape,
    CombineMode combineMode,
    System.Drawing.Region region)
  {
    switch (combineMode)
    {
      case CombineMode.Replace:
        shape.SetClipRegion(region);
        break;
      case CombineMode.Intersect:
        if (shape.HasClipRegion() && shape.HasNoClipPath())
        {
          shape.SetClipRegion(region);
          break;
        }
        // Outside the special state, a null region leaves the clip unchanged.
        if (region == null)
          break;
        System.Drawing.Region intersectRegion = shape.GetClipRegion();
        intersectRegion.Intersect(region);
        shape.SetClipRegion(intersectRegion);
        break;
      case CombineMode.Union:
        if (shape.HasClipRegion() && shape.HasNoClipPath() || region == null)
          break;
        System.Drawing.Region unionRegion = shape.GetClipRegion();
        unionRegion.Union(region);
        shape.SetClipRegion(unionRegion);
        break;
      case CombineMode.Xor:
        System.Drawing.Region region1;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region1 = new System.Drawing.Region();
        else
          region1 = shape.GetClipRegion();
        if (region != null)
        {
          region1.Xor(region);
          shape.SetClipRegion(region1);
        }
        break;
      case CombineMode.Complement:
        System.Drawing.Region region2;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region2 = new System.Drawing.Region();
        else
          region2 = shape.GetClipRegion();
        if (region != null)
        {
          region2.Complement(region);
          shape.SetClipRegion(region2);
        }
        break;
      case CombineMode.Exclude:
        System.Drawing.Region region3;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region3 = new System.Drawing.Region();
        else
          region3 = shape.GetClipRegion();
        if (region != null)
        {
          // Subtracts the operand from the clip; starting from the infinite region, this leaves
          // only the area outside the operand.
          region3.Exclude(region);
          shape.SetClipRegion(region3);
        }
        break;
    }
  }

  public static void CombineRectangle(
    ShapeBase shape,
    CombineMode combineMode,
    System.Drawing.RectangleF rect)
  {
    switch (combineMode)
    {
      case CombineMode.Replace:
        GarmenixPath r1 = new GarmenixPath();
        // Replace stores the rectangle as a one-figure path rather than as a region.
        r1.AddChild(GarmenixPathFigure.CreateFromRectangle(rect));
        shape.SetClipPath(r1);
        break;
      case CombineMode.Intersect:
        if (shape.HasClipRegion() && shape.HasNoClipPath())
        {
          GarmenixPath r2 = new GarmenixPath();
          r2.AddChild(GarmenixPathFigure.CreateFromRectangle(rect));
          shape.SetClipPath(r2);
          break;
        }
        System.Drawing.Region intersectRegion = shape.GetClipRegion();
        intersectRegion.Intersect(rect);
        shape.SetClipRegion(intersectRegion);
        break;
      case CombineMode.Union:
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          break;
        System.Drawing.Region unionRegion = shape.GetClipRegion();
        unionRegion.Union(rect);
        shape.SetClipRegion(unionRegion);
        break;
      case CombineMode.Xor:
        System.Drawing.Region region1;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region1 = new System.Drawing.Region();
        else
          region1 = shape.GetClipRegion();
        region1.Xor(rect);
        shape.SetClipRegion(region1);
        break;
      case CombineMode.Complement:
        System.Drawing.Region region2;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region2 = new System.Drawing.Region();
        else
          region2 = shape.GetClipRegion();
        region2.Complement(rect);
        shape.SetClipRegion(region2);
        break;
      case CombineMode.Exclude:
        System.Drawing.Region region3;
        if (shape.HasClipRegion() && shape.HasNoClipPath())
          region3 = new System.Drawing.Region();
        else
          region3 = shape.GetClipRegion();
        region3.Exclude(rect);
        shape.SetClipRegion(region3);
        break;
    }
  }

  public static void TranslateClip(
    ShapeBase shape,
    float dx,
    float dy)
  {
    // A clip path, if present, is moved directly by a translation transform of (dx, dy).
    if (!shape.HasNoClipPath())
    {
      GarmenixPath clipPath = shape.GetClipPath();
      Transform2D translation = new Transform2D();
      translation.Translate(dx, dy);
      clipPath.dpuc(translation);
      shape.SetClipPath(clipPath);
    }
    else
    {
      // Returns without changes when HasClipRegion is true and there is no clip path.
      if (shape.HasClipRegion())
        return;
      Transform2D transform = shape.GetCombinedTransform();
      // The offsets are multiplied only by the combined transform's scale factors, so dx = 10 with
      // ScaleX = 2 moves the region by 20; shear and offset are not used.
      float dx1 = dx * transform.ScaleX;
      float dy1 = dy * transform.ScaleY;
      System.Drawing.Region clipRegion = shape.GetClipRegion();
      clipRegion.Translate(dx1, dy1);
      shape.SetClipRegion(clipRegion);
    }
  }
}
