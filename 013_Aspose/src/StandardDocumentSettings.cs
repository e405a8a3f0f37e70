/*
 * DocumentDefaults that also sets a 96 by 96 resolution and in-memory storage in aijh.
 */
using System;
using System.Xml.Serialization;

internal sealed class StandardDocumentSettings : DocumentDefaults
{
    public StandardDocumentSettings()
    {
        __n88d133147f96908b300a12e6(new ResolutionSize(96,96));
        aijh = StorageMode.Memory;
    }
}
