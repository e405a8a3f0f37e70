/*
 * Reports types and a jCp for a layout item; d is re-read through m on every access.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

namespace ZenbeMex.Layout.Core
{
	internal sealed partial class iCp : LCp
	{
		public override Type LCpiFt()
		{
			return dcc;
		}

		public override Type LCpiFn()
		{
			// Falls back to dcc when d is null.
			return this.d?.GetType() ?? dcc;
		}

		public override jCp LCpiFB()
		{
			return this.v;
		}

		internal object d
		{
			get
			{
				return this.m();
			}
		}
	}
}
