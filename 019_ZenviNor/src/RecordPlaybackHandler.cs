/*
 * Plays back the packets in an entity list record through strategies the host creates for each
 * packet tag, calling OnRecordPlayed after each played packet. IsDirty is cleared first. It is set
 * only when playback stops on a GetDC packet or on a failure in fallback mode.
 */
using System;

#nullable disable
internal abstract class RecordPlaybackHandler : HostedElement
{
  public override void Prepare(EmfCommentRecord record, DeviceContext context)
  {
    // Records whose source is in EmfOnly mode are not played here.
    if (record.GetSource().GetMode() == ColorMode8.EmfOnly)
      return;
    EntityListRecord listRecord = record as EntityListRecord;
    if (listRecord == null || listRecord.GetItems() == null || listRecord.GetItems().Length == 0)
      return;
    context.IsDirty = false;
    PacketHeader3[] items = listRecord.GetItems();
    for (int index = 0; index < items.Length; ++index)
    {
      PacketHeader3 r = items[index];
      context.GetListener().IsActive = true;
      StrategyBase strategy = this.GetHost().GetStrategyFactory().Invoke(r.Tag());
      try
      {
        strategy.Execute(r, context.GetListener());
      }
      catch (Exception)
      {
        if (record.GetSource().GetMode() == ColorMode8.EmfPlusWithFallback)
        {
          context.IsDirty = true;
          return;
        }
      }
      if (r.Tag() == EmfPlusRecordType.EmfPlusGetDC)
      {
        context.IsDirty = true;
        return;
      }
      // The end-of-file packet stops playback without calling OnRecordPlayed.
      if (r.Tag() == EmfPlusRecordType.EmfPlusEndOfFile)
        break;
      this.OnRecordPlayed(record, context);
    }
  }
}
