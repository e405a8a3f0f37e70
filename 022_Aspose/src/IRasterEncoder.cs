/*
 * Encodes rows of Int32 pixels of a given width and height into bytes.
 */
using System;

internal interface IRasterEncoder {
    Byte[] EncodeRows(Int32[] pixels, Int32 width, Int32 height);
}
