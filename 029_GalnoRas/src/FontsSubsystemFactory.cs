    /*
     * Builds a fonts subsystem from a path; null or empty input, or a path that
     * FontResolver.Resolve turns into null or empty, yields null.
     */
    using Aspose.Note.Fonts;
    using System;

        internal static class FontsSubsystemFactory
        {
            public static DocumentFontsSubsystem Create(string path)
            {
                if (!String.IsNullOrEmpty(path))
                {
                    var resolved = FontResolver.Resolve(path);
                    if (!String.IsNullOrEmpty(resolved))
                        return new DocumentFontsSubsystem(resolved,null);
                }

                return null;
            }
        }
