/*
 * Export settings serialized by Json.NET in opt-in mode, so only the marked fields are written;
 * strings default to empty and Tags to an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class ExportSettings4
{
    [JsonProperty] internal bool IsEnabled;

    [JsonProperty] internal bool IsVisible;

    [JsonProperty] internal bool IsLocked;

    [JsonProperty] internal string AssetPath = string.Empty;

    [JsonProperty] internal string OverrideBaseUrl = string.Empty;

    [JsonProperty] internal string Author = string.Empty;

    [JsonProperty] internal List<string> Tags = new List<string>();
}
