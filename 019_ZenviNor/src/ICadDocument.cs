/*
 * Exposes a CAD document's version number and file name for reading and writing, returns its
 * entities for a context and their count, takes a line type dictionary, and passes a styles list
 * through ProcessStyles, which returns a list.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal interface ICadDocument {

	int GetVersion();

	void SetVersion(int value);

	string GetFileName();

	void SetFileName(string value);

	List<CadEntityBase> GetEntities(EntityContext context);

	int GetEntityCount();

	void SetLineTypes(CadLineTypesDictionary value);

	CadStylesList ProcessStyles(CadStylesList cadStyles);
}
