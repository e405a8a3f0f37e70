namespace ZenbeMex
{
    /// <summary>
    /// Helps with <see cref="zs"/> enum.
    /// </summary>
    internal static class pTa
    {
        /// <summary>
        /// Returns name of language culture for LCID value.
        /// </summary>
        internal static string a(int lcid)
        {
            // Special cases take priority over the general table, since the table gives the wrong
            // name for these codes.
            string name = GetSpecialCultureName(lcid);

            if (VO.d(name))
                return name;

            name = Es.h(lcid);

            return name;
        }

        /// <summary>
        /// Returns LCID for language culture name.
        /// </summary>
        internal static int c(string name)
        {
            int lcid = GetSpecialLcid(name);

            // InvariantCulture doubles as the "not found" result at every stage.
            if (lcid != (int)zs.InvariantCulture)
                return lcid;

            lcid = Es.f(name);

            // A second lookup on the upper-cased name catches names the first lookup missed
            // because of case.
            if (lcid == (int)zs.InvariantCulture)
                lcid = Es.g(name.ToUpperInvariant());            

            return lcid;
        }

        /// <summary>
        /// Returns correct name of the language culture for LCID value which points to an unknown language.
        /// </summary>
        private static string GetSpecialCultureName(int lcid)
        {
            switch ((zs)lcid)
            {
                case zs.SpanishSpainTraditionalSort:
                    return iEb.i(-612943544);
                case zs.FrenchWestIndies:
                    return iEb.i(-612415349);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns correct LCID for the unknown language.
        /// </summary>
        private static int GetSpecialLcid(string name)
        {
            // Throws on a null name, since ToLowerInvariant is called on it directly.
            string nameLower = name.ToLowerInvariant();

            // Only the French West Indies name is special-cased in this direction; the
            // traditional-sort Spanish name goes through the general lookup.
            return (int)(nameLower == iEb.i(-612415349) ? zs.FrenchWestIndies : zs.InvariantCulture);
        }
    }
}
