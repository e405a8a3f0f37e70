/// <summary>
/// Subtype of EmbeddedThumbnail that Json.NET serializes by opted-in members only; its
/// parameterless constructor sets id 1033, and the override returns the constant 4.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class DefaultSerializedObject : EmbeddedThumbnail {
    [Newtonsoft.Json.JsonConstructor]
    public DefaultSerializedObject() {
        SetId(1033);
    }
    public override int __nfa74e152abbf41e67f20c2b3() {
        return 4;
    }
}
