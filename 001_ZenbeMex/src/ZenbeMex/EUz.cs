/*
 * After calling K, chooses a value from m() based on N, Y and the current HUziFn, passes it to
 * HUziFm, then calls HUziFO.
 */
namespace ZenbeMex;

internal sealed class EUz : PUz
{
	internal EUz(HUz owner, oUz source)
		: base(owner, source)
	{
	}

	public override void RUziFd(dUt target)
	{
		K(target);
		if (b().HUziFn() != null)
		{
			// If HUziFn already matches this N/Y combination's value, it goes back to HUziFm with
			// null and the method returns.
			if ((N() && !Y() && (object)b().HUziFn() == m().g()) || (!N() && Y() && (object)b().HUziFn() == m().e()) || (!N() && !Y() && (object)b().HUziFn() == m().Y()))
			{
				b().HUziFm(b().HUziFn(), null);
				b().HUziFO(target);
				return;
			}
			if ((object)b().HUziFn() == m().O() && (!N() || !Y()))
			{
				if (!N() && !Y())
				{
					b().HUziFm(m().Y(), null);
				}
				else
				{
					b().HUziFm(N() ? m().g() : m().e(), null);
				}
				b().HUziFO(target);
				return;
			}
		}
		if (N())
		{
			// When both N and Y are set, HUziFm is skipped.
			if (!Y())
			{
				b().HUziFm(m().u(), null);
			}
		}
		else if (iUt.d(O(), u(), 2.0))
		{
			b().HUziFb(false);
			b().HUziFm(m().Y(), null);
		}
		else
		{
			b().HUziFb(true);
			b().HUziFm(m().O(), null);
		}
		b().HUziFO(target);
	}
}
