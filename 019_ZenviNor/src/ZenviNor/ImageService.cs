/*
 * Routes image loading and saving through one process-wide IDocumentStore, which must be
 * registered with Initialize before any Load or Save call. Each of those calls throws
 * InvalidOperationException while no store is set. The file-name and stream overloads both forward
 * their arguments unchanged.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadEntities;
namespace ZenviNor
{
	internal static class ImageService
	{
		private static IDocumentStore store;
		public static bool IsInitialized()
		{
			return store != null;
		}
		/// <summary>
		/// Replaces any earlier store. Passing null makes IsInitialized false again, and the next
		/// Load or Save then throws.
		/// </summary>
		public static void Initialize(IDocumentStore xrefLoader)
		{
			store = xrefLoader;
		}
		public static BlockContext Load(string fullFileName, IndexHolder4 options)
		{
			if (store == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-922958368));
			}
			return store.Load(fullFileName, options);
		}
		public static BlockContext Load(Stream stream, IndexHolder4 options)
		{
			if (store == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-922958368));
			}
			return store.Load(stream, options);
		}
		public static void Save(RasterCodec2 xrefBlock, string fullFileName, RenderParams loadOptions)
		{
			if (store == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-922958368));
			}
			store.Save(xrefBlock, fullFileName, loadOptions);
		}
		public static void Save(RasterCodec2 xrefBlock, Stream stream, RenderParams loadOptions)
		{
			if (store == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-922958368));
			}
			store.Save(xrefBlock, stream, loadOptions);
		}
	}
}
