/*
 * Turns a byte array into a KeyBlock2; the reverse overload returns only a bool.
 */
using System;

internal interface IKeyCodec
{
    KeyBlock2 Convert(byte[] data);

    bool Convert(KeyBlock2 physicalLayout);
}
