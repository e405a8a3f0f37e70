using System;

internal abstract class RecordPlayer
{
    protected abstract void ExecuteRecord(FileCacheKey record, DeviceContext metafile);

    public void Play(FileCacheKey record, DeviceContext metafile)
    {
        OnBeforeRecord(record, metafile);
        // In Window or Viewport mode only comment and header records run until the device context
        // is dirty; all other records are skipped, though both hooks still fire.
        if (record.GetSource().GetMode() == ColorMode8.Window || record.GetSource().GetMode() == ColorMode8.Viewport)
        {
            if (record.GetBounds() == EmfRecordType.EmfComment || record.GetBounds() == EmfRecordType.EmfHeader || metafile.IsDirty)
            {
                ExecuteSafely(record, metafile);
            }
        }
        else
        {
            ExecuteSafely(record, metafile);
        }
        OnAfterRecord(record, metafile);
    }

    /// <summary>
    /// Called before the record is processed.
    /// 
    /// </summary>
    protected virtual void OnBeforeRecord(FileCacheKey record, DeviceContext metafile)
    {
    }

    /// <summary>
    /// Called when the record has completed processing.
    /// 
    /// </summary>
    /// <param name="record">The record which has finished processing.
    /// </param><param name="metafile">The metafile being processed.
    /// </param>
    protected virtual void OnAfterRecord(FileCacheKey record, DeviceContext metafile)
    {
    }

    /// <summary>
    /// Any exception is rethrown unchanged, so callers see the original stack trace.
    /// </summary>
    private void ExecuteSafely(FileCacheKey record, DeviceContext metafile)
    {
        try
        {
            ExecuteRecord(record, metafile);
        }
        catch (Exception)
        {
            throw;
        }
    }
}
