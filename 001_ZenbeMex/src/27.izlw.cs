/*
 * Gets a KeyBlock2, turns a KeyBlock2 into bytes, and reports a long version.
 */
using System.Diagnostics.CodeAnalysis;

internal interface IKeyProvider
{
    KeyBlock2 Key();
    
    byte[] Key(KeyBlock2 physicalLayout);
    
    long Version();
}
