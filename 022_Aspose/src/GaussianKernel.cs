/// <summary>
/// Sealed CodecFactoryBase subclass holding two float fields, _baseX and _baseY, and no methods.
/// </summary>
internal sealed class GaussianKernel : CodecFactoryBase
{
	private float _baseX;

	private float _baseY;
}
