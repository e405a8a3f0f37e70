/*
 * Writes to a given Stream through Save.
 */
using System.IO;

internal interface IStreamSaver {
    void Save(Stream stream);
}
