/// <summary>
/// Base of the readers that unpack rows of packed pixels; the one reader built on it holds all the state
/// and work, and nothing calls a member through this type.
/// </summary>
internal abstract class BitmapReaderBase
{
}
