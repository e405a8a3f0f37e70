/*
 * Tracks per-index object types and object buffers in two dictionaries that callers change through
 * the returned references, plus a current index that is -1 until SetCurrentIndex is called.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class ReadContext {
    private readonly Dictionary<int, EmfPlusGraphicsObjectType> objectTypes = new Dictionary<int, EmfPlusGraphicsObjectType>();

    private readonly Dictionary<int, ByteBuffer6> objects = new Dictionary<int, ByteBuffer6>();

    private short currentIndex;

    public ReadContext() {
        SetCurrentIndex(-1);
    }

    public Dictionary<int, EmfPlusGraphicsObjectType> GetObjectTypes() {
        return objectTypes;
    }

    public Dictionary<int, ByteBuffer6> GetObjects() {
        return objects;
    }

    public short GetCurrentIndex() {
        return currentIndex;
    }

    public void SetCurrentIndex(short value) {
        currentIndex = value;
    }
}
