/*
 * Holds a surrogate selector for serialization through get and set calls, and reads or writes
 * whole objects on a Stream.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface ISerializationSetup
{
    System.Runtime.Serialization.ISurrogateSelector GetSurrogateSelector();
    void SetSurrogateSelector(System.Runtime.Serialization.ISurrogateSelector selector);
    object ReadObject(System.IO.Stream stream);
    void WriteObject(System.IO.Stream stream, object value);
}
