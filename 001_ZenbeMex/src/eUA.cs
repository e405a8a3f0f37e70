/// <summary>
/// Abstract base whose subclasses supply only a name; it passes nUA that name, false, null and a
/// fixed VU9 set built by RC3.K.
/// </summary>
internal abstract class eUA : nUA
{
	protected eUA(string name)
		: base(name, false, null, RC3.K(new VU9[] { VU9.B, VU9.n, VU9.t, VU9.fK, VU9.XK, VU9.sK, VU9.QK, VU9.aK, VU9.HK, VU9.wK, VU9.zK, VU9.lK, VU9.xK, VU9.kK, VU9.SK, VU9.RK, VU9.PK, VU9.EK, VU9.qK, VU9.DK, VU9.hK, VU9.CK, VU9.WK, VU9.oK, VU9.JK, VU9.GK, VU9.ZK, VU9.iK, VU9.LK }))
	{
	}
}
