/// <summary>
/// Routes state updates to one inherited call and hides controls by writing a false flag.
/// </summary>
internal class DialogPageState : LinetypeControlReader
{
    protected override void UpdateState()
    {
        __nacf30b44d57834a45a6e242d();
    }

    protected override void HideControls()
    {
        ffkn.WriteFlag(false);
    }
}
