/// <summary>
/// Declares small internal types on codec, exporter, converter and options base classes; several
/// add only a constructor, while WeightedSampler checks and stores paired arrays and TextHolder
/// returns its buffer as text.
/// </summary>
internal sealed class OpacityLayer : CodecFactoryBase { private float opacity; public OpacityLayer() { } }
/// <summary>
/// The two arrays must be the same length or construction throws; totalWeight sums the entries of
/// values, so values {2, 3} give 5.
/// </summary>
internal class WeightedSampler : IStreamReader { private readonly ushort[] values; private readonly double[] weights; private readonly int totalWeight; private int currentValue; private int currentIndex; private int sampleCount; public WeightedSampler(ushort[] values, double[] weights) { if (values.Length != weights.Length) { throw new System.ArgumentException(StringTable.GetString(1625642353)); } this.values = values; this.weights = weights; for (int i = 0; i < values.Length; i++) { totalWeight += values[i]; } } }
internal sealed class TextHolder { private readonly IntBuffer buffer = new IntBuffer(); private readonly System.Collections.IList items = new System.Collections.Generic.List<object>(); public TextHolder() { } public override string ToString() { return buffer.ToString(); } }
/// <summary>
/// Subclasses implement WriteImage to write the bounded area of an image to the stream with the
/// given options and page state.
/// </summary>
internal abstract class ImageWriterBase : ImageExporterBase { protected abstract void WriteImage(ImageExporterBase.PageState pageState, Aspose.PSD.RasterImage image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle bounds); protected ImageWriterBase() { } }
internal sealed class DefaultHandler : HuffmanTableBase { public DefaultHandler() { } }
internal sealed class ExtendedImageOptions : Aspose.PSD.ImageOptionsBase { public ExtendedImageOptions() { } }
internal sealed class FallbackHandler : PixelConverterBase { public FallbackHandler() { } }
