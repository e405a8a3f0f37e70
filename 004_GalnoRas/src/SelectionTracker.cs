using System;
using System.Collections.Generic;

internal sealed class SelectionTracker
{
    private readonly KeyedEventSource source;
    private readonly TargetHolder2 targetHolder;
    private readonly object sync = new object();
    private readonly Dictionary<int, bool> statuses = new Dictionary<int, bool>();
    private Dictionary<int, int[]> indicies;
    private ItemEventHandler<int> pageUpdating;
    private ItemEventHandler<int> pageUpdated;

    public SelectionTracker(KeyedEventSource source, TargetHolder2 targetHolder)
    {
        this.source = source;
        this.source.AddChanged(new Action<int>(this.AttachmentCreated));
        this.source.AddExpired(new Action<int>(this.AttachmentCreating));
        this.targetHolder = targetHolder;
    }

    public void AddSelectedHandler(ItemEventHandler<int> handler)
    {
        ItemEventHandler<int> copy = this.pageUpdating;
        ItemEventHandler<int> comparand;
        do
        {
            comparand = copy;
            var updatedHandler = (ItemEventHandler<int>)Delegate.Combine(comparand, handler);
            copy = System.Threading.Interlocked.CompareExchange(ref this.pageUpdating, updatedHandler, comparand);
        } 
        while (copy != comparand);
    }

    public void RemoveSelectedHandler(ItemEventHandler<int> handler)
    {
        ItemEventHandler<int> copy = this.pageUpdating;
        ItemEventHandler<int> comparand;
        do
        {
            comparand = copy;
            var updatedHandler = (ItemEventHandler<int>)Delegate.Remove(comparand, handler);
            copy = System.Threading.Interlocked.CompareExchange(ref this.pageUpdating, updatedHandler, comparand);
        } 
        while (copy != comparand);
    }

    public void AddDeselectedHandler(ItemEventHandler<int> handler)
    {
        ItemEventHandler<int> copy = this.pageUpdated;
        ItemEventHandler<int> comparand;
        do
        {
            comparand = copy;
            var updatedHandler = (ItemEventHandler<int>)Delegate.Combine(comparand, handler);
            copy = System.Threading.Interlocked.CompareExchange(ref this.pageUpdated, updatedHandler, comparand);
        } 
        while (copy != comparand);
    }

    public void RemoveDeselectedHandler(ItemEventHandler<int> handler)
    {
        ItemEventHandler<int> copy = this.pageUpdated;
        ItemEventHandler<int> comparand;
        do
        {
            comparand = copy;
            var updatedHandler = (ItemEventHandler<int>)Delegate.Remove(comparand, handler);
            copy = System.Threading.Interlocked.CompareExchange(ref this.pageUpdated, updatedHandler, comparand);
        }
        while (copy != comparand);
    }
    
    public void SetChildrenMap(Dictionary<int, int[]> indicies)
    {
        this.indicies = indicies;
        for (int index = 0; index < this.targetHolder.GetTarget().GetCount(); index++)
        {
            ServiceFactory page = this.targetHolder.GetTarget().GetItem(index);
            this.statuses.Add(page.GetServiceIndex(), true);
        }
    }

    public Dictionary<int, bool> GetUnselectedItems()
    {
        lock (this.sync)
        {
            var statuses = new Dictionary<int, bool>();
            foreach (var status in this.statuses)
            {
                if (status.Value == false)
                {
                    statuses.Add(status.Key, false);
                }
            }
            return statuses;
        }
    }

    private void UpdatingHandler(int pageNumber)
    {
        var handler = this.pageUpdating;
        if (handler != null)
        {
            handler(pageNumber);
        }
    }

    private void UpdatedHandler(int pageNumber)
    {
        var handler = this.pageUpdated;
        if (handler != null)
        {
            handler(pageNumber);
        }
    }

    private void AttachmentCreating(int pageNumber)
    {
        var dependencies = this.indicies[pageNumber];
        var activatedPageIndicies = new List<int>();
        lock (this.sync)
        {
            for (int n = 0; n < dependencies.Length; n++)
            {
                var dependPage = dependencies[n];
                if (this.statuses[dependPage] == false)
                {
                    this.statuses[dependPage] = true;
                    activatedPageIndicies.Add(dependPage);
                }
            }
        }

        for (int i = 0; i < activatedPageIndicies.Count; i++)
        {
            var index = activatedPageIndicies[i];
            this.UpdatingHandler(index);
        }
    }

    private void AttachmentCreated(int pageNumber)
    {
        var dependencies = this.indicies[pageNumber];
        var inactivatedPageIndicies = new List<int>();
        lock (this.sync)
        {
            for (int n = 0; n < dependencies.Length; n++)
            {
                var dependPage = dependencies[n];
                if (this.statuses[dependPage] == true)
                {
                    this.statuses[dependPage] = false;
                    inactivatedPageIndicies.Add(dependPage);
                }
            }
        }

        for (int i = 0; i < inactivatedPageIndicies.Count; i++)
        {
            var index = inactivatedPageIndicies[i];
            this.UpdatedHandler(index);
        }
    }
}
