/*
 * Lazily loads an EldeTix image from the loader's stream and disposes it when the value is
 * released. After loading, the image goes through ApplyOptions with fixed arguments. The typed
 * overloads funnel into the object overload. That overload encodes both strings with
 * ByteHelper.XorEncodeSingle, or uses defaultPayload when the second is null. It then passes all
 * nine values, in order, as one array to optionsHandler.Equals.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using System.Diagnostics;

internal sealed class EldeTixLoader : LazyLoader<EldeTix>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object optionsHandler;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly byte[] defaultPayload;

	protected override EldeTix __n51fb563645187bbef63dc092()
	{
		// The cast throws InvalidCastException if the stream loads some other image type.
		EldeTix image = (EldeTix)Image.Load(GetStream());
		ApplyOptions((Image)image, true, (string)null, 0f, 0, 0, (string)null, 1, 1);
		return image;
	}

	protected override void OnValueReleased(EldeTix value)
	{
		value.Dispose();
	}

	private static void ApplyOptions(Image target, bool enabled, string first, float scale, int width, int height, string second, int mode, int flags)
	{
		ApplyOptions((object)target, enabled, first, scale, width, height, second, mode, flags);
	}

	private static void ApplyOptions(LoadOptions target, bool enabled, string first, float scale, int width, int height, string second, int mode, int flags)
	{
		ApplyOptions((object)target, enabled, first, scale, width, height, second, mode, flags);
	}

	private static void ApplyOptions(object target, bool enabled, string first, float scale, int width, int height, string second, int mode, int flags)
	{
		// Both strings use the same constant. A null second string is not encoded; defaultPayload
		// takes its place.
		byte[] firstBytes = ByteHelper.XorEncodeSingle(first, 49091);
		byte[] secondBytes = second == null ? defaultPayload : ByteHelper.XorEncodeSingle(second, 49091);
		object[] arguments = new object[9] { target, enabled, firstBytes, scale, width, height, secondBytes, mode, flags };
		optionsHandler.Equals((object)arguments);
	}
}
