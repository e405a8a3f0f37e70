/*
 * Forwards calls into code loaded from a resource stream through an invoker, each call identified
 * by a fixed string key and given this object with a message and a message array. IsEnabled
 * reports whether the resource provider is in enabled mode.
 */
using System;
using System.IO;
using System.Reflection;

internal sealed class HostBridge
{
	public bool IsEnabled()
	{
		return ResourceProvider.GetMode() == ProviderMode.Enabled;
	}

	public void RunNamedCall(string msg, string[] msgs)
	{
		Invoker invoker = ResourceLoader5.GetInvoker();
		Stream codeStream = ResourceLoader5.GetCodeStream();
		string str = "At>QcR@'K&";
		object[] args = new object[]
		{
			this,
			msg,
			msgs
		};
		// The calling assembly is passed as an extra argument to this invocation.
		invoker.Invoke(codeStream, str, args, (Type[])null, (Type[])null, new object[]
		{
			Assembly.GetCallingAssembly()
		});
	}

	public void RunStreamCall(Stream msg, string[] msgs)
	{
		ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "PF\\>;R@'HO", new object[]
		{
			this,
			msg,
			msgs
		});
	}

	public static int ReadStatus()
	{
		return (int)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "#+_BXR@'IH", (object[])null);
	}
}
