/// <summary>
/// Ranks four deployment stages as int values, from Development at zero to Production at three.
/// </summary>
[StageMarker]
internal enum DeploymentStage : int
{
    Development = 0,
    QA = 1,
    Stage = 2,
    Production = 3,
}
