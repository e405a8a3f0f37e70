/*
 * Collects disposables in a public list. Release only empties the list and disposes nothing.
 * Detach copies the items into a new collector and then empties this one, handing them over.
 */
using System.Collections.Generic;

internal sealed class DisposableCollector
{
    public readonly List<System.IDisposable> Items = new List<System.IDisposable>();

    public DisposableCollector()
    {
    }

    public void Release()
    {
        this.Items.Clear();
    }

    public DisposableCollector Clone()
    {
        var temp = new DisposableCollector();
        temp.Items.AddRange(this.Items);
        return temp;
    }

    public DisposableCollector Detach()
    {
        var temp = Clone();            
        this.Release();
        return temp;            
    }
}
