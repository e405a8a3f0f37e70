/*
 * Turns a QuavaLioptions object into page settings for HTML and MHT loading. ToPageInfo finds out
 * what the options carry by trying casts to the page size, margin and orientation interfaces. It
 * falls back to A4, zero margins and portrait for anything missing. ToHtmlLoadOptions stores the
 * resulting PageInfo whole, while ToMhtLoadOptions copies its width, height, orientation and
 * margin into the PageInfo the MHT options already own. Both also switch off font license
 * verification.
 */
using System;

using DraneZo;

using GalnoRas.Conversion.Options.Convert;
using PageOrientation = GalnoRas.Conversion.Options.Convert.PageOrientation;
using PageSize = GalnoRas.Conversion.Options.Convert.PageSize;

internal static class ConversionOptionsMapper
{
    public static HtmlLoadOptions ToHtmlLoadOptions(QuavaLioptions options)
    {
        HtmlLoadOptions loadOptions = new HtmlLoadOptions();
        loadOptions.DisableFontLicenseVerifications = true;
        loadOptions.PageLayoutOption = HtmlPageLayoutOption.SetImageWidthHeightForHtmlBaseElement;
        var target = loadOptions;
        target.PageInfo = ToPageInfo(options);
        return loadOptions;
    }

    public static MhtLoadOptions ToMhtLoadOptions(QuavaLioptions options)
    {
        var pageInfo = ToPageInfo(options);
        MhtLoadOptions loadOptions = new MhtLoadOptions();
        loadOptions.DisableFontLicenseVerifications = true;
        // Fields are copied one at a time into the existing PageInfo instead of replacing the
        // object, so anything else that instance holds is kept.
        loadOptions.PageInfo.Width = pageInfo.Width;
        loadOptions.PageInfo.Height = pageInfo.Height;
        loadOptions.PageInfo.IsLandscape = pageInfo.IsLandscape;
        loadOptions.PageInfo.Margin = pageInfo.Margin;
        return loadOptions;
    }

    public static PageInfo ToPageInfo(QuavaLioptions options)
    {
        IPageSizeQuavaLioptions sizeOptions = null;
        // A4 stays in force when the options lack the page size interface or report
        // PageSize.Unset.
        var pageSize = PageSize.A4;
        IPageSizeQuavaLioptions candidate;
        if ((candidate = options as IPageSizeQuavaLioptions) != null)
        {
            sizeOptions = candidate;
            if (sizeOptions != null && sizeOptions.PageSize != PageSize.Unset)
            {
                pageSize = sizeOptions.PageSize;
                // Custom is only a marker; the real size is built from the explicit PageWidth and
                // PageHeight.
                if (pageSize == PageSize.Custom)
                {
                    pageSize = PageSize.Create(sizeOptions.PageWidth, sizeOptions.PageHeight);
                }
            }
        }

        // Each side starts at zero and is overwritten only when the options supply a value, so
        // setting one side leaves the others at zero.
        MarginInfo margin = new MarginInfo(0, 0, 0, 0);
        IPageMarginQuavaLioptions marginOptions;
        if ((marginOptions = options as IPageMarginQuavaLioptions) != null)
        {
            if (marginOptions.MarginLeft.HasValue)
            {
                margin.Left = marginOptions.MarginLeft.Value;
            }

            if (marginOptions.MarginRight.HasValue)
            {
                margin.Right = marginOptions.MarginRight.Value;
            }

            if (marginOptions.MarginTop.HasValue)
            {
                margin.Top = marginOptions.MarginTop.Value;
            }

            if (marginOptions.MarginBottom.HasValue)
            {
                margin.Bottom = marginOptions.MarginBottom.Value;
            }
        }

        IPageOrientationQuavaLioptions orientationOptions;
        // Without the orientation interface, the size is used as it stands and reported as
        // portrait.
        if ((orientationOptions = options as IPageOrientationQuavaLioptions) == null)
        {
            return new PageInfo() { Width = pageSize.GetWidth(), Height = pageSize.GetHeight(), IsLandscape = false, Margin = margin, };
        }

        // Landscape swaps the two dimensions: a size 100 wide and 200 tall becomes 200 wide and
        // 100 tall, with IsLandscape true. Any other orientation keeps them.
        var width = orientationOptions.PageOrientation == PageOrientation.Landscape ? pageSize.GetHeight() : pageSize.GetWidth();
        var height = orientationOptions.PageOrientation == PageOrientation.Landscape ? pageSize.GetWidth() : pageSize.GetHeight();
        return new PageInfo() { Width = width, Height = height, IsLandscape = orientationOptions.PageOrientation == PageOrientation.Landscape, Margin = margin, };
    }
}
