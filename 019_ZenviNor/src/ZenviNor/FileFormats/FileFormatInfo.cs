/*
 * Pairs a file format value with its metadata attribute and exposes a lazily built array of
 * extensions. A nested normalizer upper-cases extension strings.
 */
using System;

namespace ZenviNor.FileFormats
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public partial class FileFormatInfo
	{
		private readonly System.Lazy<string[]> extensions;

		private readonly FileFormatMetadataAttribute metadata;

		private readonly FileFormat format;

		public FileFormatMetadataAttribute Metadata
		{
			get
			{
				return this.metadata;
			}
		}

		public FileFormat Format
		{
			get
			{
				return this.format;
			}
		}

		public string[] Extensions
		{
			get
			{
				// The first read computes the array, and later reads return that same array, so
				// callers who change it affect every later caller.
				return this.extensions.Value;
			}
		}

		private string[] CreateExtensions()
		{
			return this.ResolveExtensions(this.Format, this.Metadata);
		}

		[System.Serializable]
		private sealed class ExtensionKeyNormalizer
		{
			public static Converter2<string, string> NormalizedCache;

			public static readonly FileFormatInfo.ExtensionKeyNormalizer Instance = new FileFormatInfo.ExtensionKeyNormalizer();

			internal string Normalize(string extension)
			{
				// Upper-casing uses the current culture, and a null extension throws.
				return extension.ToUpper();
			}
		}
	}
}
