/*
 * Writes a new value into the title of the structured document tag from d(), and reports hCS.Date
 * as its kind.
 */
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class JCS : oCS
{
   internal JCS(Document pDoc, string value) : base(pDoc, value)
   {
   }

   protected override void RCSiFv(string value)
   {
      StructuredDocumentTag structuredDocumentTag = d();
      // The Tag is checked before Title changes, so a Tag that matched the old title keeps
      // matching the new one.
      if (structuredDocumentTag.Tag == structuredDocumentTag.Title)
      {
         structuredDocumentTag.Tag = value;
      }
      structuredDocumentTag.Title = value;
   }

   internal override hCS kCSiFn()
   {
      return hCS.Date;
   }
}
