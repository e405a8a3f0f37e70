/*
 * Abstract base for an operation on a raster image with one integer parameter. Subclasses decide
 * CanApply, react to Invalidate with rectangles, and perform Commit.
 */
using SelneNo;

internal abstract class ImageOperation : IRegionInvalidator
{
  protected readonly RasterImage image;
  protected readonly int parameter;

  protected ImageOperation(RasterImage image, int parameter)
  {
    this.image = image;
    this.parameter = parameter;
  }

  internal abstract bool CanApply();

  public abstract void Invalidate(Rectangle rectangle);

  internal abstract void Commit();
}
