/*
 * Serializes and deserializes object graphs over streams, with a surrogate selector that can be
 * read and replaced to customize serialization.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

internal interface IFormatterHost {
    ISurrogateSelector GetSurrogateSelector();
    void SetSurrogateSelector(ISurrogateSelector selector);
    Object Deserialize(Stream stream);
    void Serialize(Stream stream, Object graph);
}
