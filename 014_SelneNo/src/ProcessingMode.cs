/*
 * Wraps an integer mode, which is the only member serialized to JSON, and offers three shared
 * instances for modes 1, 2 and 3.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ProcessingMode
{
    [JsonProperty]
    private int mode;

    public ProcessingMode(int mode)
    {
        this.mode = mode;
    }

    public static readonly ProcessingMode Mode1 = new ProcessingMode(1);
    public static readonly ProcessingMode Mode2 = new ProcessingMode(2);
    public static readonly ProcessingMode Mode3 = new ProcessingMode(3);

    public int GetMode() => this.mode;
}
