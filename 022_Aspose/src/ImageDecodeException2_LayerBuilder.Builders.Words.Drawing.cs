/*
 * Exception type with only a parameterless constructor and no added members.
 */
using System;

internal sealed class ImageDecodeException2: Exception
{
    public ImageDecodeException2()
    {
    }
}
