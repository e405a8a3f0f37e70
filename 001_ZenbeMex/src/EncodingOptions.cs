/*
 * Bit flags combined with |, for example NOEOL | BYTEALIGN = 6. CLASSF and NORTC share the value
 * 1.
 */
using System;

[Flags]
internal enum EncodingOptions
{
    CLASSIC = 0,

    CLASSF = 1,
    
    NORTC = 1,
    
    NOEOL = 2,
    
    BYTEALIGN = 4,
    
    WORDALIGN = 8
}
