/*
 * Writes an object through a BinaryWriter and reads one back through a BinaryReader, so reads must
 * follow the layout that writes produce.
 */
using System;
using System.IO;

internal interface IBinarySerializer {
    void WriteObject(Object value, BinaryWriter writer);
    Object ReadObject(BinaryReader reader);
}
