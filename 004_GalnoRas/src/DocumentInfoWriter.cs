/*
 * Writes the body of a PDF document information dictionary as an indirect object. WriteBody starts
 * with cosWriter.caww(), writes six string entries and two date entries taken from the owner's
 * FileMetadata, and ends with cosWriter.cawx(). Custom properties are written between them only
 * when the parent's cacn() is nzj.Extended. A custom key that clashes with a standard entry name
 * is not written; a warning goes through SetProperty instead.
 */
using System.Collections.Generic;

internal sealed class DocumentInfoWriter : PdfIndirectObject
{
	public DocumentInfoWriter(FormFieldContext context) : 
			base(
			    context)
	{
	}

	/// <summary>
	/// Standard information entry names; a custom key matched here by ArrayComparer.auxa is
	/// rejected so it cannot repeat a standard entry.
	/// </summary>
	private readonly string[] reservedKeys = new string[]
	       {
	       "Title", 
	       "Author", 
	       "Subject", 
	       "Keywords", 
	       "Creator", 
	       "Producer", 
	       "CreationDate", 
	       "ModDate", 
	       "Trapped"
	       };

	protected override void WriteBody(PdfWriter cosWriter)
	{
		cosWriter.caww();
		FileMetadata documentInfo = this.GetOwner().Streams();
		cosWriter.caww(
		       "/Title", 
		       documentInfo.GetAuthor());
		cosWriter.caww(
		       "/Author", 
		       documentInfo.GetCompany());
		cosWriter.caww(
		       "/Subject", 
		       documentInfo.GetSubject());
		cosWriter.caww(
		       "/Keywords", 
		       documentInfo.GetComments());
		cosWriter.caww(
		       "/Creator", 
		       documentInfo.GetKeywords());
		cosWriter.caww(
		       "/Producer", 
		       documentInfo.GetTitle());
		// Date entries go through caws rather than the caww used for the string entries.
		cosWriter.caws(
		       "/CreationDate", 
		       documentInfo.GetModified());
		cosWriter.caws(
		       "/ModDate", 
		       documentInfo.GetAccessed());
		if (this.GetOwner().Parent().cacn() == nzj.Extended)
		{
			this.WriteCustomProperties(
			       cosWriter);
		}
		cosWriter.cawx();
	}

	private void WriteCustomProperties(PdfWriter cosWriter)
	{
		foreach (System.Collections.Generic.KeyValuePair<string, object> entry in this.GetOwner().Streams().GetExtendedProperties())
		{
			string name = entry.Key;
			if (!ArrayComparer.auxa(
			    this.reservedKeys, 
			    name))
			{
				// Each custom entry is written as its name, a cawu call, and then the value's
				// ToString text.
				cosWriter.cawv(
			       name);
				cosWriter.cawu();
				cosWriter.caww(
			       entry.Value.ToString());
				continue;
			}
			this.GetOwner().SetProperty(
			    LogLevel3.Warning, 
			    "Name of custom property " + name + " is not valid");
		}
	}
}
