/*
 * Holds an Aspose.Slides Presentation that can be read and replaced.
 */
using Aspose.Slides;

internal interface IPresentationHolder
{
	Presentation Presentation();

	void SetPresentation(Presentation presentation);
}
