/*
 * Serializes the writer's metadata properties to indented JSON, either to a stream or to a file
 * path. Both overloads build identical settings. A contract resolver drops the InterpretedValue,
 * Descriptor and Tags members of MetadataProperty. Reference-loop handling skips back references
 * instead of throwing. The whole JSON text is built in memory before anything is written, so a
 * serialization failure leaves the target untouched.
 */
using GalnoRas.Metadata.Common;
using Newtonsoft.Json;
using System.IO;
internal sealed class MetadataJsonExporter : MetadataWriterBase
{
    internal override void Save(Stream stream)
    {
        PropertyRuleContractResolver resolver = new PropertyRuleContractResolver();
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.InterpretedValue) });
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.Descriptor) });
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.Tags) });
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = resolver;
        // With Ignore, a member that refers back to an object already being serialized is left out
        // instead of raising a self-referencing loop error.
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        string json = JsonConvert.SerializeObject(GetProperties(), Formatting.Indented, settings);
        // StreamWriter defaults to UTF-8 without a BOM, and Close also closes the caller's stream.
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(json);
        writer.Close();
    }
    internal override void Save(string filePath)
    {
        PropertyRuleContractResolver resolver = new PropertyRuleContractResolver();
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.InterpretedValue) });
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.Descriptor) });
        resolver.IgnoreProperties(typeof(MetadataProperty), new string[] { nameof(MetadataProperty.Tags) });
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = resolver;
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        string json = JsonConvert.SerializeObject(GetProperties(), Formatting.Indented, settings);
        // WriteAllText creates the file or overwrites an existing one, in UTF-8 without a BOM.
        File.WriteAllText(filePath, json);
    }
}
