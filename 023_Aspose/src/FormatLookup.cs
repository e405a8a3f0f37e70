/*
 * Maps image formats to their file extensions and maps extensions back to the formats that use
 * them. The forward table is fixed. The static constructor walks it once to build the reverse map,
 * in which an extension shared by several formats collects all of them in one list.
 * FormatsForExtension normalizes its input and returns a copy of that list, while IsKnownFormat
 * only checks for a row in the forward table.
 */
using System.Collections.Generic;

[MarkerAttribute2]
internal static class FormatLookup
{
	/// <summary>
	/// Some rows reuse the same lookup ids, such as Apng with Png and Tiff with BigTiff, so those
	/// extensions belong to more than one format. Custom and Unknown list only string.Empty, which
	/// FormatsForExtension rejects before any lookup.
	/// </summary>
	private static readonly Dictionary<ImageFormat2, string[]> fileFormatExtensions = new Dictionary<ImageFormat2, string[]>()
	{
		{ImageFormat2.Apng, new[] {ResourceCache.Lookup(596796711), ResourceCache.Lookup(596796714)}},
		{ImageFormat2.Avif, new[] {ResourceCache.Lookup(596796702), ResourceCache.Lookup(596796674)}},
		{ImageFormat2.BigTiff, new[] {ResourceCache.Lookup(596796791), ResourceCache.Lookup(596796795), ResourceCache.Lookup(596796782), ResourceCache.Lookup(596796757)}},
		{ImageFormat2.Bmp, new[] {ResourceCache.Lookup(596796760)}},
		{ImageFormat2.Cdr, new[] {ResourceCache.Lookup(596796751)}},
		{ImageFormat2.Cmx, new[] {ResourceCache.Lookup(596796594)}},
		{ImageFormat2.Custom, new[] {string.Empty}},
		{ImageFormat2.Dicom, new[] {ResourceCache.Lookup(596796601), ResourceCache.Lookup(596796586)}},
		{ImageFormat2.Djvu, new[] {ResourceCache.Lookup(596796561), ResourceCache.Lookup(596796549)}},
		{ImageFormat2.Dng, new[] {ResourceCache.Lookup(596796552)}},
		{ImageFormat2.Dxf, new[] {ResourceCache.Lookup(596796671)}},
		{ImageFormat2.Emf, new[] {ResourceCache.Lookup(596796642)}},
		{ImageFormat2.Emz, new[] {ResourceCache.Lookup(596796649)}},
		{ImageFormat2.Eps, new[] {ResourceCache.Lookup(596796636)}},
		{ImageFormat2.FOdg, new[] {ResourceCache.Lookup(596796611)}},
		{ImageFormat2.Gif, new[] {ResourceCache.Lookup(596796471)}},
		{ImageFormat2.Html5Canvas, new[] {ResourceCache.Lookup(596796474)}},
		{ImageFormat2.Ico, new[] {ResourceCache.Lookup(596796462)}},
		{ImageFormat2.Jpeg, new[] {ResourceCache.Lookup(596796437), ResourceCache.Lookup(596796441)}},
		{ImageFormat2.Jpeg2000, new[] {ResourceCache.Lookup(596796428), ResourceCache.Lookup(596796531), ResourceCache.Lookup(596796518), ResourceCache.Lookup(596796520)}},
		{ImageFormat2.Odg, new[] {ResourceCache.Lookup(596796504)}},
		{ImageFormat2.Otg, new[] {ResourceCache.Lookup(596796495)}},
		{ImageFormat2.Pdf, new[] {ResourceCache.Lookup(596797362)}},
		{ImageFormat2.Png, new[] {ResourceCache.Lookup(596796711)}},
		{ImageFormat2.Psd, new[] {ResourceCache.Lookup(596797369)}},
		{ImageFormat2.Svg, new[] {ResourceCache.Lookup(596797356)}},
		{ImageFormat2.Svgz, new[] {ResourceCache.Lookup(596797331)}},
		{ImageFormat2.Tga, new[] {ResourceCache.Lookup(596797319)}},
		{ImageFormat2.Tiff, new[] {ResourceCache.Lookup(596796791), ResourceCache.Lookup(596796795)}},
		{ImageFormat2.Unknown, new[] {string.Empty}},
		{ImageFormat2.Webp, new[] {ResourceCache.Lookup(596797322)}},
		{ImageFormat2.Wmf, new[] {ResourceCache.Lookup(596797438)}},
		{ImageFormat2.Wmz, new[] {ResourceCache.Lookup(596797413)}},
	};
	private static readonly Dictionary<string, List<ImageFormat2>> imageFormats;
	static FormatLookup()
	{
		System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ImageFormat2>> extensionMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ImageFormat2>>();
		ImageFormat2 format;
		System.Collections.Generic.List<ImageFormat2> formats;
		FormatComparer comparer = new FormatComparer();
		System.Collections.Generic.List<ImageFormat2> existing;
		foreach (System.Collections.Generic.KeyValuePair<ImageFormat2, string[]> entry in fileFormatExtensions)
		{
			format = entry.Key;
			// Each format starts its own list. Every extension of it that is not yet mapped stores
			// this same list object.
			formats = new System.Collections.Generic.List<ImageFormat2>(1) {format};
			string[] extensions = entry.Value;
			int extensionCount = extensions.Length;
			for (int i = 0; i < extensionCount; i++)
			{
				string extension = extensions[i];
				// An extension that is already mapped gets this format added to the list it holds.
				// That list may belong to another format and be shared by all of that format's
				// extensions, so the addition shows under each of them.
				if (extensionMap.TryGetValue(extension, out existing))
				{
					int formatCount = formats.Count;
					for (int j = 0; j < formatCount; j++)
					{
						ImageFormat2 item = formats[j];
						if (!existing.Contains(item))
						{
							existing.Add(item);
						}
					}
					continue;
				}
				extensionMap[extension] = formats;
			}
			// Sorts with FormatComparer only after all of this format's extensions have been
			// placed.
			formats.Sort(comparer);
		}
		// The field is assigned only once the whole map has been built.
		imageFormats = extensionMap;
	}
	public static System.Collections.Generic.List<ImageFormat2> FormatsForExtension(string extension)
	{
		// Trimming and lower-casing make " Abc " and "abc" find the same entry. ToLowerInvariant
		// ignores the current culture.
		string key = extension?.Trim().ToLowerInvariant();
		System.Collections.Generic.List<ImageFormat2> formats;
		if (string.IsNullOrEmpty(key) || !imageFormats.TryGetValue(key, out formats))
		{
			// Null, blank or unmapped input gives null, not an empty list.
			return null;
		}
		// Returns a copy, so callers cannot change the shared lists.
		return new System.Collections.Generic.List<ImageFormat2>(formats);
	}

	[MarkerAttribute2]
	public static bool IsKnownFormat(ImageFormat2 format)
	{
		// Returns true for any format with a row in the table, Custom and Unknown included.
		return fileFormatExtensions.ContainsKey(format);
	}
}
