/*
 * Supplies a new CadDictionaryWithDefault object each time a base object is requested.
 */
using System.Collections.Generic;

internal sealed class DefaultDictionaryFactory : IBaseObjectProvider {
	public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject() {
		return new ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault();
	}
}
