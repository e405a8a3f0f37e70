using System;
using ZenbeMex.Properties;

/// <summary>
/// Processes RTF custom document properties. 
/// </summary>
internal sealed class CustomPropertyReader : ControlWordHandler
{
    internal CustomPropertyReader(ParserContext options)
        : base(options)
    {
    }

    /// <summary>
    /// Start tag processing.
    /// </summary>
    internal override void OnBeginProperty()
    {
        // A pending property is saved when a cdkp element begins.
        switch (cbxk().coze())
        {
            case NodeKind4.cdkp:
                SaveProperty();
                break;
        }
    }

    /// <summary>
    /// End tag processing.
    /// </summary>
    internal override void OnEndProperty()
    {
        switch (cbxk().coze())
        {
            case NodeKind4.cdkp:
                SaveProperty();
                break;
        }
    }

    /// <summary>
    /// Convert property type word to the ZenbeMex.Properties.PropertyType.
    /// </summary>
    internal override void ReadPropertyType(ByteBuffer3 reader)
    {
        switch (reader.dzop())
        {
            case "proptype":
                int type = reader.dzoz();
                int propType = StyleNameTables.ParsePropertyType(type.ToString());
                // int.MinValue means the type word was not recognised. In that case the previous
                // propertyType is kept.
                if (propType != int.MinValue)
                    propertyType = (PropertyType) propType;
                break;
        }
    }

    /// <summary>
    /// Read custom property content.
    /// </summary>
    internal override void ReadPropertyPart(ByteBuffer3 reader)
    {
        // A new cdkq part first saves the previous property, so each name starts a new record.
        // cdkr and cdks only fill fields of the current one.
        switch (cbxk().coze())
        {
            case NodeKind4.cdkq:
                SaveProperty();
                propertyName = reader.dzoy();
                break;
            case NodeKind4.cdkr:
                propertyValue = reader.dzoy();
                break;
            case NodeKind4.cdks:
                linkSource = reader.dzoy();
                break;
        }
    }

    /// <summary>
    /// Save captured document property to the builder result.
    /// </summary>
    private void SaveProperty()
    {
        // Without a valid name nothing is stored. The return also skips the reset below, so the
        // value and link stay pending.
        if (!StringHelper.IsValid(propertyName))
            return;

        CustomDocumentProperties customProps = ColorProvider.cysg().CustomDocumentProperties;
        DocumentProperty prop = null;

        switch (propertyType)
        {
            case PropertyType.Number:
                int number = NumberFormatter3.dxhg(propertyValue);
                // int.MinValue marks a failed parse, and no property is added then.
                if (number != int.MinValue)
                    prop = customProps.fhin(propertyName, number);
                break;
            case PropertyType.Double:
                double value = NumberFormatter3.ParseDouble(propertyValue);
                // A second parse depends on the current decimal separator. With '.', commas are
                // removed first, so "1,234.5" is read as "1234.5". With ',', dxhc parses the value
                // again.
                if (double.IsNaN(value))
                {
                    char decimalSeparator = NumberFormatter3.dxhg();
                    if (decimalSeparator == '.')
                        value = NumberFormatter3.dxhc(propertyValue.Replace(",", string.Empty));
                    if (decimalSeparator == ',')
                        value = NumberFormatter3.dxhc(propertyValue);
                }
                if (!double.IsNaN(value))
                    prop = customProps.fhin(propertyName, value);
                break;
            case PropertyType.DateTime:
                var date = NumberFormatter3.dxgr(propertyValue);
                if (date != DateTime.MinValue)
                {
                    // Twelve hours are added, so a date parsed at midnight is stored at 12:00 on
                    // the same day.
                    date += TimeSpan.FromHours(12);
                    prop = customProps.fhin(propertyName, date);
                }
                break;
            case PropertyType.Boolean:
                // Any value other than the exact string "false" becomes true, including null and
                // "False".
                prop = customProps.fhin(propertyName, propertyValue != "false");
                break;
            case PropertyType.String:
                // A missing value is stored as an empty string.
                prop = customProps.fhin(propertyName, propertyValue ?? string.Empty);
                break;
        }

        if (StringHelper.IsValid(linkSource) && prop != null)
            prop.fhij(linkSource);

        // Reset so the next property starts empty. None of the cases above handles
        // PropertyType.Other.
        propertyName = null;
        propertyValue = null;
        linkSource = null;
        propertyType = PropertyType.Other;
    }

    /// <summary>
    /// Quickly determines if the specified control word is important.
    /// </summary>
    internal override ControlWordHandler FilterState(ControlWord word)
    {
        // Only the three property-part words are routed here. Every other word gets null.
        switch (word.coze())
        {
            case NodeKind4.cdkq:
            case NodeKind4.cdkr:
            case NodeKind4.cdks:
                return this;
        }

        return null;
    }

    private string propertyName;
    private string propertyValue;
    private string linkSource;

    private PropertyType propertyType;
}
