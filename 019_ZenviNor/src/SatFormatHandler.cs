/// <summary>
/// Declares SAT as its only format, accepts only SatImage inputs, and converts one by wrapping it
/// with b in a BRepBoundsInfo.
/// </summary>
internal sealed class SatFormatHandler : ImageHandlerBase
{
   public System.Collections.Generic.List<ZenviNor.FileFormat> GetSupportedFormats() => new System.Collections.Generic.List<ZenviNor.FileFormat>
   {
      ZenviNor.FileFormat.SAT
   };

   public bool CanDecode(ZenviNor.Image a)
   {
      return a is ZenviNor.FileFormats.Sat.SatImage;
   }

   public IRangeSet Convert(ZenviNor.Image a, int b)
   {
      // The cast throws for non-SAT images, so check CanDecode first.
      var image = (ZenviNor.FileFormats.Sat.SatImage)a;
      return new BRepBoundsInfo((ZenviNor.FileFormats.Sat.BRepImage)image, b);
   }
}
