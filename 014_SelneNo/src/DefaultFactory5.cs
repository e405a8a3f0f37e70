/// <summary>
/// Provides a codec by returning a new AcdsSchemaObject on every call.
/// </summary>
[Tag]internal sealed class DefaultFactory5:ICodecProvider{public ObjectContainer GetCodec(){return new AcdsSchemaObject();}}
