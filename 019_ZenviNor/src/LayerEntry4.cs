/*
 * Plain mutable struct; its default value has Enabled false, Index zero and Name null.
 */
using System;

internal struct LayerEntry4
{
    public bool Enabled;
    public int Index;
    public string Name;
}
