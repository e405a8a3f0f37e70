/*
 * Sealed OUQ variant that reports fixed values for d, b and m, copies itself, and offers a static
 * Evaluate that applies settings to a new instance, feeds it input and returns its integer result.
 */
using ZenbeMex.Fields;
using ZenbeMex.Bookmarks;
using ZenbeMex.Notes;
using ZenbeMex.Layout;
using ZenbeMex.Revisions;
using ZenbeMex.Themes;
using ZenbeMex.Settings;

namespace ZenbeMex.Shared
{
	internal sealed class AUQ : OUQ
	{
		public AUQ()
		{
		}

		internal override int d
		{
			get { return 9217; }
		}
		
		internal override int b
		{
			get { return 1; }
		}
		
		internal override int m
		{
			get { return 1; }
		}
		
		internal override string t
		{
			get { return IFc.O(338297217); }
		}
		
		protected override void OUQiFu()
		{
		}

		internal override OUQ OUQiFL3()
		{
			AUQ fr = new AUQ();
			OUQiFAK(fr);
			return fr;
		}

		internal override bool T
		{
			// True only when cUZiFg() is non-null and both N().S3() and h() hold.
			get { return cUZiFg() != null && cUZiFg().N().S3() && h(); }
		}
		
		internal override bool K
		{
			// Unlike T, a false S3() alone suffices here; when S3() is true, h() decides.
			get { return cUZiFg() != null && (!cUZiFg().N().S3() || h()); }
		}
		
		/// <summary>
		/// Settings go to nr before input reaches cUZiFN, and cUZiFz is read last.
		/// </summary>
		internal static int Evaluate(iUJ input, vUq settings)
		{
			AUQ fr = new AUQ();
			fr.nr(settings);
			fr.cUZiFN(input);
			return fr.cUZiFz();
		}
	}
}
