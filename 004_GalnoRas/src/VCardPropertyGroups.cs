/*
 * Groups vCard property names into named record sets and finds the set a given property belongs
 * to. PropertiesByRecordSet links each record set name to its array of property names.
 * FindRecordSetName searches those arrays for an exact match. No property name appears in more
 * than one array, so each name maps to at most one set.
 */
using System;
using System.Collections.Generic;

internal static class VCardPropertyGroups
{
    /// <summary>
    /// Index 5 repeats index 4, so the dictionary below skips index 5. A duplicate key in the
    /// initializer would throw.
    /// </summary>
    public static readonly String[] RecordSetNames = new String[]
    {
        "GENERALRECORDSET",
        "IDENTIFICATIONRECORDSET",
        "DELIVERYADDRESSINGRECORDSET",
        "COMMUNICATIONRECORDSET",
        "GEOGRAPHICALRECORDSET",
        "GEOGRAPHICALRECORDSET",
        "ORGANIZATIONALRECORDSET",
        "EXPLANATORYRECORDSET",
        "SECURITYRECORDSET",
        "CALENDARRECORDSET"
    };


    private static readonly string[] GeneralProperties = new String[] { "BEGIN", "END", "SOURCE", "NAME", "KIND", "XML", "PROFILE" };

    
    private static readonly string[] IdentificationProperties = new String[] { "FN", "N", "NICKNAME", "PHOTO", "BDAY", "ANNIVERSARY", "GENDER" };

    
    private static readonly string[] DeliveryAddressingProperties = new String[] { "ADR", "LABEL" };

    
    private static readonly string[] CommunicationProperties = new String[] { "TEL", "EMAIL", "MAILER", "IMPP", "LANG" };

    
    private static readonly string[] GeographicalProperties = new String[] { "TZ", "GEO" };

    
    private static readonly string[] OrganizationalProperties = new String[] { "TITLE", "ROLE", "LOGO", "AGENT", "ORG", "MEMBER", "RELATED" };

    
    private static readonly string[] ExplanatoryProperties = new String[] { "CATEGORIES", "NOTE", "PRODID", "REV", "SORT-STRING", "SOUND", "UID", "CLIENTPIDMAP", "URL", "VERSION" };

    
    private static readonly string[] SecurityProperties = new String[] { "CLASS", "KEY" };

    
    private static readonly string[] CalendarProperties = new String[] { "FBURL", "CALADRURI", "CALURI" };

    
    /// <summary>
    /// Keys come from RecordSetNames by index, so changing that array's order changes which names
    /// these property arrays are filed under.
    /// </summary>
    private static readonly Dictionary<string, string[]> PropertiesByRecordSet = new Dictionary<string, string[]>
    {                                     
        { VCardPropertyGroups.RecordSetNames[0], GeneralProperties }, //GENERALRECORDSET
        { VCardPropertyGroups.RecordSetNames[1], IdentificationProperties }, //IDENTIFICATIONRECORDSET
        { VCardPropertyGroups.RecordSetNames[2], DeliveryAddressingProperties }, //DELIVERYADDRESSINGRECORDSET
        { VCardPropertyGroups.RecordSetNames[3], CommunicationProperties }, //COMMUNICATIONRECORDSET
        { VCardPropertyGroups.RecordSetNames[4], GeographicalProperties }, //GEOGRAPHICALRECORDSET
        { VCardPropertyGroups.RecordSetNames[6], OrganizationalProperties }, //ORGANIZATIONALRECORDSET
        { VCardPropertyGroups.RecordSetNames[7], ExplanatoryProperties }, //EXPLANATORYRECORDSET
        { VCardPropertyGroups.RecordSetNames[8], SecurityProperties }, //SECURITYRECORDSET
        { VCardPropertyGroups.RecordSetNames[9], CalendarProperties } //CALENDARRECORDSET
    };

    /// <summary>
    /// The search is a linear scan using case-sensitive ordinal equality: "TEL" returns
    /// "COMMUNICATIONRECORDSET", while "tel", an unknown name or null returns null.
    /// </summary>
    public static string FindRecordSetName(String name)
    {
        foreach (KeyValuePair<string, string[]> record in VCardPropertyGroups.PropertiesByRecordSet)
        {
            var recordTags = record.Value;
            for (int i = 0; i < recordTags.Length; i++)
            {
                if (recordTags[i] == name)
                {
                    return record.Key;
                }
            }
        }

        return null;
    }
}
