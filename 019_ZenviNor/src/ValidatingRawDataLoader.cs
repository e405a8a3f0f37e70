/*
 * Wraps another raw-data loader. In both Process overloads it masks the data buffer in place with
 * IndexMaskHelper before passing the same arguments on, so the inner loader only sees masked
 * bytes.
 */
using ZenviNor;

internal sealed class ValidatingRawDataLoader : IPartialRawDataLoader {
	private readonly IPartialRawDataLoader innerLoader;

	public ValidatingRawDataLoader(IPartialRawDataLoader loader) {
		innerLoader = loader;
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end) {
		IndexMaskHelper.MaskElementsByIndex(data);
		innerLoader.Process(rectangle, data, start, end);
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions) {
		IndexMaskHelper.MaskElementsByIndex(data);
		innerLoader.Process(rectangle, data, start, end, loadOptions);
	}
}
