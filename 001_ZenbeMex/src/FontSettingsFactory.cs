/*
 * Creates FontSettings in one of two ways. When either flag is set, it appends sources from the
 * font provider and the asset source to the settings' existing sources. When neither is set, it
 * points the settings at folders taken from the text info.
 */
using System.Linq;
using ZenbeMex.Fonts;

internal sealed class FontSettingsFactory {
    private readonly ITextInfo textInfo;
    private readonly IFontProvider fontProvider;
    private readonly AssetSource assetSource;

    public FontSettingsFactory(ITextInfo textInfo, IFontProvider fontProvider, AssetSource assetSource) {
        this.textInfo = textInfo;
        this.fontProvider = fontProvider;
        this.assetSource = assetSource;
    }

    internal ZenbeMex.Fonts.FontSettings CreateSettings(bool useProviderFonts, bool useAssetFonts) {
        ZenbeMex.Fonts.FontSettings settings = new ZenbeMex.Fonts.FontSettings();
        if (useProviderFonts | useAssetFonts) {
            AddFontSources(settings, useProviderFonts, useAssetFonts);
        }
        else {
            // With neither flag set, only the folders from textInfo.Features() are set and no
            // sources are added.
            settings.SetFontsFolders(textInfo.Features().ToArray(), true);
        }
        return settings;
    }

    private void AddFontSources(ZenbeMex.Fonts.FontSettings settings, bool useProviderFonts, bool useAssetFonts) {
        // A null source list is treated as empty. Asset sources are fetched first but placed last
        // in the combined array.
        FontSourceBase[] existing = settings.GetFontsSources() ?? System.Array.Empty<FontSourceBase>();
        FontSourceBase[] providerSources;
        FontSourceBase[] assetSources = useAssetFonts ? assetSource.eblh() : System.Array.Empty<FontSourceBase>();
        providerSources = useProviderFonts ? fontProvider.GetFontSources() : System.Array.Empty<FontSourceBase>();
        int total = existing.Length + assetSources.Length + providerSources.Length;
        // With no sources at all, the settings stay unchanged and the default font name is not
        // set.
        if (total == 0) {
            return;
        }
        // The order is existing, then provider, then asset sources. With 1, 2 and 3 of each, they
        // fill indexes 0, 1 to 2, and 3 to 5.
        FontSourceBase[] combined = new FontSourceBase[total];
        System.Array.Copy(existing, combined, existing.Length);
        System.Array.Copy(providerSources, 0, combined, existing.Length, providerSources.Length);
        System.Array.Copy(assetSources, 0, combined, existing.Length + providerSources.Length, assetSources.Length);
        settings.SetFontsSources(combined);
        // The default substitution font name is set only when provider fonts are used.
        if (useProviderFonts) {
            settings.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = StringTable.cgza(1246910313);
        }
    }
}
