/*
 * Tracks whether a paragraph-marker scope is open for a container. Begin or Resume opens it, and
 * End closes it only if it is open. Resume and End wrap their embt() calls between
 * container.bycu(true) and bycu(false).
 */
using ZenbeMex;
using ZenbeMex.Fields;
internal sealed class MarkerScope
{
	private bool isActive;
	public MarkerScope()
	{
	}
	internal void Begin(Container container)
	{
		ParagraphMarker marker = new ParagraphMarker();
		marker.faqm(container.bdbs().fasd());
		marker.farg(container.bdbs().farn());
		marker.azwj(container.azwk());
		// When fasn() is true, faqh(false) is called on the container's current bdbs() and
		// faqh(true) on the new marker.
		if (container.bdbs().fasn())
		{
			container.bdbs().faqh(false);
			marker.faqh(true);
		}
		container.acsi().embt().djvf(container.bdbs(), marker, container.azwk());
		SetActive(true);
	}
	internal void Resume(Container container)
	{
		if (container.bdbs() is ParagraphMarker marker)
		{
			container.bycu(true);
			container.acsi().embt().djvg(marker);
			container.bycu(false);
			SetActive(true);
		}
	}
	internal void End(Container container)
	{
		if (IsActive())
		{
			container.bycu(true);
			container.acsi().embt().djvf();
			container.bycu(false);
			SetActive(false);
		}
	}
	private bool IsActive()
	{
		return isActive;
	}
	private void SetActive(bool value)
	{
		isActive = value;
	}
}
