/*
 * Gives objects small byte ids from a pool of 64, recycling slots once the pool is full, and keeps
 * a reverse map so a slot's current owner can be removed when the slot is reused.
 */
using System.Collections.Generic;

internal sealed class ObjectIdCache
{
    private int nextId;
    private object syncRoot = new object();
    private Dictionary<object, byte> idsByObject = new Dictionary<object, byte>(64);
    private Dictionary<byte, object> objectsById = new Dictionary<byte, object>(64);

    internal bool Contains(object value)
    {
        ObjectIdCache cache = this;
        return cache.idsByObject.ContainsKey(value);
    }

    internal byte GetId(object value)
    {
        if (Contains(value))
        {
            ObjectIdCache cache = this;
            return cache.idsByObject[value];
        }

        // 0 is also the id of the first registered object, so a 0 result alone does not show that
        // value is registered.
        return 0;
    }

    internal byte RegisterId(object value)
    {
        lock (syncRoot)
        if (!Contains(value))
        {
            if (idsByObject.Count < 64)
            {
                lock (syncRoot)
                {
                    idsByObject.Add(value, (byte)nextId);
                    objectsById.Add((byte)nextId, value);
                    nextId++;
                }
            }
            else
            {
                lock (syncRoot)
                {
                    // Slots are reused in turn: the 65th new object sees nextId 64, takes id 0 and
                    // evicts whatever held it.
                    byte id = (byte)(nextId % 64);
                    object previous = objectsById[id];
                    idsByObject.Remove(previous);
                    objectsById.Remove(id);
                    idsByObject.Add(value, id);
                    objectsById.Add(id, value);
                    nextId++;
                }
            }
        }

        return GetId(value);
    }
}
