/// <summary>
/// Each method passes its arguments, packed into an object array, to the invoker that ResourceHost
/// returns, along with ResourceHost's resource stream, and casts the result to the declared return
/// type.
/// </summary>
internal static class DispatchBridge
{
    internal static bool VerifyPrimary(byte[] first, byte[] second, byte[] third, byte[] fourth)
    {
		return (bool)ResourceHost.GetInvoker().Invoke(ResourceHost.GetResourceStream(), "", new object[] { first, second, third, fourth });
    }

    internal static bool VerifySecondary(byte[] first, byte[] second, byte[] third, byte[] fourth)
    {
		return (bool)ResourceHost.GetInvoker().Invoke(ResourceHost.GetResourceStream(), "", new object[] { first, second, third, fourth });
    }

    internal static byte[] ProcessBuffer(byte[] buffer, int value)
    {
		// The int is boxed so it can travel in the same object array as the buffer.
		return (byte[])(ResourceHost.GetInvoker().Invoke(ResourceHost.GetResourceStream(), "", new object[] { buffer, (object)value }));
    }
}
