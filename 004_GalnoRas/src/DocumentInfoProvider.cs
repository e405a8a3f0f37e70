/*
 * Returns fixed document info for any process argument: one page numbered 1 with zero height and
 * width, zero size and maximum dimensions, and file type PFX.
 */
using System.Collections.Generic;

using Domain = GalnoRas.Signature.Domain;

internal sealed class DocumentInfoProvider : TypeCache<DocumentInfoProvider>, IDocumentInfoProvider
{
	public Domain.IDocumentInfo GetDocumentInfo(DocumentInfoProcess process)
	{
		Domain.DocumentInfo documentInfo = new Domain.DocumentInfo();
		documentInfo.PageCount = 1;
		documentInfo.Pages = new List<Domain.PageInfo>()
		{
			new Domain.PageInfo
			{
				Height = 0,
				Width = 0,
				PageNumber = 1
			}
		};
		documentInfo.WidthForMaxHeight = 0;
		documentInfo.MaxPageHeight = 0;
		documentInfo.FileType = Domain.FileType.PFX;
		documentInfo.Size = 0;
		return documentInfo;
	}
}
