/*
 * Joins the written text of VU9 entities, which can be given singly, as an array or as a PC3.
 */
using System.Text;

namespace ZenbeMex.Building_Blocks
{
	internal sealed class eUX : TUw
	{
		internal eUX(VU9 entity) : base(entity)
		{
		}

		internal eUX(params VU9[] entities) : base(new PC3(entities))
		{
		}

		internal eUX(PC3 col) : base(col)
		{
		}

		protected override void TUwiFe(StringBuilder builder)
		{
			int num = this.t();
			for (int i = 0; i < num; i++)
			{
				// The separator goes only between items, so three items give a, sep, b, sep, c.
				if (i != 0)
				{
					builder.Append(YFP.O(-745831290));
				}
				base[i].VU9iFd4(builder);
			}
		}
	}
}
