/*
 * Maps a detected object class name to DetectedObjectType. A case-insensitive enum name match
 * wins, then a lowercase alias lookup, and Other is the fallback for everything else, including
 * failed parses.
 */
using System;
using System.Collections.Generic;
using SelneNo.Masking.Options;

internal sealed class DetectedTypeParser
{
      private Dictionary<string, DetectedObjectType> aliases;

      public DetectedTypeParser()
      {
            this.InitializeAliases();
      }

      public DetectedObjectType ParseObjectType(string objectClass)
      {
            try
            {
                  DetectedObjectType detectedObjectType = (DetectedObjectType)Enum.Parse(typeof(DetectedObjectType), objectClass, true);
                  DetectedObjectType result;
                  // Enum.Parse also accepts numeric strings such as "42", which yield values with
                  // no named member; this check sends those to the alias lookup.
                  if (Enum.IsDefined(typeof(DetectedObjectType), detectedObjectType))
                  {
                        result = detectedObjectType;
                  }
                  else if (this.aliases.ContainsKey(objectClass.ToLowerInvariant()))
                  {
                        result = this.aliases[objectClass.ToLowerInvariant()];
                  }
                  else
                  {
                        result = DetectedObjectType.Other;
                  }
                  return result;
            }
            catch
            {
                  DetectedObjectType result;
                  // This path runs when parsing throws, for example on an unknown name.
                  // objectClass must not be null, since it is lowercased here as well.
                  if (this.aliases.ContainsKey(objectClass.ToLowerInvariant()))
                  {
                        result = this.aliases[objectClass.ToLowerInvariant()];
                  }
                  else
                  {
                        result = DetectedObjectType.Other;
                  }
                  return result;
            }
      }

      private void InitializeAliases()
      {
            this.aliases = new Dictionary<string, DetectedObjectType>();
            // Keys are compared with the lowercased input, so an alias matches only if it is
            // stored in lowercase.
            this.aliases.Add(StringTable.GetString(1522791534), DetectedObjectType.Human);
      }
}
