/*
 * Parameterless exception that CmxRecordReader2.ReadCount throws when a declared count is out of
 * range.
 */
using System;

internal sealed class ImageDataException : Exception
{
    public ImageDataException() {}
}
