/*
 * Holds an inner raw-data loader and hands each Process call to a dynamic invoker. The invoker
 * gets an argument array that starts with this wrapper, followed by the call's parameters in
 * order. The two overloads use different invoker keys.
 */
using Aspose.PSD;

/// <summary>
/// Wraps a partial raw data loader.
/// </summary>
internal sealed class RawDataLoaderWrapper : IPartialRawDataLoader
{
	private readonly IPartialRawDataLoader innerLoader;

	public RawDataLoaderWrapper(IPartialRawDataLoader innerLoader)
	{
		this.innerLoader = innerLoader;
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
	{
		object[] arguments = new object[5];
		arguments[0] = this;
		arguments[1] = rectangle;
		arguments[2] = data;
		arguments[3] = start;
		arguments[4] = end;
		DynamicInvoker.Instance().Invoke(DynamicInvoker.Context(), "KM>6;8OuMQ", arguments);
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
	{
		object[] arguments = new object[6];
		arguments[0] = this;
		arguments[1] = rectangle;
		arguments[2] = data;
		arguments[3] = start;
		arguments[4] = end;
		arguments[5] = loadOptions;
		// Six slots instead of five, because loadOptions is appended last.
		DynamicInvoker.Instance().Invoke(DynamicInvoker.Context(), "In`^68OuMF", arguments);
	}
}
