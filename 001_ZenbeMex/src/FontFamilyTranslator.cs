    /// <summary>
    /// Holds a locale check that returns true only for identifiers 255 and 22016.
    /// </summary>
    internal abstract class FontFamilyTranslator
    {
        protected FontFamilyTranslator()
        {
        }

        public static bool IsCaseInsensetiveFontMatchDisable(int localeId)
        {
            if (localeId == 255 || localeId == 22016)
                return true;
            return false;
        }
    }
