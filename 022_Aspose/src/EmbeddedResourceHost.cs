/*
 * Opens a named manifest resource through StreamFactory.CreateDecodedStream, keeping one stream
 * per thread. It also builds ILStackEmitter instances over one shared ResourceKeyTable. The first
 * GetHostInstance call creates the table and then calls rjh with the stream, a decoded name and
 * the new emitter.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class EmbeddedResourceHost
{
	private static ResourceKeyTable keyTable;

	[ThreadStatic]
	private static Stream resourceStream;

	public static string GetResourceKey()
	{
		return StringTable.DecodeString(2109498348);
	}

	public static Stream GetResourceStream()
	{
		if (resourceStream == null)
		{
			resourceStream = StreamFactory.CreateDecodedStream(typeof(EmbeddedResourceHost).Assembly.GetManifestResourceStream("d12dcc27751345108db43b51a76cff9f"), new byte[0], GetResourceKey());
		}
		return resourceStream;
	}

	internal static void InvokeOnHost(ILStackEmitter emitter)
	{
		GetHostInstance().rjh(GetResourceStream(), StringTable.DecodeString(2109498357), new object[] { emitter });
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ILStackEmitter GetHostInstance()
	{
		bool created = false;
		if (keyTable == null)
		{
			keyTable = new ResourceKeyTable();
			created = true;
		}
		ILStackEmitter emitter = new ILStackEmitter(keyTable);
		if (created)
		{
			// InvokeOnHost calls GetHostInstance again, which now finds keyTable set, so this
			// setup runs only once. The synchronized lock can be re-entered by the same thread.
			EmbeddedResourceHost.InvokeOnHost(emitter);
		}
		return emitter;
	}
}
