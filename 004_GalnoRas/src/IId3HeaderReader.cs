/// <summary>
/// Atom container and ID3 source that reads a header and returns its Id3Version.
/// </summary>
internal interface IId3HeaderReader : IId3Source, IAtomContainer
{
	Id3Version ReadHeader();
}
