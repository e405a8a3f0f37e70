/*
 * Abstract base whose subclasses hand out a SyncQueue of binary records.
 */
#nullable disable
internal abstract class ItemsSource
{
  internal abstract SyncQueue<IBinaryRecord> GetItems();
}
