/// <summary>
/// Handle giving access to a ConversionContext2 resource and a Release method to give it up.
/// </summary>
internal interface IResourceHandle2
{
  ConversionContext2 Resource();

  void Release();
}
