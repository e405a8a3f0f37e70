/// <summary>
/// Marks an answer layout, which the Wrap overflow action never moves onto new space.
/// </summary>
internal interface IAnswerLayout
{
}
