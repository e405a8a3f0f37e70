/*
 * Registers a serialization surrogate for GraphicsState2 that passes states by key instead of by
 * content. On serialization, a clone is stored in a static in-process dictionary under a new GUID,
 * and only the GUID is written. Deserialization looks the clone up and removes it, so each key
 * yields its state once and only within the same process.
 */
using System.Runtime.Serialization;

internal sealed class SurrogateRegistry : SurrogateSerializerBase<GraphicsRecorder>
{
    public SurrogateRegistry()
    {
        RegisterSurrogate<GraphicsState2>(new ReferenceSurrogate());
    }

    private sealed class ReferenceSurrogate : ISerializationSurrogate
    {
        private static readonly SyncDictionary<string, GraphicsState2> states = new SyncDictionary<string, GraphicsState2>();
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            GraphicsState2 block;
            if ((block = obj as GraphicsState2) == null)
            {
                return;
            }

            string uid = System.Guid.NewGuid().ToString();
            if (states.TryAdd(uid, (GraphicsState2)block.Clone()))
            {
                info.AddValue("VpnBlock", uid);
            }
        }

        public object SetObjectData(
            object obj,
            SerializationInfo info,
            StreamingContext context,
            ISurrogateSelector selector)
        {
            string uid = info.GetString("VpnBlock");
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }

            GraphicsState2 block;
            // An unknown key, or one already used, returns null.
            if (states.TryGetValue(uid, out block))
            {
                states.Remove(uid);
            }

            return block;
        }
    }
}
