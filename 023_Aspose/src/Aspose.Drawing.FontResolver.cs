/*
 * Turns a font descriptor into a Font2 in three stages. It first tries two named fallback fonts
 * chosen from the pitch and family packed into descriptor.N. Next it scans the store returned by
 * PayloadBuffer.GetInstance, and then the system store, for an entry whose classification bytes
 * fit those flags. Each stage returns the first non-null font it finds.
 */
using System.Drawing;

internal static class FontResolver
	{
		public static Font2 ResolveFont(FontFinder finder, FontDescriptor2 descriptor)
		{
			Font2 font = FontResolver.ResolveGenericFont(descriptor);
			if (font != null)
			{
				return font;
			}
			// The store from PayloadBuffer is searched before the system store, so a match there
			// wins even when a system font would also fit.
			return FontResolver.FindMatchingFont((FontListStore)PayloadBuffer.GetInstance(), descriptor) ?? FontResolver.FindMatchingFont(SystemFonts.d(), descriptor);
		}

		private static Font2 ResolveGenericFont(FontDescriptor2 descriptor)
		{
			Font2 font = null;
			uUZ pitch;
			CU7 family;
			FontStyle style = FontStyleResolver2.ine(descriptor);
			FontListStore store = SystemFonts.d();
			PackedFlags flags = new PackedFlags(descriptor.N);
			pitch = flags.GetMode();
			family = flags.GetKind();
			// The first named font is tried for variable pitch with family DontCare or Swiss, or
			// for default pitch with family DontCare.
			bool useFirstFallback = (pitch == uUZ.Variable && (family == CU7.DontCare || family == CU7.Swiss))
				|| (pitch == uUZ.Default && family == CU7.DontCare);
			if (useFirstFallback)
			{
				font = store.qmiFv(ResourceStrings.GetString(-1405742568), style);
				if (font != null)
				{
					return font;
				}
			}
			// Roman with variable or default pitch gets a second named font. This check still runs
			// when the first lookup returned null.
			if (pitch == uUZ.Variable || pitch == uUZ.Default)
			{
				if (family == CU7.Roman)
				{
					font = store.qmiFv(ResourceStrings.GetString(-1405742493), style);
					if (font != null)
					{
						return font;
					}
				}
			}
			return null;
		}

		private static Font2 FindMatchingFont(FontListStore store, FontDescriptor2 descriptor)
		{
			Font2 font = null;
			FontStyle style = FontStyleResolver2.ine(descriptor);
			PackedFlags flags = new PackedFlags(descriptor.N);
			uUZ pitch = flags.GetMode();
			foreach (Fg entry in store.qmiFd())
			{
				byte[] classification = entry.igq();
				// Entries are classified from their byte array: byte 3 equal to 9 counts as
				// monospaced, and byte 1 equal to 11, 12 or 13 counts as sans serif. Any other
				// byte 1 value except 1 counts as serif.
				bool isMonospaced = classification[3] == 9;
				bool isSansSerif = classification[1] == 11 || classification[1] == 12 || classification[1] == 13;
				bool isSerif = !isSansSerif && !(classification[1] == 1);
				bool pitchMatches = pitch == uUZ.Default
					|| (pitch == uUZ.Fixed && isMonospaced)
					|| (pitch == uUZ.Variable && !isMonospaced);
				bool matches;
				switch (flags.GetKind())
				{
					case CU7.DontCare:
						matches = pitchMatches;
						break;
					case CU7.Roman:
						matches = isSerif && pitchMatches;
						break;
					case CU7.Swiss:
						matches = isSansSerif && pitchMatches;
						break;
					case CU7.Modern:
						// Modern ignores the requested pitch and accepts any monospaced entry.
						matches = isMonospaced;
						break;
					case CU7.Script:
						matches = classification[0] == 3 && pitchMatches;
						break;
					case CU7.Decorative:
						matches = classification[0] == 4 && pitchMatches;
						break;
					default:
						matches = false;
						break;
				}
				if (matches)
				{
					font = store.qmiFd(entry.d(), style);
				}
				// A matching entry can still yield null from the lookup; the scan then moves on to
				// the next entry.
				if (font != null)
				{
					return font;
				}
			}
			// When no entry yields a font, the store's style-only lookup gives the final answer,
			// and that answer may be null.
			return store.qmiFd(style);
		}
	}
