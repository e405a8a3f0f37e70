using System;

/// <summary>
/// Высокоуровневый интерфейс для <see cref="ColorSpace3"/> и <see cref="RowSource"/>
/// </summary>
internal sealed class DeferredFlushWriter : CopyStepBase, IDisposable
{
    /// <summary>
    /// Объект, в который записываются данные.
    /// </summary>
    private readonly ColorSpace3 target;


    /// <summary>
    /// Источник записываемых данных.
    /// </summary>
    private readonly RowSource source;


    public DeferredFlushWriter(ColorSpace3 target, IntRect region, ResourceBase resource)
    {
        this.target = target;
        this.source = (RowSource)StreamHandler.Create(resource);
        this.source.NEiFd(target.iry());
        ((StreamHandler)this.source).Policy(region);

        if (this.source.IsDisposed())
        {
            ((DocumentBase)target).aaiFd();
        }
    }


    public void WriteItems(IntRect region, int[] indices, PackedPoint start, PackedPoint end)
    {
        var items = this.source.ReadRegion(region, indices);

        if (items != null)
        {
            foreach (var item in items)
            {
                this.target.wFiFd(item.d(), item.ogs());
            }
        }
    }


    #region IDisposable

    /// <summary>
    /// Записывает оставшиеся данные и освобождает все ресурсы используемые <see cref="DeferredFlushWriter"/>.
    /// </summary>
    public void Dispose()
    {
        var items = this.source.ReadAll();

        if (items != null)
        {
            foreach (var item in items)
            {
                this.target.wFiFd(item.d(), item.ogs());
            }
        }

        this.source.Dispose();
    }
    #endregion
}
