/*
 * Process-wide tables that tie image formats and file extensions to codec objects. TryRegister
 * fills one format table, which GetCodec reads. RegisterExtensions fills a per-extension list of
 * codecs plus a default codec per format; GetFormatOf, ValidateExtension, FindCodecForFile and
 * GetFirstAvailable read these. In both format tables the first codec stored for a format is kept,
 * and lookups that hand out a codec return its Instance() rather than the stored object.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageCodecRegistry
{
	/// <summary>
	/// Adds the codec only if fileFormat has none yet and returns whether it did. A second call for
	/// the same format returns false and keeps the first codec.
	/// </summary>
	public static bool TryRegister(ImageFormat2 fileFormat, DirectoryBase codec)
	{
		if (codec == null)
		{
			throw new ArgumentNullException("codec");
		}
		bool flag = !registeredCodecs.ContainsKey(fileFormat);
		if (flag)
		{
			registeredCodecs[fileFormat] = codec;
		}
		return flag;
	}

	public static DirectoryBase GetCodec(ImageFormat2 fileFormat)
	{
		DirectoryBase result;
		bool flag = registeredCodecs.TryGetValue(fileFormat, out result);
		if (flag)
		{
			return result.Instance();
		}
		return null;
	}

	/// <summary>
	/// Matches by exact runtime type against the defaults set by RegisterExtensions, not
	/// TryRegister's table. A null codec or an unmatched type gives Unknown.
	/// </summary>
	public static ImageFormat2 GetFormatOf(DirectoryBase imageCodec)
	{
		bool flag = imageCodec == null;
		ImageFormat2 result;
		if (flag)
		{
			result = ImageFormat2.Unknown;
		}
		else
		{
			// Every reader of extensionCodecs or defaultCodecs makes this call first; keep it
			// ahead of the lookup.
			ProviderRegistry.HasEntries();
			Type type = imageCodec.GetType();
			foreach (KeyValuePair<ImageFormat2, DirectoryBase> keyValuePair in defaultCodecs)
			{
				bool flag2 = type == keyValuePair.Value.GetType();
				if (flag2)
				{
					return keyValuePair.Key;
				}
			}
			result = ImageFormat2.Unknown;
		}
		return result;
	}

	/// <summary>
	/// Acts only when the codec's full type name starts with SelneNo and the path has an extension
	/// beyond the dot, so ".png" becomes "png". An extension with no codecs passes. An extension
	/// whose codecs all differ in type from the given codec throws ArgumentException.
	/// </summary>
	public static void ValidateExtension(string path, DirectoryBase imageCodecAssociatedToPath)
	{
		bool flag = !imageCodecAssociatedToPath.GetType().FullName.StartsWith("SelneNo");
		if (!flag)
		{
			string extension = System.IO.Path.GetExtension(path).Trim().ToLower();
			bool flag2 = extension.Length < 2;
			if (!flag2)
			{
				string text = extension.Substring(1);
				ProviderRegistry.HasEntries();
				bool flag3 = !extensionCodecs.ContainsKey(text);
				if (!flag3)
				{
					foreach (DirectoryBase imageCodec in extensionCodecs[text])
					{
						bool flag4 = imageCodec.GetType() == imageCodecAssociatedToPath.GetType();
						if (flag4)
						{
							return;
						}
					}
					throw new ArgumentException(string.Concat(new string[]
					{
						"Codec is already registered for file extension '",
						text,
						"'. Please update your code so that it uses only one codec: typically ImageCodec.Png, ImageCodec.Bmp or ImageCodec.Jpeg."
					}));
				}
			}
		}
	}

	/// <summary>
	/// Returns null, meaning no codec is chosen, when the image's full type name doesn't start with
	/// SelneNo, when the path lacks an extension, or when the extension has no codecs.
	/// </summary>
	public static DirectoryBase FindCodecForFile(string path, BindingSource imageToBeSaved)
	{
		DecodeContext decodeContext = imageToBeSaved as DecodeContext;
		bool flag = decodeContext != null && decodeContext.HasBackgroundColor();
		Type type = imageToBeSaved.GetType();
		bool flag2 = !type.FullName.StartsWith("SelneNo");
		if (flag2)
		{
			return null;
		}
		string extension = System.IO.Path.GetExtension(path).Trim().ToLower();
		bool flag3 = extension.Length < 2;
		if (flag3)
		{
			return null;
		}
		string text = extension.Substring(1);
		string text2 = type.Name.ToLowerInvariant();
		// For example, saving to x.png an image whose lower-cased type name starts with "png", or
		// contains "png" from its second character, returns null unless the image has a background
		// colour.
		bool flag4 = text2.StartsWith(text) || text2.IndexOf(text) == 1;
		if (flag4)
		{
			if (!flag)
			{
				return null;
			}
		}
		ProviderRegistry.HasEntries();
		bool flag6 = text.Length == 0 || !extensionCodecs.ContainsKey(text);
		if (flag6)
		{
			return null;
		}
		List<DirectoryBase> list = extensionCodecs[text];
		// A codec whose name stem matches the image type also yields null unless a background
		// colour is set. Otherwise a new instance of the extension's first codec is returned.
		foreach (DirectoryBase imageCodec in list)
		{
			bool flag7 = ImageCodecRegistry.MatchesImageType(imageCodec, type);
			if (flag7 && !flag)
			{
				return null;
			}
		}
		return list[0].Instance();
	}

	/// <summary>
	/// mimeType is lower-cased and split on commas and semicolons, and each trimmed piece becomes
	/// an extension key. A codec given twice for one key is added twice to that key's list, and
	/// only the first codec for a format becomes its default.
	/// </summary>
	internal static void RegisterExtensions(string mimeType, DirectoryBase codec, ImageFormat2 fileFormat)
	{
		mimeType = mimeType.Trim().ToLower();
		bool flag = string.IsNullOrEmpty(mimeType);
		if (flag)
		{
			throw new ArgumentException("Mime type cannot be empty.", "mimeType");
		}
		bool flag2 = codec == null;
		if (flag2)
		{
			throw new ArgumentNullException("codec");
		}
		bool flag3 = !defaultCodecs.ContainsKey(fileFormat);
		if (flag3)
		{
			defaultCodecs[fileFormat] = codec;
		}
		foreach (string text in mimeType.Split(new char[]
		{
			',',
			';'
		}))
		{
			string text2 = text.Trim();
			bool flag4 = extensionCodecs.ContainsKey(text2);
			if (flag4)
			{
				extensionCodecs[text2].Add(codec);
			}
			else
			{
				List<DirectoryBase> list = new List<DirectoryBase>(1);
				list.Add(codec);
				extensionCodecs[text2] = list;
			}
		}
	}

	internal static DirectoryBase GetDefaultCodec()
	{
		return ImageCodecRegistry.GetFirstAvailable(new ImageFormat2[]
		{
			ImageFormat2.Png,
			ImageFormat2.Bmp,
			ImageFormat2.Jpeg
		});
	}

	/// <summary>
	/// Tries the formats in the given order and returns an instance of the first one with a default
	/// codec; GetDefaultCodec passes Png, then Bmp, then Jpeg. If none is found, it throws
	/// ArgumentException.
	/// </summary>
	internal static DirectoryBase GetFirstAvailable(ImageFormat2[] codecsOrder)
	{
		ProviderRegistry.HasEntries();
		foreach (ImageFormat2 fileFormat in codecsOrder)
		{
			DirectoryBase result;
			bool flag = defaultCodecs.TryGetValue(fileFormat, out result);
			if (flag)
			{
				return result.Instance();
			}
		}
		throw new ArgumentException("There is no suitable codec to process.", "codecsOrder");
	}

	/// <summary>
	/// Drops the last 5 characters of the image type name and the last 7 of the codec type name,
	/// then compares the stems ordinally; for example, names of 8 and 10 characters both leave
	/// 3-character stems. Shorter names make Substring throw.
	/// </summary>
	private static bool MatchesImageType(DirectoryBase codec, Type type)
	{
		string text = type.Name;
		text = text.Substring(0, text.Length - 5);
		string text2 = codec.GetType().Name;
		text2 = text2.Substring(0, text2.Length - 7);
		return text.Equals(text2);
	}

	private static readonly Dictionary<string, List<DirectoryBase>> extensionCodecs = new Dictionary<string, List<DirectoryBase>>();

	private static readonly Dictionary<ImageFormat2, DirectoryBase> defaultCodecs = new Dictionary<ImageFormat2, DirectoryBase>();

	private static readonly Dictionary<ImageFormat2, DirectoryBase> registeredCodecs = new Dictionary<ImageFormat2, DirectoryBase>();
}
