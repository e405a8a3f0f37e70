/*
 * Moves document properties between an Aspose.Cells workbook and a SpreadsheetPackage in both
 * directions. CreatePackage reads built-in, custom and content-type properties from the wrapped
 * workbook into a new package, capping it at five entries when built-in properties are not
 * requested. ApplyToWorkbook empties all three workbook collections and refills them from a
 * package, writing into a built-in property when one with that name exists and the types agree,
 * and adding a custom property otherwise. Both methods read the same wrapper and the flag given to
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Cells;
using Aspose.Cells.Properties;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;

internal sealed class SpreadsheetPackageBuilder
{
    private readonly WorkbookDocument2 wrapper;
    /// <summary>
    /// When false, CreatePackage stops adding properties once five are in the package and copies no
    /// content-type properties.
    /// </summary>
    private readonly bool includeBuiltIn;

    public SpreadsheetPackageBuilder(WorkbookDocument2 wrapperObject, bool includeBuiltInProps)
    {
        this.wrapper = wrapperObject;
        this.includeBuiltIn = includeBuiltInProps;
    }

    public SpreadsheetPackage CreatePackage()
    {
        var builtin = this.wrapper.GetValue().BuiltInDocumentProperties;
        var customDocumentProperties = this.wrapper.GetValue().CustomDocumentProperties;
        var contentTypeProperties = this.wrapper.GetContentTypeProperties();
        var metadata = new SpreadsheetPackage();
        for (int i = 0; i < builtin.Count; i++)
        {
            // The cap counts entries from both loops together, so five built-in properties leave
            // no room for custom ones.
            if (!this.includeBuiltIn && metadata.Count >= 5)
            {
                break;
            }

            DocumentProperty item = builtin[i];
            // Properties with generated names are skipped, and a name already in the package keeps
            // its first value.
            if (item.IsGeneratedName)
            {
                continue;
            }

            if (metadata.Contains(item.Name))
            {
                continue;
            }

            object value = item.Value;
            metadata.SetValue(item.Name, value);
        }

        // Custom properties get no duplicate-name check; each is passed to SetValue as read.
        foreach (DocumentProperty entry in customDocumentProperties)
        {
            if (!this.includeBuiltIn && metadata.Count >= 5)
            {
                break;
            }

            object value = entry.Value;
            metadata.SetValue(entry.Name, value);
        }

        // Without the flag this list stays empty, yet an empty content-type package is still
        // attached.
        var contentTypeList = new List<ContentTypeProperty>();
        if (this.includeBuiltIn)
        {
            foreach (ContentTypeProperty contentType in contentTypeProperties)
            {
                contentTypeList.Add(contentType);
            }
        }

        var control = new SpreadsheetPropertyConverter();
        var convertedProperies = control.ConvertAll(contentTypeList.ToArray());
        metadata.ContentTypeProperties = new SpreadsheetContentTypePackage(convertedProperies);
        return metadata;
    }

    public bool ApplyToWorkbook(SpreadsheetPackage metadata)
    {
        if (metadata == null)
        {
            throw new ArgumentNullException("metadata");
        }

        var builtin = this.wrapper.GetValue().BuiltInDocumentProperties;
        var customDocumentProperties = this.wrapper.GetValue().CustomDocumentProperties;
        CustomDocumentPropertyCollection cd = customDocumentProperties;
        var contentTypeProperties = this.wrapper.GetContentTypeProperties();
        // All existing built-in, custom and content-type properties are cleared first, so anything
        // the package does not carry is gone from the workbook.
        builtin.Clear();
        cd.Clear();
        contentTypeProperties.Clear();
        // For these two file formats the Category built-in is given empty text when the package
        // has no Category entry.
        if ((this.wrapper.GetValue().FileFormat == (FileFormatType)22) || (this.wrapper.GetValue().FileFormat == FileFormatType.Excel97To2003))
        {
            if (!metadata.Contains("Category"))
            {
                builtin["Category"].Value = string.Empty;
            }
        }

        foreach (var entry in metadata)
        {
            var descriptor = entry.Value;
            if (descriptor == null)
            {
                continue;
            }

            // Content-type values are written from ContentTypeProperties after this loop, not
            // here.
            if (descriptor.RawValue is SpreadsheetContentTypePackage)
            {
                continue;
            }

            DocumentProperty builtindoc = builtin[entry.Name];
            PropertyType? builtintype = builtindoc == null ? null : (PropertyType?)builtindoc.Type;
            // A name found among the built-ins is handled only here: the value is written when its
            // metadata type matches the built-in type and is otherwise dropped, never reaching the
            // custom collection; a null lookup leads to the custom path below.
            if (builtintype != null)
            {
                switch (builtintype)
                {
                    case PropertyType.DateTime:
                        if (descriptor.Type != MetadataPropertyType.DateTime)
                        {
                            continue;
                        }

                        var datevalue = descriptor.ToStruct<System.DateTime>();
                        if (datevalue == null)
                        {
                            continue;
                        }

                        // Dates are marked UTC without shifting the clock value, so a local 10:00
                        // is stored as 10:00 UTC.
                        builtindoc.Value = this.ConvertedToUtc(datevalue.Value);
                        continue;
                    case PropertyType.Double:
                        if (descriptor.Type != MetadataPropertyType.Double)
                        {
                            continue;
                        }

                        var doublevalue = descriptor.ToStruct<double>();
                        if (doublevalue == null)
                        {
                            continue;
                        }

                        builtindoc.Value = doublevalue.Value;
                        continue;
                    case PropertyType.Number:
                        if (descriptor.Type != MetadataPropertyType.Integer)
                        {
                            continue;
                        }

                        var intvalue = descriptor.ToStruct<int>();
                        if (intvalue == null)
                        {
                            continue;
                        }

                        builtindoc.Value = intvalue.Value;
                        continue;
                    case PropertyType.String:
                        if (descriptor.Type != MetadataPropertyType.String)
                        {
                            continue;
                        }

                        // String values are written without the null check the struct conversions
                        // get.
                        builtindoc.Value = descriptor.ToClass<string>();
                        continue;
                    case PropertyType.Boolean:
                        if (descriptor.Type != MetadataPropertyType.Boolean)
                        {
                            continue;
                        }

                        var boolvalue = descriptor.ToStruct<bool>();
                        if (boolvalue == null)
                        {
                            continue;
                        }

                        builtindoc.Value = boolvalue.Value;
                        continue;
                    case PropertyType.Blob:
                        if (descriptor.Type != MetadataPropertyType.ByteArray)
                        {
                            continue;
                        }

                        var bytevalue = descriptor.ToArray<byte>();
                        if (bytevalue == null)
                        {
                            continue;
                        }

                        builtindoc.Value = bytevalue;
                        continue;
                }

                continue;
            }

            // Names with no built-in become custom properties of the matching type, and null
            // conversions are skipped.
            switch (descriptor.Type)
            {
                case MetadataPropertyType.Boolean:
                    var boolValue = descriptor.ToStruct<bool>();
                    if (boolValue != null)
                    {
                        cd.Add(entry.Name, boolValue.Value);
                    }

                    continue;
                case MetadataPropertyType.DateTime:
                    var dateValue = descriptor.ToStruct<DateTime>();
                    if (dateValue != null)
                    {
                        cd.Add(entry.Name, dateValue.Value);
                    }

                    continue;
                case MetadataPropertyType.Double:
                    var doubleValue = descriptor.ToStruct<double>();
                    if (doubleValue != null)
                    {
                        cd.Add(entry.Name, doubleValue.Value);
                    }

                    continue;
                case MetadataPropertyType.Integer:
                    var intValue = descriptor.ToStruct<int>();
                    if (intValue != null)
                    {
                        cd.Add(entry.Name, intValue.Value);
                    }

                    continue;
                case MetadataPropertyType.String:
                    cd.Add(entry.Name, descriptor.ToClass<string>());
                    continue;
            }

            // Metadata types with no case above are stored as their ToString text.
            cd.Add(entry.Name, descriptor.ToString());
        }

        // Content-type properties are recreated from the package with string values and their
        // recorded property type.
        foreach (SpreadsheetContentTypeProperty contentProp in metadata.ContentTypeProperties.ToList())
        {
            contentTypeProperties.Add(contentProp.Name, contentProp.Value.ToClass<string>(), contentProp.SpreadsheetPropertyType);
        }

        // Returns true whenever it finishes; failures surface as exceptions, not as false.
        return true;
    }

    private DateTime ConvertedToUtc(DateTime date)
    {
        DateTime dd = date;
        return DateTime.SpecifyKind(dd, DateTimeKind.Utc);
    }
}
