using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Maps content-type properties between Aspose.Cells and this library's own type, keeping no state
/// between calls.
/// </summary>
internal sealed class SpreadsheetPropertyConverter
{
    #region Methods


    /// <summary>
    /// Converts <see cref="ContentTypeProperty"/> to <see cref="SpreadsheetContentTypeProperty"/>.
    /// </summary>
    /// <param name="property"><see cref="ContentTypeProperty"/> instance.</param>
    /// <returns><see cref="SpreadsheetContentTypeProperty"/> instance.</returns>
    public SpreadsheetContentTypeProperty Convert(Aspose.Cells.Properties.ContentTypeProperty property)
    {
        return new SpreadsheetContentTypeProperty(property.Name, property.Value, property.Type);
    }


    /// <summary>
    /// Converts <see cref="ContentTypeProperty"/>[] to <see cref="SpreadsheetContentTypeProperty"/>[].
    /// </summary>
    /// <param name="properties">Array of <see cref="ContentTypeProperty"/>.</param>
    /// <returns>Array of <see cref="SpreadsheetContentTypeProperty"/>.</returns>
    public SpreadsheetContentTypeProperty[] ConvertAll(Aspose.Cells.Properties.ContentTypeProperty[] properties)
    {
        var spreadsheetContentTypeProperties = new List<SpreadsheetContentTypeProperty>();
        // A null array throws here; an empty array gives an empty result.
        foreach (var contentTypeProperty in properties)
        {
            spreadsheetContentTypeProperties.Add(this.Convert(contentTypeProperty));
        }

        return spreadsheetContentTypeProperties.ToArray();
    }


    /// <summary>
    /// Sets value from <see cref="SpreadsheetContentTypeProperty"/> into <see cref="ContentTypeProperty"/>.
    /// </summary>
    /// <param name="other">Value of this object will be set into <paramref name="destination"/>.</param>
    /// <param name="destination">Value of <paramref name="other"/> object will be set into this object.</param>
    public void CopyTo(SpreadsheetContentTypeProperty other, Aspose.Cells.Properties.ContentTypeProperty destination)
    {
        // A null source leaves the destination untouched.
        if (other == null)
        {
            return;
        }

        destination.Name = other.Name;
        destination.Type = other.SpreadsheetPropertyType;
        
        // A null value keeps the destination's current value instead of clearing it.
        if (other.Value != null)
        {
            destination.Value = other.Value.ToClass<string>();
        }
    }


    #endregion
}
