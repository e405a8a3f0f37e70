using System.Runtime.InteropServices;
using DraneZo;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a collection of artifacts in a PDF document page. Allows to add and remove an artifacts from this collection.
	/// </summary>
	[ComVisible(false)]
	public class PdfArtifactCollection : RemoveOnlyListBase<PdfArtifact>
	{
		private readonly PdfPage page;

		private readonly DraneZo.ArtifactCollection artifacts;

		internal PdfArtifactCollection(PdfPage page)
		{
			this.page = page;
			artifacts = page.GetAsposePage().Artifacts;
			// Aspose collections are indexed from 1, so the loop runs from 1 to Count inclusive.
			for (int num = 1; num <= artifacts.Count; num++)
			{
				GetItems().Add(new PdfArtifact(artifacts[num], page));
			}
		}

		internal void AddArtifact(DraneZo.Artifact artifact)
		{
			GetItems().Add(new PdfArtifact(artifact, page));
		}

		internal override void OnItemRemoving(PdfArtifact artifact)
		{
			// Removing a wrapper also deletes the underlying artifact from the page.
			artifacts.Delete(artifact.GetArtifact());
		}
	}
}
