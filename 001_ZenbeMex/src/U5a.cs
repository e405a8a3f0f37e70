/// <summary>
/// Writes the style collection's default values through the writer's I5a, then visits every style
/// and, for each whose id passes VO.d, writes only the values that differ from those defaults,
/// followed by the id and n(). A style that matches every default still writes its id.
/// </summary>
internal static class U5a
{
	internal static void a(w6a writer)
	{
		I5a sb = writer.R();
		Hka sx = writer.K().Styles.P();
		sb.z(iEb.i(-612545608));
		sb.E(iEb.i(-612588204), sx.C());
		sb.P(iEb.i(-612588362), sx.o());
		sb.P(iEb.i(-612588390), sx.q());
		sb.P(iEb.i(-612588414), sx.r());
		sb.P(iEb.i(-612588310), sx.p());
		sb.E(iEb.i(-612588501), sx.B());
		sb.z(iEb.i(-612578176));
		for (int i = 0; i < sx.D(); i++)
		{
			Gka sd = sx.I(i);
			string styleId = Vua.H(sd.i(), string.Empty);
			if (VO.d(styleId))
			{
				if (sd.l() != sx.q())
				{
					sb.P(iEb.i(-612588335), sd.l());
				}
				if (sd.m() != sx.r())
				{
					sb.P(iEb.i(-612588348), sd.m());
				}
				if (sd.k() != sx.p())
				{
					sb.P(iEb.i(-612588527), sd.k());
				}
				if (sd.r() != sx.B())
				{
					sb.E(iEb.i(-612588541), sd.r());
				}
				if (sd.j() != sx.o())
				{
					sb.P(iEb.i(-612588217), sd.j());
				}
				sb.C(styleId);
				sb.n();
			}
		}
		sb.r();
		sb.r();
	}
}
