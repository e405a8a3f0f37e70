using System.IO;


using System.Runtime.Serialization.Formatters;
using System.Runtime.CompilerServices;

internal sealed class StateReader : HeaderReaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StateReader"/> class.
    /// </summary>
    public StateReader()
    {
    }

    /// <summary>
    /// Deserializes the entity from the specified stream.
    /// </summary>
    /// <param name="record">The placeholder for the deserialized entity.</param>
    /// <param name="stream">The source stream.</param>
    /// <returns>True if the entity has been read from the source; otherwise, false.</returns>
    internal override bool ReadState(ref RecordBase4 record, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        StateHolder holder = new StateHolder(record);

        holder.SetBody((RecordBody)new BodyReader().Read(reader));
        record = holder;

        return true;
    }
}
