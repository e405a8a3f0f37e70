/// <summary>
/// Abstract change-notifying base whose subclasses create an encoder, create a decoder, and produce
/// their own byte form.
/// </summary>
internal abstract class CodecBase2 : ChangeNotifier3
{
	internal abstract RasterImage3 CreateEncoder();

	internal abstract ImageLoaderBase CreateDecoder();

	public abstract byte[] ToBytes();
}
