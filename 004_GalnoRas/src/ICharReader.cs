/*
 * Disposable reader that fills a char array through ReadChars with two integer arguments,
 * returning an int.
 */
using System;

internal interface ICharReader : System.IDisposable
{
    int ReadChars(char[] p0, int p1, int p2);
}
