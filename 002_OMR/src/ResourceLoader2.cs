/*
 * Provides one process-wide shared context and a per-thread decrypting stream over an embedded
 * manifest resource.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal static class ResourceLoader2
{
	private static SharedContext sharedContext;

	[ThreadStatic]
	private static Stream resourceStream;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ContextHandle GetContext()
	{
		// The method is synchronized, so concurrent first calls create a single SharedContext,
		// though each call returns a new handle around it.
		if (sharedContext == null)
		{
			sharedContext = new SharedContext();
		}
		return new ContextHandle(sharedContext);
	}

	public static string GetResourceName()
	{
		return StringResolver.Lookup(-1098452467);
	}

	public static Stream GetResourceStream()
	{
		// The field is ThreadStatic, so each thread builds its own stream once from ASCII key
		// bytes and then gets that same instance back.
		if (resourceStream == null)
		{
			byte[] bytes = Encoding.ASCII.GetBytes("RESOURCE_KEY_PLACEHOLDER");
			resourceStream = EncryptedStreamFactory.CreateDecryptingStream(
				typeof(ResourceLoader2).Assembly.GetManifestResourceStream(
					"cc21b43bcdbc4000691455bbf3737d78"), bytes, GetResourceName());
		}
		return resourceStream;
	}
}
