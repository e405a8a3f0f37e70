/*
 * Adapts a user font callback to the internal dly provider. CreateProvider wraps InvokeFontSource
 * as the dly.dlz delegate. InvokeFontSource calls the callback with the parameters stored at
 * construction and wraps each returned font in a FontDataHandle.
 */
using System;

/// <summary>
/// Custom font source class invokes CustomFontHandler delegate specified
/// by user with fontHandlerParams parameter to get loaded fonts.
/// </summary>
internal sealed class CustomFontProvider
{
    private readonly object[] fontHandlerParams;
    private readonly SelneNo.CustomFontSource customFontHandler;

    public CustomFontProvider(SelneNo.CustomFontSource fontHandler, params Object[] fontHandlerParams)
    {
        customFontHandler = fontHandler;
        this.fontHandlerParams = fontHandlerParams;
    }

    internal dly CreateProvider()
    {
        return new dly(new dly.dlz(InvokeFontSource), fontHandlerParams);
    }

    /// <summary>
    /// The parameters argument is ignored; null comes back when no callback is set or it returns
    /// null, and any failure becomes a LoaderException carrying only the original message.
    /// </summary>
    internal FontDataHandle[] InvokeFontSource(object[] parameters)
    {
        if (customFontHandler != null)
        {
            try
            {
                SelneNo.CustomFontHandler.CustomFontData[] customFonts = customFontHandler.Invoke(fontHandlerParams);

                if (customFonts != null)
                {
                    return Array.ConvertAll<SelneNo.CustomFontHandler.CustomFontData, FontDataHandle>(customFonts, delegate(SelneNo.CustomFontHandler.CustomFontData fontData)
                    {
                        return new FontDataHandle(fontData.FontData, true);
                    });
                }
            }
            catch (Exception ex)
            {
                throw new LoaderException(StringTable.GetString(1523011908) + ex.Message);
            }
        }

        return null;
    }
}
