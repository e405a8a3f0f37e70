/*
 * Holds serializable image options: a title, input and output streams, a tag, an enabled flag and
 * an embed kind. Every property is opted into JSON.
 */
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ImageOptions2
{
    private string title;
    private Stream inputStream;
    private Stream outputStream;
    private string tag;
    private bool isEnabled;
    private EmbedKind options;

    /// <summary>
    /// Title and InputStream can be assigned only from inside the assembly. The other properties
    /// are publicly settable.
    /// </summary>
    [JsonProperty]
    public string Title { get => title; internal set => title = value; }

    [JsonProperty]
    public Stream InputStream { get => inputStream; internal set => inputStream = value; }

    [JsonProperty]
    public Stream OutputStream { get => this.outputStream; set => this.outputStream = value; }

    [JsonProperty]
    public string Tag { get => this.tag; set => this.tag = value; }

    [JsonProperty]
    public bool IsEnabled { get => this.isEnabled; set => this.isEnabled = value; }

    [JsonProperty]
    public EmbedKind Options { get => this.options; set => this.options = value; }
}
