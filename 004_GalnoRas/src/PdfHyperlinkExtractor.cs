/*
 * Finds the text lying under each link annotation on a page and attaches a hyperlink built from
 * that annotation. The linked fragments accumulate in one list across calls.
 */
using System.Collections.Generic;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Text;

internal sealed class PdfHyperlinkExtractor
{
private List<TextFragment> fragments;
public PdfHyperlinkExtractor()
{
this.SetFragments(new List<TextFragment>());
}
public List<TextFragment> GetFragments()
{
return fragments;
}
private void SetFragments(List<TextFragment> value)
{
fragments = value;
}
public void CollectHyperlinks(Page page)
{
foreach (Annotation annotation in page.Annotations)
{
if (!(annotation is LinkAnnotation))
{
continue;
}
LinkAnnotation link = annotation as LinkAnnotation;
TextFragmentAbsorber absorber = new TextFragmentAbsorber();
// Without a rectangle, the absorber searches the whole page.
if (link.Rect != null)
{
absorber.TextSearchOptions.LimitToPageBounds = true;
absorber.TextSearchOptions.Rectangle = link.Rect;
}
absorber.Visit(page);
TextFragmentCollection found = absorber.TextFragments;
this.GetFragments().AddRange(ApplyHyperlink(found, link));
}
}
private static WebHyperlink CreateHyperlink(LinkAnnotation link)
{
// A URI action gives its URI, a GoTo action gives its destination as text and any other action
// gives no hyperlink; a link with no action falls back to its Contents text.
if (link.Action != null)
{
GoToURIAction uriAction = link.Action as GoToURIAction;
if (uriAction != null)
{
return new WebHyperlink(uriAction.URI);
}
GoToAction goToAction = link.Action as GoToAction;
if (goToAction != null)
{
return new WebHyperlink(goToAction.Destination.ToString());
}
return null;
}
return new WebHyperlink(link.Contents);
}
private static IEnumerable<TextFragment> ApplyHyperlink(TextFragmentCollection found, LinkAnnotation link)
{
List<TextFragment> result = new List<TextFragment>();
foreach (TextFragment fragment in found)
{
fragment.Hyperlink = CreateHyperlink(link);
foreach (TextSegment segment in fragment.Segments)
{
// Segments that are empty or a single space get no segment hyperlink, though their fragment still
// gets one.
if (segment.Text != "" && segment.Text != " ")
{
segment.Hyperlink = CreateHyperlink(link);
}
}
result.Add(fragment);
}
return result;
}
}
