/*
 * Loads from a stream, from a file path, or from a stream plus an options argument.
 */
using System;
using System.IO;

internal interface ILoader {
    void Load(Stream stream);
    void Load(String path);
    void Load(Stream stream, al options);
}
