/*
 * Holds a placement record of style, X and Y location and scale under resource id 1062, and writes
 * it as 14 big-endian bytes; Json.NET serialises only the four marked properties.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class CmxPlacement : PsdResource
{
  private short style;
  private float xLocation;
  private float yLocation;
  private float scale;

  [JsonConstructor]
  public CmxPlacement()
  {
    // Json.NET calls this constructor when deserialising, so the id is set before the properties
    // are populated.
    this.SetId(1062);
  }

  public override int GetDataSize() => 14;

  public override int GetFixedSize() => 7;

  [JsonProperty]
  public short Style
  {
    get => this.style;
    set => this.style = value;
  }

  [JsonProperty]
  public float XLocation
  {
    get => this.xLocation;
    set => this.xLocation = value;
  }

  [JsonProperty]
  public float YLocation
  {
    get => this.yLocation;
    set => this.yLocation = value;
  }

  [JsonProperty]
  public float Scale
  {
    get => this.scale;
    set => this.scale = value;
  }

  protected override void WriteContent(StreamContainer dataStream)
  {
    // Writes 2 + 4 + 4 + 4 bytes, the 14 that GetDataSize reports; both need to stay in step.
    dataStream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Style));
    dataStream.Write(ByteOrderConverter.FloatToBigEndianBytes(this.XLocation));
    dataStream.Write(ByteOrderConverter.FloatToBigEndianBytes(this.YLocation));
    dataStream.Write(ByteOrderConverter.FloatToBigEndianBytes(this.Scale));
  }
}
