/// <summary>
/// Holds one current JobItem, exposed through a getter and a setter.
/// </summary>
internal interface IJobHolder
{
  JobItem CurrentJob();

  void SetCurrentJob(JobItem p0);
}
