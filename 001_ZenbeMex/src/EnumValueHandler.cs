/// <summary>
/// Truncates each incoming float to an int, casts it to VUL, and passes it on through m().I().Z.
/// </summary>
internal sealed class EnumValueHandler : NUD
{
    public EnumValueHandler(TUL owner)
        : base(MUL.EnumValue, owner) { }
    internal override void NUDiFd(float value)
    {
        this.m().I().Z((VUL)(int)value);
    }
}
