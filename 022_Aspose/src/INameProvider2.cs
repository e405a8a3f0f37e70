/*
 * Returns a single name string.
 */
using System;

internal interface INameProvider2 {
    String GetName();
}
