/// <summary>
/// Sets shape.H3().b(true) when either of two checks passes. In the first, four named values all
/// exist and match a reference value through n(); in the second, four edge values all exist and
/// satisfy m(VU9.t). A missing value fails its check, and nothing here sets it false.
/// </summary>
internal static class yUX
{
	internal static void d(zU9 values, ZenbeMex.Drawing.Shape shape)
	{
		pU9 reference = values[YFP.O(-745915286)];
		if (reference != null)
		{
			pU9 first = values[YFP.O(-746428693)];
			pU9 second = values[YFP.O(-746428879)];
			pU9 third = values[YFP.O(-746428543)];
			pU9 fourth = values[YFP.O(-746429231)];
			if (first != null && first.B().n(reference.B()) && second != null && second.B().n(reference.B()) && third != null && third.B().n(reference.B()) && fourth != null && fourth.B().n(reference.B()))
			{
				shape.H3().b(true);
			}
		}
		pU9 edge1 = values[YFP.O(-746430203)];
		pU9 edge2 = values[YFP.O(-746428825)];
		pU9 edge3 = values[YFP.O(-746428491)];
		pU9 edge4 = values[YFP.O(-746428671)];
		if (edge1 != null && edge1.B().m(VU9.t) && edge2 != null && edge2.B().m(VU9.t) && edge3 != null && edge3.B().m(VU9.t) && edge4 != null && edge4.B().m(VU9.t))
		{
			shape.H3().b(true);
		}
	}
}
