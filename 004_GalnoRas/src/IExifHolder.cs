/*
 * Holds an EXIF package: reports whether one is present, exposes it as an object or as bytes,
 * replaces it and clears it.
 */
using GalnoRas.Metadata.Standards.Exif;

internal interface IExifHolder
{
	bool HasExif();

	ExifPackage Exif();

	byte[] ExifBytes();

	void SetExif(ExifPackage package);

	void Clear();
}
