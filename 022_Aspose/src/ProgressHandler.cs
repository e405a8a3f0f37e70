/*
 * Wraps progress event handler info for one event id and engages the invoker's handler at
 * construction; the constructor is private.
 */
using Aspose.PSD.ProgressManagement;

internal sealed class ProgressHandler : LayerContext2
{
  private readonly ProgressEventHandlerInfo m_progressEventHandlerInfo;

  private ProgressHandler(int eventId, ProgressSource invoker)
  {
    m_progressEventHandlerInfo = new ProgressEventHandlerInfo(eventId);
    m_progressEventHandlerInfo.Engage(invoker.ProgressEventHandler);
  }
}
