using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Contains file header.
/// </summary>
internal sealed class BatchRecord
{
    /// <summary>
    /// Hash of omr template.
    /// </summary>
    [JsonProperty("hash")]
    internal string Hash;

    /// <summary>
    /// List of batch id's.
    /// </summary>
    [JsonProperty("batch_ids")]
    internal List<string> BatchIds;

    /// <summary>
    /// Omr template text.
    /// </summary>
    [JsonProperty("omr_template")]
    internal string OmrTemplate;
}
