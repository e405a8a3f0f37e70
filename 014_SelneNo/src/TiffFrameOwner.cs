/*
 * Base for helpers tied to one TIFF frame, held only through a typed weak reference. It offers a
 * visitor over every Bezier knot record in the frame's path resources. It also runs a callback
 * with the frame's clip path removed and then put back.
 */
#nullable disable
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.PathResources;

internal abstract class TiffFrameOwner
{
  private TypedWeakReference<TiffFrame> frame;

  protected TiffFrameOwner(TiffFrame frame)
  {
    if (frame == null)
      throw new ArgumentNullException(StringDecoder.DecodeString(312882134));
    this.SetFrame(frame);
  }

  /// <summary>
  /// Returns null once the frame is no longer referenced elsewhere and has been collected; the
  /// helpers below dereference it directly, so the frame must still be alive when they run.
  /// </summary>
  protected TiffFrame GetFrame() => this.frame?.Target;

  protected void SetFrame(TiffFrame value) => this.frame = new TypedWeakReference<TiffFrame>(value);

  protected void ForEachBezierKnot(Action<BezierKnotRecord> funct)
  {
    if (funct == null)
      throw new ArgumentNullException(StringDecoder.DecodeString(312882157));
    List<PathResource> b = this.GetFrame().PathResources;
    this.ForEachBezierKnot((IEnumerable<PathResource>) b, funct);
    // The same list is assigned back after the visit, so the PathResources setter receives the
    // visited list.
    this.GetFrame().PathResources = b;
  }

  /// <summary>
  /// The clip path is saved and cleared, and it is set back once funct returns normally.
  /// </summary>
  protected void RunWithoutClipPath(FrameCallback funct)
  {
    IImageTransform clipPath = this.GetFrame().GetClipPath();
    this.GetFrame().SetClipPath((IImageTransform) null);
    funct();
    this.GetFrame().SetClipPath(clipPath);
  }

  private void ForEachBezierKnot(
    IEnumerable<PathResource> resources,
    Action<BezierKnotRecord> funct)
  {
    foreach (PathResource resource in resources)
    {
      if (resource.Records != null)
      {
        foreach (VectorPathRecord record in resource.Records)
        {
          // Only BezierKnotRecord entries reach funct, and resources whose Records is null are
          // skipped.
          if (record is BezierKnotRecord)
            funct((BezierKnotRecord) record);
        }
      }
    }
  }
}
