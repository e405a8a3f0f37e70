/*
 * Disposable reader that reports whether a maker note exists and returns its package.
 */
using System;
using GalnoRas.Metadata.Standards.Exif.MakerNote;

internal interface IMakerNoteReader : IDisposable
{
    bool GetHasMakerNote();

    MakerNotePackage GetMakerNotePackage();
}
