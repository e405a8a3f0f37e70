/*
 * Derives a font-size factor from font metrics. ScaleFontSize multiplies a size by the font's
 * scale divided by its cached max level, or else by its stride, and ComputeScale returns size over
 * that scaled size. The max level for each font name lives in a static dictionary that all callers
 * share, and it is read and filled under a lock.
 */
#pragma warning disable
#pragma warning disable

internal static class FontScaling {

	private static System.Collections.Generic.Dictionary<string, short> maxLevelCache = new System.Collections.Generic.Dictionary<string, short>();

	internal static float ComputeScale(TextLayout5 layout, double size) {
		float n = (float)(size / ScaleFontSize(layout, size, true));
		return n;
	}

	internal static float ScaleFontSize(TextLayout5 layout, double size, bool useMetrics) {
		string[] reducedFonts = new string[] { ResourceStrings2.GetString(-923310637), ResourceStrings2.GetString(-923310681), ResourceStrings2.GetString(-923310678), ResourceStrings2.GetString(-923310659), ResourceStrings2.GetString(-923310706) };
		string[] levelExcludedFonts = new string[] { ResourceStrings2.GetString(-923310703), ResourceStrings2.GetString(-923310748), ResourceStrings2.GetString(-923310744) };
		string[] unscaledFonts = new string[] { ResourceStrings2.GetString(-923310726) };
		TextFont2 font = new TextFont2(1f, FontStyle3.Regular, layout);
		short maxLevel;
		// Fallback factor, kept when metrics are off, when the font is in the unscaled list, or
		// when neither max level nor stride is usable. A size of 10 then becomes about 13.85, and
		// ComputeScale gives about 0.722.
		double scale = 1.38504159450531;
		if (useMetrics) {
			if (System.Array.IndexOf<string>(unscaledFonts, layout.GetPrimaryName()) < 0) {
				if (maxLevelCache == null) {
					maxLevelCache = new System.Collections.Generic.Dictionary<string, short>();
				}
				lock (maxLevelCache) {
					if (maxLevelCache.ContainsKey(font.GetFontName())) {
						maxLevel = maxLevelCache[font.GetFontName()];
					} else {
						maxLevel = font.GetFont().GetMaxLevel(ResourceStrings2.GetString(-923310775));
						maxLevelCache[font.GetFontName()] = maxLevel;
					}
				}
				// Max level is preferred unless it is zero or below or the font is in the excluded
				// list; the stride path skips a zero stride, so there is no division by zero.
				if (maxLevel > 0 && System.Array.IndexOf<string>(levelExcludedFonts, layout.GetPrimaryName()) < 0) {
					scale = (double)font.GetFont().GetScale() / (double)maxLevel;
				} else if (font.GetFont().GetStride() != 0) {
					scale = (double)font.GetFont().GetScale() / (double)font.GetFont().GetStride();
				}
			}
			// This list is matched against the lower-cased name, unlike the other two, and a match
			// shrinks the size by the float value nearest 0.9.
			if (System.Array.IndexOf<string>(reducedFonts, layout.GetPrimaryName().ToLower()) >= 0) {
				size *= 0.8999999761581421;
			}
		}
		return (float)(size * scale);
	}
}
