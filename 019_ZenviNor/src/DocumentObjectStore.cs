using System.Collections.Generic;

/// <summary>
/// Holds the objects of a document and their data by handle.
/// </summary>
internal sealed class DocumentObjectStore
{
    private readonly System.Collections.Generic.List<PacketHeader3> objects = new System.Collections.Generic.List<PacketHeader3>();
    private readonly Dictionary<int, HandleHolder3> objectsByHandle = new Dictionary<int, HandleHolder3>();
    private readonly Dictionary<int, byte[]> dataByHandle = new Dictionary<int, byte[]>();

    internal DocumentObjectStore()
    {
    }

    /// <summary>
    /// Gets the first object as a header state, or null.
    /// </summary>
    internal EmfPlusHeaderState GetFirstObject()
    {
        if ((this.objects != null))
        {
            if ((this.objects.Count > 0))
            {
                return this.objects[0] as EmfPlusHeaderState;
            }
        }

        return null;
    }

    internal List<PacketHeader3> GetObjects()
    {
        return this.objects;
    }

    internal Dictionary<int, HandleHolder3> GetObjectsByHandleMap()
    {
        return this.objectsByHandle;
    }

    internal Dictionary<int, byte[]> GetDataByHandleMap()
    {
        return this.dataByHandle;
    }
}
