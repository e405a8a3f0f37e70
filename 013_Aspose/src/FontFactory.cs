/*
 * Builds fonts for text-run styles by resolving a font descriptor, loading its family into a
 * private font collection, and turning the style's height into a size in world units. Loaded
 * collections live in static caches that every call shares. The file-path cache means a font file
 * is added only once. The name list means a descriptor's font data is loaded only once per
 * lowercased cache name. If loading fails with an ArgumentException, LoadFontFamily returns null,
 * and CreateFontForStyle then falls back to the generic sans-serif family.
 */
using Aspose.Drawing;
using Aspose.Drawing.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class FontFactory
{
	/// <summary>
	/// Shared fallback collection, used when neither the file path nor the descriptor index has a
	/// cached collection; memory fonts loaded in that case go into this one collection.
	/// </summary>
	private static PrivateFontCollection microFontCollection = new PrivateFontCollection();

	/// <summary>
	/// Keyed by font file path when a collection is stored here, though lookups also try the
	/// descriptor index as a key.
	/// </summary>
	private static Dictionary<string, PrivateFontCollection> fontCache = new Dictionary<string, PrivateFontCollection>();
	/// <summary>
	/// Lowercased cache names whose font data has already been loaded; a name here skips all
	/// loading and just reuses the chosen collection.
	/// </summary>
	private static List<string> fontCacheNames = new List<string>();

	///<summary>
	/// Creates a font from the specified family name, size and style.
	///</summary>
	public static Font CreateFont(string familyName, float emSize, FontStyle style)
	{
		return new Font(familyName, emSize, style);
	}

	///<summary>
	/// Creates a font from the specified family name, size, style and graphics unit.
	///</summary>
	public static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit)
	{
		return new Font(familyName, emSize, style, unit);
	}

	private static FontFamily LoadFontFamily(FontDescriptor3 descriptor)
	{
		try
		{
			if (descriptor == null)
			{
				return null;
			}

			string name = descriptor.GetCacheName().ToLower();
			PrivateFontCollection collection = null;

			// Null when the source is not file-based, so the path lookup is skipped.
			FontFileSource cachedFileSource = descriptor.GetFontSource() as FontFileSource;

			if (cachedFileSource != null && fontCache.ContainsKey(cachedFileSource.GetFilePath()))
			{
				collection = fontCache[cachedFileSource.GetFilePath()];
			}
			else if (fontCache.ContainsKey(descriptor.GetIndex()))
			{
				collection = fontCache[descriptor.GetIndex()];
			}
			else
			{
				collection = microFontCollection;
			}

			if (!fontCacheNames.Contains(name) && descriptor.GetFontSource().IsAvailable())
			{
				var fontSource = descriptor.GetFontSource();

				if (fontSource is FontFileSource)
				{
					var fontSourceFile = (FontFileSource)fontSource;

					if (fontCache.ContainsKey(fontSourceFile.GetFilePath()))
					{
						collection = fontCache[fontSourceFile.GetFilePath()];
					}
					else
					{
						try
						{
							collection = new PrivateFontCollection();
							collection.AddFontFile(fontSourceFile.GetFilePath());
							fontCache.Add(fontSourceFile.GetFilePath(), collection);
						}
						catch (FileNotFoundException)
						{
							// Fallback when the collection cannot take the file by path: the whole
							// file is read into memory and added as a memory font if its header
							// matches.
							if (File.Exists(fontSourceFile.GetFilePath()))
							{
								byte[] arrFontData = null;
								using (FileStream fontStream = File.OpenRead(fontSourceFile.GetFilePath()))
								{
									arrFontData = new byte[fontStream.Length];
									fontStream.Read(arrFontData, 0, arrFontData.Length);
									fontStream.Close();
								}
								// Only data whose first four bytes, decoded as UTF-8, equal the
								// string-table entry is converted and loaded; any other data
								// leaves the collection empty and uncached.
								if (arrFontData != null && Encoding.UTF8.GetString(arrFontData, 0, 4) == StringTable.Get(2013320160))
								{
									byte[] arrEotFontData = CurveSmoother.Normalize(arrFontData);
									// Pinned so the buffer cannot move while the collection reads
									// it through a raw pointer. The cached collection is never
									// disposed, so the pin is kept unless the add fails.
									GCHandle handle = GCHandle.Alloc(arrEotFontData, GCHandleType.Pinned);

									try
									{
										collection.AddMemoryFont(handle.AddrOfPinnedObject(), arrEotFontData.Length);
										fontCache.Add(fontSourceFile.GetFilePath(), collection);
									}
									catch (FileNotFoundException)
									{
										// The not-found case is swallowed, so the path stays
										// uncached; any other failure frees the pin and
										// propagates.
										handle.Free();
									}
									catch
									{
										handle.Free();
										throw;
									}
								}
							}
						}
					}
				}
				else if (fontSource is MemoryFontSource)
				{
					// Memory fonts go into whichever collection was picked above and are not
					// cached by path, so the name list alone keeps them from loading twice.
					var fontSourceMemory = (MemoryFontSource)fontSource;
					byte[] arrFontData = fontSourceMemory.GetData();

					// Allocate some unmanaged memory for those bytes
					IntPtr pUnmanagedBytes = Marshal.AllocHGlobal(arrFontData.Length);

					try
					{
						// Copy those bytes into that unmanaged memory
						Marshal.Copy(arrFontData, 0, pUnmanagedBytes, arrFontData.Length);

						// Load the font from its location in unmanaged memory
						collection.AddMemoryFont(pUnmanagedBytes, arrFontData.Length);
					}
					catch
					{
						// Free the unmanaged memory only if loading fails; the collection keeps using it
						Marshal.FreeHGlobal(pUnmanagedBytes);
						throw;
					}
				}

				// Recorded even when no data was actually added, so later calls for this name go
				// straight to building the family.
				fontCacheNames.Add(name);
			}

			FontFamily family = new FontFamily(descriptor.GetName(), collection);

			return family;
		}
		catch (ArgumentException)
		{
			// Any ArgumentException from loading or building the family yields null rather than an
			// exception.
			return null;
		}
	}

	public static FontDescriptor3 ResolveFontSource(TextRunStyle style)
	{
		return FontSourceResolver.Resolve(style);
	}

	public static Font CreateFontForStyle(TextRunStyle style)
	{
		FontStyle fontStyle = GetFontStyle(style);

		// The descriptor may be null; its metrics then come from the loaded or fallback family
		// instead.
		FontDescriptor3 descriptor = FontSourceResolver.Resolve(style);

		FontFamily family = LoadFontFamily(descriptor);

		if (family == null)
		{
			family = FontFamily.GenericSansSerif;
		}

		float size = 0;
		int nEmHeight, nLineSpacing;
		// A positive height is scaled by em height over line spacing, with the descriptor's
		// metrics overriding the family's. For example, height 20 with em 2048 and spacing 2355
		// gives 40960 / 2355 ≈ 17.39.
		if (style.Height > 0)
		{
			int nHeight = style.Height;

			nEmHeight = family.GetEmHeight(fontStyle);
			nLineSpacing = family.GetLineSpacing(fontStyle);

			if (descriptor != null)
			{
				nEmHeight = descriptor.GetEmSquare();
				nLineSpacing = descriptor.GetLineSpacing();
			}

			size = (float)(nHeight * nEmHeight) / (float)nLineSpacing;
		}
		else
		{
			if (style.Height < 0)
			{
				// A negative height is used directly as the em size, so -12 gives 12.
				size = Math.Abs(style.Height);
			}
			else
			{
				// A zero height falls back to a fixed size of 16.
				size = 16;
			}
		}

		Font font = null;

		// If the family lacks the requested style, the font is built from the family name instead
		// of the family object.
		if (family.IsStyleAvailable(fontStyle))
		{
			font = new Font(family, size, fontStyle, GraphicsUnit.World, style.Charset);
		}
		else
		{
			font = new Font(family.Name, size, fontStyle, GraphicsUnit.World, style.Charset);
		}

		return font;
	}

	public static FontStyle GetFontStyle(TextRunStyle style)
	{
		var result = FontStyle.Regular;

		if (style.Italic != 0)
		{
			result |= FontStyle.Italic;
		}

		if (style.Strikeout != 0)
		{
			result |= FontStyle.Strikeout;
		}

		if (style.Underline != 0)
		{
			result |= FontStyle.Underline;
		}

		// Weights of 600 and above count as bold, so 700 is bold and 400 stays regular; the
		// italic, strikeout and underline flags apply for any nonzero value.
		if (style.Weight >= 600)
		{
			result |= FontStyle.Bold;
		}

		return result;
	}
}
