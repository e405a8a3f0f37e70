/*
 * Opts into explicit JSON member serialization and returns a fixed second code.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class SerializedTypeInfo : VectorPathDataBase
{
    public override int GetSecondCode()
    {
        return 0x766D736B;
    }
}
