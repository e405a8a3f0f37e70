/*
 * Atom container that checks for, gets and sets a MovPackage, and can be reset.
 */
using GalnoRas.Metadata.Formats.Video;

internal interface IMovieMetadata : IAtomContainer
{
    bool GetHasMovPackage();

    MovPackage GetMovPackage();

    void SetMovPackage(MovPackage package);

    void Reset();
}
