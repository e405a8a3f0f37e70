/// <summary>
/// Exposes the inherited boolean Value through GetFlag and SetFlag, and reports a fixed constant as
/// its second code.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class FlagSetting : BooleanValueBase
{
    public bool GetFlag()
    {
        return Value;
    }

    public void SetFlag(bool value)
    {
        Value = value;
    }

    public override int GetSecondCode()
    {
        return unchecked((int)0x6b6e6b6f);
    }
}
