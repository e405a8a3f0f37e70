using Newtonsoft.Json;

/// <summary>
/// Adds scoring fields, serialized after the base fields by the Order values.
/// </summary>
internal sealed class AnswerScore : BubbleData
{
    /// <summary>
    /// Positive boolean.
    /// </summary>
    [JsonProperty("IsPositive", Order = 5)]
    internal bool IsPositive { get; set; }

    /// <summary>
    /// Score.
    /// </summary>
    [JsonProperty("Score", Order = 6)]
    internal int Score { get; set; }
}
