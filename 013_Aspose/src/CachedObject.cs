[CodecAttribute(MarkerKind.Inherited)]
internal sealed partial class CachedObject : DisposableBase, IIdentified {
}
