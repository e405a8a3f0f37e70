/*
 * Holds one process-wide IDocumentLookup, preset to an ElementFactory and replaceable through
 * SetProvider, and forwards Resolve calls to it.
 */
using System;

internal static class ProviderRegistry
{
	private static IDocumentLookup provider;

	static ProviderRegistry()
	{
		provider = new ElementFactory();
	}

	public static void SetProvider(IDocumentLookup storageManager)
	{
		provider = storageManager;
	}

	/// <summary>
	/// The provider check runs first, so a null passed to SetProvider makes every Resolve throw.
	/// </summary>
	internal static IFontNames Resolve(string feedbackData)
	{
		if (provider == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076502398));
		}
		if (feedbackData == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076502312));
		}
		return provider.Create(feedbackData);
	}
}
