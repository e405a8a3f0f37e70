/// <summary>
/// Loops the composite's reader while d accepts, handing each Q value to the callback when one is
/// given. When N0a.n returns false, a z match calls R0a.a and is counted; otherwise Lua1RIg is
/// called. More than one match nulls lb().fa and disables DisplayBackgroundShape, and Sa(true,
/// true) runs in every case.
/// </summary>
internal static class CompositeProcessor
{
    internal static void Process(X0a composite, lsa callback)
    {
        int num = 0;
        V0a reader = composite.nb();
        while (reader.d(iEb.i(-612389600)))
        {
            if (callback != null)
            {
                callback.a(reader.Q());
            }
            if (!N0a.n(composite, true))
            {
                if (reader.z() == iEb.i(-612395963))
                {
                    R0a.a(composite);
                    num++;
                }
                else
                {
                    reader.Lua1RIg();
                }
            }
        }
        if (num > 1)
        {
            composite.lb().fa((object)null);
            composite.lb().ViewOptions.DisplayBackgroundShape = false;
        }
        composite.Sa(true, true);
    }
}
