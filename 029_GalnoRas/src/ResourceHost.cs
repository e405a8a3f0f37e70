/*
 * Provides a lazily opened resource stream and a host object, and runs host routines against that
 * stream. GetResourceStream opens the embedded resource once per thread. GetHost creates the
 * shared identifier table on its first call and runs that first host once through InvokeHost
 * before returning it; later calls return a new host over the same table.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class ResourceHost
{
	private static IdentifierTable identifierTable;

	[ThreadStatic]
	private static Stream resourceStream;

	public static string GetResourceKey()
	{
		return StringTable.Lookup(678437878);
	}

	public static Stream GetResourceStream()
	{
		// The field is ThreadStatic, so each thread opens and keeps its own stream.
		bool flag = resourceStream == null;
		if (flag)
		{
			resourceStream = ProtectedStreamOpener.OpenDecrypted(typeof(ResourceHost).Assembly.GetManifestResourceStream("82ab6c40c52f48efa43ccef067f5af9a"), new byte[] { }, GetResourceKey());
		}
		return resourceStream;
	}

	internal static void InvokeHost(AssemblyMarker host)
	{
		object[] args = new object[1];
		args[0] = host;
		GetHost().Execute(GetResourceStream(), "", args);
	}

	/// <summary>
	/// Synchronized locks on the type and is reentrant, so the nested GetHost call made through
	/// InvokeHost does not deadlock, and since the table is already set by then it does not invoke
	/// again.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static AssemblyMarker GetHost()
	{
		bool created = false;
		if (identifierTable == null)
		{
			identifierTable = new IdentifierTable();
			created = true;
		}
		AssemblyMarker host = new AssemblyMarker(identifierTable);
		if (created)
		{
			InvokeHost(host);
		}
		return host;
	}
}
