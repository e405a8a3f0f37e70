/*
 * Keeps a text that qCciFY switches once to a second stored string while y() is PCf.Active and v
 * is false; both string overrides return that text unless v is set.
 */
using System.Diagnostics;
using ZenbeMex;

using SkiaSharp;






internal sealed class dCh : qCc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string text = YFP.O(-745829628);

		internal dCh(WC0 context, PV properties) : base(context)
		{
			this.c = (properties != null && VUZ.L(properties, 70));
		}

		internal override bool qCciFY()
		{
			if (this.y() != PCf.Active || this.v)
			{
				return false;
			}
			// Comparing first means U runs only on the first switch; later calls return true
			// without calling it again.
			if (this.text != YFP.O(-745875227))
			{
				this.text = YFP.O(-745875227);
				this.U(this.text);
			}
			return true;
		}

		protected override bool qCciFX(PV properties)
		{
			return properties != null && VUZ.L(properties, 70);
		}

		protected sealed override string qCciFI()
		{
			string result;
			if (this.v)
			{
				result = YFP.O(-746537120);
			}
			else
			{
				result = this.text;
			}
			return result;
		}

		protected sealed override string qCciFV()
		{
			string result;
			if (this.v)
			{
				result = YFP.O(-746537110);
			}
			else
			{
				result = this.text;
			}
			return result;
		}
	}
