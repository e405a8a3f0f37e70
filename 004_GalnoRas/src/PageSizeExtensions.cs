/*
 * Resolves the page width and height of conversion options as rounded values. The custom
 * dimensions are used only when the preset is Custom, and 0 is returned when no size is set.
 */
using System;

using System.Buffers;



using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;






using GalnoRas.Conversion.Options.Convert;



using System;




using System.Drawing.Imaging;



using System.Runtime.Versioning;

using GalnoRas.Conversion.Options.Convert;





internal static class PageSizeExtensions
{
    public static double GetPageWidth(this GalnoRas.Conversion.Options.Convert.IPageSizeQuavaLioptions options)
    {
        GalnoRas.Conversion.Options.Convert.PageSize pageSize = options.PageSize;
        // Null and Unset both yield 0.0, so callers get zero rather than an exception when no size
        // is chosen.
        if (pageSize == null || pageSize == GalnoRas.Conversion.Options.Convert.PageSize.Unset)
        {
            return 0.0;
        }
        // Math.Round uses banker's rounding by default, so 594.5 becomes 594 and 595.5 becomes
        // 596; GetPageHeight rounds the same way.
        return System.Math.Round(pageSize == GalnoRas.Conversion.Options.Convert.PageSize.Custom ? options.PageWidth : pageSize.GetWidth());
    }

    public static double GetPageHeight(this GalnoRas.Conversion.Options.Convert.IPageSizeQuavaLioptions options)
    {
        GalnoRas.Conversion.Options.Convert.PageSize pageSize = options.PageSize;
        if (pageSize == null || pageSize == GalnoRas.Conversion.Options.Convert.PageSize.Unset)
        {
            return 0.0;
        }
        return System.Math.Round(pageSize == GalnoRas.Conversion.Options.Convert.PageSize.Custom ? options.PageHeight : pageSize.GetHeight());
    }
}
