/*
 * Base data for process events: a settable Status, plus an item name held privately and read or
 * written only through internal methods.
 */
using System;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature;

[System.Runtime.InteropServices.ComVisible(false)]
public class ProcessEventArgs : EventArgs
{
    private string _source;

    internal string GetItemName()
    {
        return _source;
    }

    internal void SetItemName(string value)
    {
        _source = value;
    }

    public ProcessStatus Status { get; set; }
}
