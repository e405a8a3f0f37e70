/*
 * Caches font families loaded through NativeFontCollection, keyed by MD5 hash for in-memory data
 * and by full path for files. Each load snapshots the families a collection already holds, adds
 * the data, and keeps only the families that newly appear; null means nothing new and is never
 * cached. When a collection rejects a file, the file is retried as encoded data if its first four
 * bytes match a stored marker. LoadDirectory walks folders through LoadFromFile, and ClearCaches
 * disposes every collection and starts over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

internal static class FontFamilyCache {

	/// <summary>
	/// Taken by ClearCaches and both loaders, so a collection is never extended while another of
	/// these calls reads it.
	/// </summary>
	private static object syncRoot;

	private static Dictionary<string, NativeFontCollection> collectionsByPath;

	/// <summary>
	/// One shared collection receives every byte array, so its families accumulate across calls.
	/// </summary>
	private static NativeFontCollection memoryCollection;

	private static Dictionary<string, List<FontFamily>> familiesByHash;

	private static Dictionary<string, List<FontFamily>> familiesByPath;

	static FontFamilyCache() {
		FontFamilyCache.syncRoot = new object();
		FontFamilyCache.collectionsByPath = new Dictionary<string, NativeFontCollection>();
		FontFamilyCache.memoryCollection = new NativeFontCollection();
		FontFamilyCache.familiesByHash = new Dictionary<string, List<FontFamily>>();
		FontFamilyCache.familiesByPath = new Dictionary<string, List<FontFamily>>();
	}

	public static void ClearCaches() {
		lock (FontFamilyCache.syncRoot) {
			foreach (NativeFontCollection current in FontFamilyCache.collectionsByPath.Values) {
				current.Dispose();
			}
			FontFamilyCache.collectionsByPath = new Dictionary<string, NativeFontCollection>();
			FontFamilyCache.memoryCollection.Dispose();
			FontFamilyCache.memoryCollection = new NativeFontCollection();
			FontFamilyCache.familiesByHash = new Dictionary<string, List<FontFamily>>();
			FontFamilyCache.familiesByPath = new Dictionary<string, List<FontFamily>>();
		}
	}

	public static List<FontFamily> LoadFromBytes(byte[] data) {
		string hash = null;
		// The hash is computed outside the lock, so identical bytes reach the cached list without
		// touching the collection.
		using (MD5 md5 = MD5.Create()) {
			hash = Convert.ToBase64String(md5.ComputeHash(data));
		}
		List<FontFamily> result;
		lock (FontFamilyCache.syncRoot) {
			if (FontFamilyCache.familiesByHash.ContainsKey(hash)) {
				result = FontFamilyCache.familiesByHash[hash];
			} else {
				// The private copy is pinned only for the duration of the add call, so the
				// caller's array is never pinned.
				byte[] array = new byte[data.Length];
				Buffer.BlockCopy(data, 0, array, 0, data.Length);
				// Cloned so the baseline stays fixed while the collection grows.
				FontFamily[] knownFamilies = (FontFamily[])FontFamilyCache.memoryCollection.d().Clone();
				GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
				try {
					FontFamilyCache.memoryCollection.d(gCHandle.AddrOfPinnedObject(), array.Length);
				} finally {
					gCHandle.Free();
				}
				List<FontFamily> list = FontFamilyCache.GetNewFamilies(knownFamilies, FontFamilyCache.memoryCollection.d());
				// A null result is not stored, so the same bytes are added again on the next call.
				if (list != null) {
					FontFamilyCache.familiesByHash.Add(hash, list);
				}
				result = list;
			}
		}
		return result;
	}

	public static List<FontFamily> LoadFromFile(string path) {
		// Normalizing lets relative and absolute spellings of one file share a cache entry.
		string fullPath = Path.GetFullPath(path);
		List<FontFamily> result;
		lock (FontFamilyCache.syncRoot) {
			if (FontFamilyCache.familiesByPath.ContainsKey(fullPath)) {
				result = FontFamilyCache.familiesByPath[fullPath];
			} else {
				FontFamily[] knownFamilies = new FontFamily[0];
				NativeFontCollection collection;
				// A collection can exist without a family list when an earlier load found nothing
				// new; its current families then become the baseline.
				if (FontFamilyCache.collectionsByPath.ContainsKey(fullPath)) {
					collection = FontFamilyCache.collectionsByPath[fullPath];
					knownFamilies = (FontFamily[])collection.d().Clone();
				} else {
					collection = new NativeFontCollection();
					try {
						collection.d(fullPath);
						FontFamilyCache.collectionsByPath.Add(fullPath, collection);
					} catch (FileNotFoundException) {
						if (File.Exists(fullPath)) {
							byte[] array = null;
							using (FileStream fileStream = File.OpenRead(fullPath)) {
								array = new byte[fileStream.Length];
								fileStream.Read(array, 0, array.Length);
								fileStream.Close();
							}
							if (array != null && array.Length >= 4 && Encoding.UTF8.GetString(array, 0, 4) == ResourceCache.Lookup(596698563)) {
								byte[] decoded = FontDataDecoder.d(array);
								GCHandle gCHandle = GCHandle.Alloc(decoded, GCHandleType.Pinned);
								try {
									collection.d(gCHandle.AddrOfPinnedObject(), decoded.Length);
									FontFamilyCache.collectionsByPath.Add(fullPath, collection);
								} catch (FileNotFoundException) {
								} finally {
									gCHandle.Free();
								}
							}
						}
					}
				}
				List<FontFamily> list = FontFamilyCache.GetNewFamilies(knownFamilies, collection.d());
				if (!FontFamilyCache.collectionsByPath.ContainsKey(fullPath)) {
					collection.Dispose();
				}
				if (list != null) {
					FontFamilyCache.familiesByPath.Add(fullPath, list);
				}
				result = list;
			}
		}
		return result;
	}

	public static FontFamily FindMatchingFamily(DataSource3 source) {
		FontFamily result;
		// Reads only collections already loaded by path, under the lock, and the key must match
		// the stored full path exactly. It returns the first family offering the requested style,
		// or null.
		lock (FontFamilyCache.syncRoot) {
			if (!string.IsNullOrEmpty(source.n()) && FontFamilyCache.collectionsByPath.ContainsKey(source.n())) {
				FontFamily[] array = FontFamilyCache.collectionsByPath[source.n()].d();
				for (int i = 0; i < array.Length; i++) {
					FontFamily fontFamily = array[i];
					if (fontFamily.IsStyleAvailable(source.mjg())) {
						result = fontFamily;
						return result;
					}
				}
			}
			result = null;
			return result;
		}
	}

	/// <summary>
	/// Results are keyed by full file path, and files that yield no new families are left out.
	/// </summary>
	public static Dictionary<string, List<FontFamily>> LoadDirectory(string path, bool recursive) {
		Dictionary<string, List<FontFamily>> dictionary = new Dictionary<string, List<FontFamily>>();
		FontFamilyCache.CollectDirectory(path, recursive, dictionary);
		return dictionary;
	}

	private static void CollectDirectory(string path, bool recursive, Dictionary<string, List<FontFamily>> families) {
		string[] files = Directory.GetFiles(path);
		for (int i = 0; i < files.Length; i++) {
			string fileName = files[i];
			string fullPath = Path.GetFullPath(fileName);
			List<FontFamily> list = FontFamilyCache.LoadFromFile(fullPath);
			// A file cached earlier returns its stored list, and ContainsKey keeps duplicate paths
			// from throwing.
			if (list != null && !families.ContainsKey(fullPath)) {
				families.Add(fullPath, list);
			}
		}
		// Subfolders are searched depth first, and all of them fill the same dictionary.
		if (recursive) {
			string[] directories = Directory.GetDirectories(path);
			for (int i = 0; i < directories.Length; i++) {
				string directory = directories[i];
				FontFamilyCache.CollectDirectory(directory, recursive, families);
			}
		}
	}

	/// <summary>
	/// Decides by count alone: equal lengths return null. Otherwise it returns every family missing
	/// from the baseline; for example, 3 known and 5 current families return the 2 new ones.
	/// </summary>
	private static List<FontFamily> GetNewFamilies(FontFamily[] knownFamilies, FontFamily[] allFamilies) {
		List<FontFamily> result;
		if (knownFamilies.Length == allFamilies.Length) {
			result = null;
		} else {
			List<FontFamily> list = new List<FontFamily>();
			FontFamily[] array = allFamilies;
			for (int i = 0; i < array.Length; i++) {
				FontFamily fontFamily = array[i];
				if (!FontFamilyCache.ContainsFamily(knownFamilies, fontFamily)) {
					list.Add(fontFamily);
				}
			}
			result = list;
		}
		return result;
	}

	/// <summary>
	/// Linear search with FontFamily.Equals, so the diff costs one comparison per known family for
	/// each current family.
	/// </summary>
	private static bool ContainsFamily(FontFamily[] families, FontFamily family) {
		FontFamily[] array = families;
		for (int i = 0; i < array.Length; i++) {
			FontFamily other = array[i];
			if (family.Equals(other)) {
				return true;
			}
		}
		return false;
	}
}
