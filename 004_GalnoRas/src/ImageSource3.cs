/*
 * Image that also reports a file name, an embedded flag, a count and a ToString form.
 */
using GalnoRas.Editor.HtmlCss.Resources.Images;

internal interface ImageSource3 : IImage
{
	string GetFileName();

	bool IsEmbedded();

	string ToString();

	int GetCount();
}
