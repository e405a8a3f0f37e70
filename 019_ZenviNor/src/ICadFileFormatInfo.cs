/*
 * Describes a CAD file's format, version and code value, accepts a code page and can be reset.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;

internal interface ICadFileFormatInfo
{
	CadFileFormat GetFileFormat();

	void Reset();

	CadCodeValue GetVersion();

	CadCodeValue GetCodeValue();

	void SetCodePage(CodePages code_pages);
}
