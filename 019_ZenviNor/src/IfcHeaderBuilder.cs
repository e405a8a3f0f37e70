/*
 * Assembles an IFC file header for a given schema version from three parts, each built by its own
 * helper: a file description, a file name record and a file schema. BuildHeader lists them in that
 * order. Every text comes from ResourceStrings2 except the timestamp and the schema identifier.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Header;
using System;
using System.Collections.Generic;
class IfcHeaderBuilder {
    internal IfcHeader BuildHeader(IfcVersion version) {
        IfcFileDescription ifcFileDescription = this.CreateFileDescription();
        IfcFileName ifcFileName = this.CreateFileName();
        IfcFileSchema ifcFileSchema = this.CreateFileSchema(version);
        return new IfcHeader(new List<IIfcHeaderItem>
        {
            ifcFileDescription,
            ifcFileName,
            ifcFileSchema
        });
    }
    private IfcFileDescription CreateFileDescription() {
        return new IfcFileDescription {
            Description = new IfcCollection<string>(typeof(string))
            {
                ResourceStrings2.GetString(-923338881)
            },
            ImplementationLevel = ResourceStrings2.GetString(-923338925)
        };
    }
    private IfcFileName CreateFileName() {
        // Uses local time from DateTime.Now, formatted with a resource format string, so each
        // build gets a fresh timestamp.
        DateTime dateTime = DateTime.Now;
        IfcFileName ifcFileName = new IfcFileName {
            Name = ResourceStrings2.GetString(-923288779),
            Timestamp = dateTime.ToString(ResourceStrings2.GetString(-923338919)),
            Author = new IfcCollection<string>(typeof(string))
            {
                ResourceStrings2.GetString(-923338975)
            },
            Organization = new IfcCollection<string>(typeof(string))
            {
                ResourceStrings2.GetString(-923338975)
            }
        };
        return ifcFileName;
    }
    private IfcFileSchema CreateFileSchema(IfcVersion version) {
        // The schema identifier is whatever version.ToString() returns, held as the collection's
        // only entry.
        return new IfcFileSchema {
            SchemaIdentifiers = new IfcCollection<string>(typeof(string))
            {
                version.ToString()
            }
        };
    }
}
