using System;

using Aspose.Css.Model.Type;

internal sealed class PageOrientationConverter : EnumConverterBase<PageOrientation>
{
    /// <summary>Converts to string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <returns>The String representation of this CSS value.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override string ToString(PageOrientation valueToConvert)
    {
        switch (valueToConvert)
        {
            case PageOrientation.Auto:
                return @"auto";
            case PageOrientation.Landscape:
                return "landscape";
            case PageOrientation.Portrait:
                return "portrait";
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }

    /// <summary>Converts from string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <param name="newValue">The new PageOrientation.</param>
    /// <returns>True if parsed.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override bool TryParse(string valueToConvert, out PageOrientation newValue)
    {
        switch (valueToConvert.ToLower())
        {
            case "auto":
                newValue = PageOrientation.Auto;
                return true;
            case "landscape":
                newValue = PageOrientation.Landscape;
                return true;
            case "portrait":
                newValue = PageOrientation.Portrait;
                return true;
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }
}
