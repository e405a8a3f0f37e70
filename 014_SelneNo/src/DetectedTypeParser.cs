/*
 * Turns a tag string into a DetectedObjectType by trying three steps in order: a case-insensitive
 * enum parse, then a lowercase alias table, then Other as the fallback.
 */
using SelneNo;
using SelneNo.Masking.Options;
using System;
using System.Collections.Generic;

internal sealed class DetectedTypeParser
{
    private Dictionary<string, DetectedObjectType> aliases;
    
    public DetectedTypeParser()
    {
        InitializeAliases();
    }
    
    public DetectedObjectType ParseObjectType(string tagValue)
    {
        DetectedObjectType detectedObjectType;
        try
        {
            DetectedObjectType objectType = (DetectedObjectType)Enum.Parse(typeof(DetectedObjectType), tagValue, true);
            // Enum.Parse also accepts numeric text, so "999" parses to an undefined value. This
            // check sends such input on to the alias lookup and then to Other.
            if (Enum.IsDefined(typeof(DetectedObjectType), objectType))
            {
                return objectType;
            }

            if (aliases.ContainsKey(tagValue.ToLowerInvariant()))
            {
                return aliases[tagValue.ToLowerInvariant()];
            }

            return DetectedObjectType.Other;

        }
        catch
        {
            // Reached when parsing fails. For example, "PERSON" is not an enum name, but its
            // lowercase form hits the "person" alias and yields Human.
            if (aliases.ContainsKey(tagValue.ToLowerInvariant()))
            {
                detectedObjectType = aliases[tagValue.ToLowerInvariant()];
            }
            else
            {
                detectedObjectType = DetectedObjectType.Other;
            }
        }
        return detectedObjectType;
    }

    private void InitializeAliases()
    {
        this.aliases = new Dictionary<string, DetectedObjectType>();
        this.aliases.Add("person", DetectedObjectType.Human);
    }
}
