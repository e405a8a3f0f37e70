/*
 * Each GetPage call returns a new CadVertex3 typed as CadEntity5.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;



[Label]
internal sealed class PrimaryFactory : IPageProvider
{
	public PrimaryFactory() : base()
	{
	}

	public CadEntity5 GetPage()
	{
		return new CadVertex3();
	}
}
