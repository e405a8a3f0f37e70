/*
 * Gives out a new ScriptHost over one shared KeyTable on each GetInstance call. The first call
 * creates the table and runs Initialize, which hands the stream from StreamDecryptor.afmw to the
 * host's afue. The stream field is thread-static, so each thread opens its own stream once.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
internal static class EmbeddedResourceHelper
{
	private static KeyTable keyTable;

	[ThreadStatic]
	private static Stream resourceStream;

	public static string GetResourceName()
	{
		return ResourceStrings2.GetString(-923336617);
	}

	public static Stream GetResourceStream()
	{
		if (resourceStream == null)
		{
			resourceStream = StreamDecryptor.afmw(typeof(EmbeddedResourceHelper).Assembly.GetManifestResourceStream("cef346e6141f4901b5c3c91de0177858"), new byte[128], GetResourceName());
		}
		return resourceStream;
	}

	internal static void Initialize(ScriptHost A_0)
	{
		object[ ] obj = new object[1] { A_0 };
		// GetInstance is re-entered here while the lock is held. keyTable is already set by then,
		// so the call only builds another host and does not initialise again.
		GetInstance().afue(GetResourceStream(), "V(F;Q-n-Vq", obj);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ScriptHost GetInstance()
	{
		bool created = false;
		if (keyTable == null)
		{
			keyTable = new KeyTable();
			created = true;
		}
		ScriptHost obj = new ScriptHost(keyTable);
		if (created)
		{
			Initialize(obj);
		}
		return obj;
	}
}
