/*
 * Translates between mail-merge setting strings and enum values in both directions. Each Parse
 * method compares its input against looked-up strings with ordinal, case-sensitive equality and
 * returns a fallback value for unmatched input. Where a value has two spellings, the Format
 * methods take a flag that chooses between them. Parse accepts either spelling, so output written
 * with either flag setting reads back to the same value. Some strings, such as those behind Email
 * and Fax, are shared between enums. ParseValue and FormatValue use a single name/code table that
 * the static constructor builds once instead.
 */
using System;
using System.Runtime.CompilerServices;
using ZenbeMex.Settings;

/// <summary>Provides conversion methods between MsWord types and string representations of the types.</summary>
/// <remarks>This helper class maps MsWord file format strings to the well known ZenbeMex enums. If a string
/// value can't be found in the map the default value for the enum is returned. Additionally it must be ensured
/// that the ZenbeMex enums are in synch with the MsWord file format strings.</remarks>
internal static class MailMergeEnumMapper
{
    /// <summary>
    /// Maps thirty names to the codes 0 through 29, one code per name. The table is filled in the
    /// static constructor and only read afterwards.
    /// </summary>
    private static readonly NameCodeTable valueMap;

    static MailMergeEnumMapper()
    {
        valueMap = new NameCodeTable();
        valueMap.Add(StringTable2.Lookup(-2076678055), 0);
        valueMap.Add(StringTable2.Lookup(-2076817504), 1);
        valueMap.Add(StringTable2.Lookup(-2076817437), 2);
        valueMap.Add(StringTable2.Lookup(-2076817908), 3);
        valueMap.Add(StringTable2.Lookup(-2076817874), 4);
        valueMap.Add(StringTable2.Lookup(-2076817848), 5);
        valueMap.Add(StringTable2.Lookup(-2076817465), 6);
        valueMap.Add(StringTable2.Lookup(-2076678079), 7);
        valueMap.Add(StringTable2.Lookup(-2076783062), 8);
        valueMap.Add(StringTable2.Lookup(-2076804797), 9);
        valueMap.Add(StringTable2.Lookup(-2076804755), 10);
        valueMap.Add(StringTable2.Lookup(-2076782236), 11);
        valueMap.Add(StringTable2.Lookup(-2076804730), 12);
        valueMap.Add(StringTable2.Lookup(-2076804691), 13);
        valueMap.Add(StringTable2.Lookup(-2076804659), 14);
        valueMap.Add(StringTable2.Lookup(-2076678031), 15);
        valueMap.Add(StringTable2.Lookup(-2076678044), 16);
        valueMap.Add(StringTable2.Lookup(-2076678007), 17);
        valueMap.Add(StringTable2.Lookup(-2076677960), 18);
        valueMap.Add(StringTable2.Lookup(-2076677975), 19);
        valueMap.Add(StringTable2.Lookup(-2076677924), 20);
        valueMap.Add(StringTable2.Lookup(-2076817802), 21);
        valueMap.Add(StringTable2.Lookup(-2076817757), 22);
        valueMap.Add(StringTable2.Lookup(-2076817723), 23);
        valueMap.Add(StringTable2.Lookup(-2076804840), 24);
        valueMap.Add(StringTable2.Lookup(-2076817778), 25);
        valueMap.Add(StringTable2.Lookup(-2076677939), 26);
        valueMap.Add(StringTable2.Lookup(-2076677919), 27);
        valueMap.Add(StringTable2.Lookup(-2076677370), 28);
        valueMap.Add(StringTable2.Lookup(-2076779003), 29);
    }

    /// <summary>MailMergeMainDocumentType: converts from string in MSWord format to Aspose type.</summary>
    internal static MailMergeMainDocumentType ParseMainDocumentType(string d)
    {
        // Checks run in order and the first match wins. Unmatched input, including null, falls
        // back to FormLetters, the same value that the two form-letter spellings produce.
        if (d == StringTable2.Lookup(-2076677322))
        {
            return MailMergeMainDocumentType.Catalog;
        }

        if (d == StringTable2.Lookup(-2076802056))
        {
            return MailMergeMainDocumentType.Email;
        }

        if (d == StringTable2.Lookup(-2076677344))
        {
            return MailMergeMainDocumentType.Envelopes;
        }

        if (d == StringTable2.Lookup(-2076677296))
        {
            return MailMergeMainDocumentType.Fax;
        }

        if (d == StringTable2.Lookup(-2076677298) || d == StringTable2.Lookup(-2076677252))
        {
            return MailMergeMainDocumentType.FormLetters;
        }

        if (d == StringTable2.Lookup(-2076677279) || d == StringTable2.Lookup(-2076677227))
        {
            return MailMergeMainDocumentType.MailingLabels;
        }

        return MailMergeMainDocumentType.FormLetters;
    }

    /// <summary>MailMergeMainDocumentType: converts from Aspose type to string in MSWord format.</summary>
    internal static string FormatMainDocumentType(MailMergeMainDocumentType d, bool e)
    {
        // The flag picks between the two spellings that ParseMainDocumentType accepts for
        // FormLetters and MailingLabels; the other values have one spelling. Any value not listed,
        // such as an integer cast to the enum, throws InvalidOperationException instead of
        // returning text.
        switch (d)
        {
            case MailMergeMainDocumentType.Catalog:
                {
                    return StringTable2.Lookup(-2076677322);
                }

            case MailMergeMainDocumentType.Email:
                {
                    return StringTable2.Lookup(-2076802056);
                }

            case MailMergeMainDocumentType.Envelopes:
                {
                    return StringTable2.Lookup(-2076677344);
                }

            case MailMergeMainDocumentType.Fax:
                {
                    return StringTable2.Lookup(-2076677296);
                }

            case MailMergeMainDocumentType.FormLetters:
                {
                    return e ? StringTable2.Lookup(-2076677298) : StringTable2.Lookup(-2076677252);
                }

            case MailMergeMainDocumentType.MailingLabels:
                {
                    return e ? StringTable2.Lookup(-2076677279) : StringTable2.Lookup(-2076677227);
                }
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076677192));
    }

    /// <summary>MailMergeDestination: converts from string in MSWord format to Aspose type.</summary>
    internal static MailMergeDestination ParseDestination(string d)
    {
        // Unmatched input falls back to NewDocument, so an absent or unknown destination reads the
        // same as either new-document spelling.
        if (d == StringTable2.Lookup(-2076677173) || d == StringTable2.Lookup(-2076677127))
        {
            return MailMergeDestination.NewDocument;
        }

        if (d == StringTable2.Lookup(-2076677138))
        {
            return MailMergeDestination.Printer;
        }

        if (d == StringTable2.Lookup(-2076802056))
        {
            return MailMergeDestination.Email;
        }

        if (d == StringTable2.Lookup(-2076677296))
        {
            return MailMergeDestination.Fax;
        }

        return MailMergeDestination.NewDocument;
    }

    /// <summary>MailMergeDestination: converts from Aspose type to string in MSWord format.</summary>
    internal static string FormatDestination(MailMergeDestination d, bool e)
    {
        // The member whose underlying value is 0 writes as an empty string before the switch is
        // reached. Values not in the switch also give an empty string rather than throwing.
        if ((int)d == 0)
        {
            return string.Empty;
        }

        switch (d)
        {
            case MailMergeDestination.NewDocument:
                {
                    return e ? StringTable2.Lookup(-2076677173) : StringTable2.Lookup(-2076677127);
                }

            case MailMergeDestination.Printer:
                {
                    return StringTable2.Lookup(-2076677138);
                }

            case MailMergeDestination.Email:
                {
                    return StringTable2.Lookup(-2076802056);
                }

            case MailMergeDestination.Fax:
                {
                    return StringTable2.Lookup(-2076677296);
                }
        }

        return string.Empty;
    }

    /// <summary>MailMergeDataType: converts from string in MSWord format to Aspose type.</summary>
    internal static MailMergeDataType ParseDataType(string d)
    {
        // Each data type has two accepted spellings. Anything else maps to None, and passing None
        // to FormatDataType throws.
        if (d == StringTable2.Lookup(-2076677623) || d == StringTable2.Lookup(-2076305053))
        {
            return MailMergeDataType.Database;
        }

        if (d == StringTable2.Lookup(-2076677628) || d == StringTable2.Lookup(-2076677577))
        {
            return MailMergeDataType.Native;
        }

        if (d == StringTable2.Lookup(-2076677588) || d == StringTable2.Lookup(-2076677543))
        {
            return MailMergeDataType.Odbc;
        }

        if (d == StringTable2.Lookup(-2076274230) || d == StringTable2.Lookup(-2076677566))
        {
            return MailMergeDataType.Query;
        }

        if (d == StringTable2.Lookup(-2076305023) || d == StringTable2.Lookup(-2076677546))
        {
            return MailMergeDataType.Spreadsheet;
        }

        if (d == StringTable2.Lookup(-2076677608) || d == StringTable2.Lookup(-2076297909))
        {
            return MailMergeDataType.TextFile;
        }

        return MailMergeDataType.None;
    }

    /// <summary>MailMergeDataType: converts from Aspose type to string in MSWord format.</summary>
    internal static string FormatDataType(MailMergeDataType d, bool e)
    {
        // With the flag set, Database and TextFile return the second string of their Parse pair,
        // while the other types return the first. The flag therefore does not pick the same
        // position for every type.
        switch (d)
        {
            case MailMergeDataType.Database:
                {
                    return e ? StringTable2.Lookup(-2076305053) : StringTable2.Lookup(-2076677623);
                }

            case MailMergeDataType.Native:
                {
                    return e ? StringTable2.Lookup(-2076677628) : StringTable2.Lookup(-2076677577);
                }

            case MailMergeDataType.Odbc:
                {
                    return e ? StringTable2.Lookup(-2076677588) : StringTable2.Lookup(-2076677543);
                }

            case MailMergeDataType.Query:
                {
                    return e ? StringTable2.Lookup(-2076274230) : StringTable2.Lookup(-2076677566);
                }

            case MailMergeDataType.Spreadsheet:
                {
                    return e ? StringTable2.Lookup(-2076305023) : StringTable2.Lookup(-2076677546);
                }

            case MailMergeDataType.TextFile:
                {
                    return e ? StringTable2.Lookup(-2076297909) : StringTable2.Lookup(-2076677608);
                }
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076677511));
    }

    /// <summary>OdsoDataSourceType: converts from string in MSWord format to Aspose type.</summary>
    internal static OdsoDataSourceType ParseDataSourceType(string d)
    {
        // Named types are tried first. The Database string here is the same one that
        // FormatDataType writes for Database when its flag is set.
        if (d == StringTable2.Lookup(-2076677482))
        {
            return OdsoDataSourceType.AddressBook;
        }

        if (d == StringTable2.Lookup(-2076305053))
        {
            return OdsoDataSourceType.Database;
        }

        if (d == StringTable2.Lookup(-2076677500))
        {
            return OdsoDataSourceType.Document1;
        }

        if (d == StringTable2.Lookup(-2076677452))
        {
            return OdsoDataSourceType.Document2;
        }

        if (d == StringTable2.Lookup(-2076802056))
        {
            return OdsoDataSourceType.Email;
        }

        if (d == StringTable2.Lookup(-2076407597))
        {
            return OdsoDataSourceType.Legacy;
        }

        if (d == StringTable2.Lookup(-2076677468))
        {
            return OdsoDataSourceType.Master;
        }

        if (d == StringTable2.Lookup(-2076677628))
        {
            return OdsoDataSourceType.Native;
        }

        if (d == StringTable2.Lookup(-2076721033))
        {
            return OdsoDataSourceType.Text;
        }

        // Any other text goes through NumberFormatter3.ParseInteger, and int.MinValue is treated
        // as no number. Other results are cast directly, so a result of 3 becomes
        // (OdsoDataSourceType)3 whether or not a member has that value. This reads back the
        // integer form that FormatDataSourceType writes when its flag is false.
        int e = NumberFormatter3.ParseInteger(d);

        if (e != int.MinValue)
        {
            return (OdsoDataSourceType)e;
        }

        return OdsoDataSourceType.None;
    }

    /// <summary>OdsoDataSourceType: converts from Aspose type to string in MSWord format.</summary>
    internal static string FormatDataSourceType(OdsoDataSourceType d, bool e)
    {
        // None always writes as an empty string. With the flag set, named types write their string
        // and any other value writes empty text. With the flag cleared, every value other than
        // None writes its integer.
        if (d == OdsoDataSourceType.None)
        {
            return string.Empty;
        }

        if (e)
        {
            switch (d)
            {
                case OdsoDataSourceType.AddressBook:
                    {
                        return StringTable2.Lookup(-2076677482);
                    }

                case OdsoDataSourceType.Database:
                    {
                        return StringTable2.Lookup(-2076305053);
                    }

                case OdsoDataSourceType.Document1:
                    {
                        return StringTable2.Lookup(-2076677500);
                    }

                case OdsoDataSourceType.Document2:
                    {
                        return StringTable2.Lookup(-2076677452);
                    }

                case OdsoDataSourceType.Email:
                    {
                        return StringTable2.Lookup(-2076802056);
                    }

                case OdsoDataSourceType.Legacy:
                    {
                        return StringTable2.Lookup(-2076407597);
                    }

                case OdsoDataSourceType.Master:
                    {
                        return StringTable2.Lookup(-2076677468);
                    }

                case OdsoDataSourceType.Native:
                    {
                        return StringTable2.Lookup(-2076677628);
                    }

                case OdsoDataSourceType.Text:
                    {
                        return StringTable2.Lookup(-2076721033);
                    }
            }

            return string.Empty;
        }

        // The integer form is written whether or not the value is named. For example, Database
        // becomes its underlying number as text.
        return ((int)d).ToString();
    }

    /// <summary>OdsoFieldMappingType: converts from string in MSWord format to Aspose type.</summary>
    internal static OdsoFieldMappingType ParseFieldMappingType(string d)
    {
        // Two spellings give Column; every other input, listed or not, gives Null.
        if (d == StringTable2.Lookup(-2076677417) || d == StringTable2.Lookup(-2076677440))
        {
            return OdsoFieldMappingType.Column;
        }

        if (d == StringTable2.Lookup(-2076897377)
            || d == StringTable2.Lookup(-2076677392)
            || d == StringTable2.Lookup(-2076428197)
            || d == StringTable2.Lookup(-2076677404)
            || d == StringTable2.Lookup(-2076676841))
        {
            return OdsoFieldMappingType.Null;
        }

        return OdsoFieldMappingType.Null;
    }

    /// <summary>OdsoFieldMappingType: converts from Aspose type to string in MSWord format.</summary>
    internal static string FormatFieldMappingType(OdsoFieldMappingType d, bool e)
    {
        // Null returns before the switch, so only Column yields a non-empty string from this
        // method.
        if (d == OdsoFieldMappingType.Null)
        {
            return string.Empty;
        }

        switch (d)
        {
            case OdsoFieldMappingType.Column:
                {
                    return e ? StringTable2.Lookup(-2076677417) : StringTable2.Lookup(-2076677440);
                }

            case OdsoFieldMappingType.Null:
                {
                    return StringTable2.Lookup(-2076897377);
                }
        }

        return string.Empty;
    }

    /// <summary>Converts a string to a lookup key using the value map.</summary>
    internal static LookupKey ParseValue(string d)
    {
        // Names not found in the table get -1 as the fallback, so callers can receive a LookupKey
        // of -1 that may match no member.
        return (LookupKey)valueMap.GetCodeOr(d, -1);
    }

    /// <summary>Converts an enumerated value to a string.</summary>
    internal static string FormatValue(LookupKey d)
    {
        // Codes outside the table, including the -1 that ParseValue produces, give the
        // empty-string fallback.
        return valueMap.GetNameOr((int)d, string.Empty);
    }
}
