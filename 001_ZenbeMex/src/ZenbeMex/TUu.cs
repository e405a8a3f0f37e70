/*
 * Passes m() to O on the writer's j() result; copies pass a new instance to B.
 */
namespace ZenbeMex
{
    internal sealed class TUu : OUu
    {
        public TUu()
        {
        }
	public override void OUuiFt(ze writer)
	{
		writer.j().O(this.m());
	}

	public override OUu OUuiFn()
	{
		TUu copy = new TUu();
		this.B(copy);
		return copy;
	}

    }
}
