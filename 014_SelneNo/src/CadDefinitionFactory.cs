/*
 * Builds a new definition object for the CAD type name fixed at construction, with the four
 * supported names each mapped to their own class. Every GetPage call returns a fresh instance.
 */
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class CadDefinitionFactory : IPageSource
{
	private CadObjectTypeName objectTypeName;

	public CadDefinitionFactory(CadObjectTypeName objectTypeName)
	{
		this.objectTypeName = objectTypeName;
	}

	public CadEntity8 GetPage()
	{
		switch (objectTypeName)
		{
		case CadObjectTypeName.DGNDEFINITION:
			return new DgnDefinitionObject();
		case CadObjectTypeName.DWFDEFINITION:
			return new DwfDefinitionObject();
		case CadObjectTypeName.PDFDEFINITION:
			return new PdfDefinitionObject();
		case CadObjectTypeName.UNDERLAYDEFINITION:
			return new UnderlayDefinition();
		default:
			// Any other type name fails here, with no message on the exception.
			throw new ArgumentOutOfRangeException();
		}
	}
}
