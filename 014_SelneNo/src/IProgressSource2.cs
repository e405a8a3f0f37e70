/// <summary>
/// Exposes the progress event handler information of the implementing object.
/// </summary>
internal interface IProgressSource2
{
    SelneNo.ProgressManagement.ProgressEventHandlerInfo GetProgressInfo();
}
