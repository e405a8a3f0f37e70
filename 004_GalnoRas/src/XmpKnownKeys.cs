using System.Collections.Generic;
using System;

/// <summary>
/// XMP properties of the file, which is not in the raster core.
/// </summary>
internal static class XmpKnownKeys {

	/// <summary>
	/// The non raster properties.
	/// </summary>
	private static readonly Dictionary<string, string> knownKeys = CreateKnownKeys();

	/// <summary>
	/// Determines whether the specified key is not raster.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <returns>
	///   <c>true</c> if the specified key is not raster; otherwise, <c>false</c>.
	/// </returns>
	/// <exception cref="System.ArgumentNullException">The <paramref name="key"/> was <c>null</c> or empty.</exception>
	public static bool IsKnownKey(string key) {
		// An empty key is rejected with ArgumentNullException as well.
		if (string.IsNullOrEmpty(key)) {
			throw new ArgumentNullException(nameof(key));
		}
		return knownKeys.ContainsKey(key);
	}

	/// <summary>
	/// Initializes the non raster properties.
	/// </summary>
	private static Dictionary<string, string> CreateKnownKeys() {
		// Lookups ignore case under ordinal rules, so "PDF:producer" matches "pdf:Producer".
		// IsKnownKey reads only the keys, never the values.
		IEqualityComparer<string> comparerIgnoreCase = StringComparer.OrdinalIgnoreCase;
		Dictionary<string, string> res = new Dictionary<string, string>(comparerIgnoreCase) {
			{ "pdf:Producer", "Aspose.GalnoRas" },
			{ "xmp:CreatorTool", "Aspose.GalnoRas" }
		};
		return res;
	}

}
