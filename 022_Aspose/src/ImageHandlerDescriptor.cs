// ReSharper disable once CheckNamespace
internal sealed class ImageHandlerDescriptor : ExtendedHandlerBase, drn
{
}
