/// <summary>
/// Contract with one Enqueue method that accepts a jhv.
/// </summary>
internal interface IJobQueue
{
    void Enqueue(jhv bool4rt);
}
