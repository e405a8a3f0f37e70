/*
 * Holds one process-wide descriptor resolver, which defaults to wmf, and Resolve uses it to look
 * up file names.
 */
using System;

internal static class ProviderRegistry
{
	private static IDescriptorResolver provider = new wmf();

	public static void SetProvider(IDescriptorResolver resolver)
	{
		provider = resolver;
	}

	internal static INameDescriptor Resolve(string fileName)
	{
		// SetProvider accepts null, which makes every later Resolve throw. The provider check runs
		// before the file name check.
		if (provider == null)
		{
			throw new InvalidOperationException("Memory stream factory instance must be provided before using any conversion methods.");
		}
		if (fileName == null)
		{
			throw new ArgumentNullException("fileName");
		}
		return provider.Lookup(fileName);
	}
}
