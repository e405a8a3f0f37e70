/*
 * Exposes a Stream and creates a content object.
 */
using System.IO;

internal interface Transport
{
    Stream Stream();
    object CreateContent();
}
