/*
 * Holds five optional strings. The defaults fill only the first four, with the second and third
 * sharing one pooled string, and FifthText stays null.
 */
using System.Linq;
using Aspose.Cells.GridDesktop;

#region TextOptions2

internal sealed class TextOptions2
{
	internal string FirstText;
	internal string SecondText;
	internal string ThirdText;
	internal string FourthText;
	internal string FifthText;

	internal TextOptions2(bool useDefaults)
	{
		if (useDefaults)
		{
			this.FirstText = StringPool.Lookup(-187908169);
			this.SecondText = StringPool.Lookup(-187771478);
			this.ThirdText = StringPool.Lookup(-187771478);
			this.FourthText = StringPool.Lookup(-187905598);
		}
	}
}

#endregion
