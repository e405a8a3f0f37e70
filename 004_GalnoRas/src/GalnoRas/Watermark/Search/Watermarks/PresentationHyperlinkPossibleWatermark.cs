/*
 * Treats one hyperlink action of a presentation object as a candidate watermark. Every read, write
 * and removal is sent to the container under the stored action type.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Presentation;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class PresentationHyperlinkPossibleWatermark : HyperlinkPossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly IPresentationHyperlinkContainer container;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly PresentationHyperlinkActionType actionType;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// The base receives a null holder. This class keeps the container and action type itself
		/// and overrides Text and Detach to use them.
		/// </summary>
		internal PresentationHyperlinkPossibleWatermark(PossibleWatermark parent, IPresentationHyperlinkContainer container, PresentationHyperlinkActionType actionType)
			: base(parent, (IHyperlinkHolder)null)
		{
			this.container = container;
			this.actionType = actionType;
		}

		#endregion Constructors

		#region Properties

		public override string Text
		{
			get
			{
				// Each get asks the container again, so no hyperlink value is cached here.
				return this.container.GetHyperlink(this.actionType);
			}
			set
			{
				this.container.SetHyperlink(this.actionType, value);
			}
		}

		#endregion Properties

		#region Methods

		internal override void Detach()
		{
			this.container.SetHyperlink(this.actionType, null);
		}

		#endregion Methods
	}
}
