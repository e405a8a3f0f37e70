/// <summary>
/// Lists every LoadingStageType value as a stage and weights two of them 70 and 30.
/// </summary>
internal sealed class StageWeightTable : StageWeightBase
{
    internal StageWeightTable()
    {
        stages = (int[])System.Enum.GetValues(typeof(ZenbeMex.Loading.LoadingStageType));
        weights.Add(1024, 70d);
        weights.Add(262144, 30d);
    }
}
