/// <summary>
/// Forwards each float passed to NUDiFd on to m().I().A; registered under MUL.XK.
/// </summary>
internal sealed class cUL : NUD
{
	public cUL(TUL owner) : base(MUL.XK, owner)
    {
    }

	internal override void NUDiFd(float value)
    {
        m().I().A(value);
    }
}
