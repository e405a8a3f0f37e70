// Scale units the renderers pass; members from their uses, Point as the 12700 its callers also cast.
internal enum ContextOptions2
{
    Default,
    Standard,
    ennh,
    Point = 12700
}
