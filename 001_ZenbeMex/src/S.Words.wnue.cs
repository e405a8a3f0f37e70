/*
 * Contract that produces SaveOutputParameters for HTML from a SaveContext.
 */
using ZenbeMex.Saving;

internal interface ISaveOptionsResolver
{
  SaveOutputParameters SaveHtml(SaveContext context);
}
