/*
 * Saves a document through an nE writer. The start override creates it from saveContext.b and the
 * options' printer settings, each page goes to it, and the end override calls h and returns output
 * parameters.
 */
using ZenbeMex.Saving;

namespace ZenbeMex.Internal
{
	internal sealed class PclDocumentWriter : CGa
	{
		/// <summary>
		/// Null until CGa1RIh runs, so the page and end overrides must be called after it.
		/// </summary>
		private nE pclWriter;

		public PclDocumentWriter()
		{
		}

		protected override void CGa1RIh(mbb saveContext, Rf state)
		{
			PclSaveOptions saveOptions = (PclSaveOptions)saveContext.d;
			kE printerOptions = saveOptions.d(saveContext.a);
			this.pclWriter = new nE(saveContext.b, printerOptions);
		}

		protected override void CGa1RIi(gu page)
		{
			this.pclWriter.g(page);
		}

		protected override ZenbeMex.Saving.SaveOutputParameters CGa1RIj()
		{
			this.pclWriter.h();
			return new ZenbeMex.Saving.SaveOutputParameters(iEb.i(-612573927));
		}
	}
}
