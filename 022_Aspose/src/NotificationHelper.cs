/// <summary>
/// Each member forwards to the object from EmbeddedResourceHost.GetHostInstance, passing the host's
/// resource stream, a fixed name string and an argument array.
/// </summary>
internal sealed class NotificationHelper
{
	public void Notify(string key, string value)
	{
		// Notify and NotifyInternal build the same three-item array: this instance, the key and
		// the value.
		object[] args = new object[3] { this, key, value };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "", args);
	}

	private void NotifyInternal(string key, string value)
	{
		object[] args = new object[3] { this, key, value };
		EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "", args);
	}

	public static decimal ReadTotal()
	{
		// The result is unboxed to decimal, so a returned object of any other type throws
		// InvalidCastException.
		return (decimal)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "UK(;n;c6I#", null);
	}

	public static decimal ReadBalance()
	{
		return (decimal)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "8l\\kj;c6I$", null);
	}
}
