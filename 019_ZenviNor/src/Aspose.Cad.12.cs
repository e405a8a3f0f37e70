/// <summary>
/// Base entity type whose constructor sets a white background.
/// </summary>
internal abstract class WhiteColoredEntity : RenderSettings2
{
    public WhiteColoredEntity()
    {
        SetBackground(ZenviNor.Color.White);
    }
}
