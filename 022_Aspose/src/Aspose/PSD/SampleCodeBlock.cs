/*
 * Value node that passes the constant 17 to its base and holds one signed byte.
 */
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

namespace Aspose.PSD
{
  internal sealed class SampleCodeBlock : ValueNodeBase
  {
    private sbyte sampleValue;

    public SampleCodeBlock()
      : base((byte) 17)
    {
    }
  }
}
