/// <summary>
/// Constructing one passes ErrorCode4 value 40 to the given layout's daxj method.
/// </summary>
sealed class FeatureToggle2 : ProcessorBase
{
    public FeatureToggle2(ImageLayout layout)
    {
        layout.daxj((ErrorCode4)40);
    }
}
