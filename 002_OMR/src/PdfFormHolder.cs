using System.Collections.Generic;


using DraneZo.Forms;

/// <summary>
/// Holds the PDF form fields for a page resource.
/// </summary>
internal sealed class PdfFormHolder : PageResources
{

	internal IList<Field> formFields;

	private bool closed;


	public PdfFormHolder()
    {
        
    }
}
