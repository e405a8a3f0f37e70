/*
 * Holds a number type, a flag and a pr switch; with opt-in serialization Json.NET writes only
 * these three private fields.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NumberTypeInfo
{
  [JsonProperty]
  private int numberType;
  [JsonProperty]
  private int flag;
  [JsonProperty]
  private bool pr;

  public NumberTypeInfo(int numberType, int flag, bool pr)
  {
    this.numberType = numberType;
    this.flag = flag;
    this.pr = pr;
  }
}
