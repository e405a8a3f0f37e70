/*
 * Reads drawing metadata: keys with their separator and delimiter characters, and descriptive
 * strings. It also gives version numbers, page and layer counts, and units with name, symbol,
 * scale, precision and tolerance. Further members cover creation and modification dates, edit
 * time, angle base, application details, version kind and dimension standard.
 */
using System;

internal interface IMetadataReader
{
	string[] GetKeys();

	char GetSeparator();

	char GetDelimiter();

	string GetTitle();

	string GetAuthor();

	string GetSubject();

	string GetComments();

	int GetMajorVersion();

	int GetMinorVersion();

	int GetRevision();

	int GetPageCount();

	int GetLayerCount();

	string GetUnitName();

	double GetScale();

	LengthUnit2 GetLengthUnit();

	string GetUnitSymbol();

	int GetPrecision();

	double GetTolerance();

	DateTime GetCreatedDate();

	double GetTotalEditTime();

	double GetAngleBase();

	string GetApplicationName();

	string GetApplicationVersion();

	VersionKind GetVersionKind();

	DimensionStandard GetDimensionStandard();

	DateTime GetModifiedDate();

	string GetLastSavedBy();

	string GetFileName();
}
