using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Plain holder for one laid-out item, where Extras starts as an empty list and Items starts null.
/// </summary>
internal sealed class LayoutData
{
    [Exclude]
    internal ItemValue Owner;
    internal int Index;
    internal List<SourceRecord> Items;
    internal ArrayList Extras = new ArrayList();
    internal double Size;
    internal bool IsVisible;
    public LayoutData()
    {
    }
}
