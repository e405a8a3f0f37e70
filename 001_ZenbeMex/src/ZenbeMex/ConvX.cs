namespace ZenbeMex
{
    internal static class ConvX
    {
        /// <summary>
        /// Converts a user-defined style to a built-in one (if possible) and sets its properties.
        /// </summary>
        internal static void ConvertAndSet(string styleName, StyleCollection styles, bool propertiesOnly,
            bool overrideBuiltin, bool autoRenameUserDefined, Style destStyle)
        {
            ValidationHelper.NotNullOrEmpty(styleName, @"styleName");
            ValidationHelper.NotNull(styles, @"styles");
            ValidationHelper.NotNull(destStyle, @"destStyle");

            // With propertiesOnly set, the style stays user-defined and no built-in match is
            // attempted.
            StyleIdentifier styleId = StyleIdentifier.User;
            if (!propertiesOnly)
            {
                // Try to convert the name to a built-in enum value.
                styleId = StyleNameConverter.ConvertNameToBuiltInEnum(styleName);

                // Try again with the lower-case version of the name.
                if (overrideBuiltin && styleId == StyleIdentifier.User)
                {
                    // The lower-case retry is made only when overriding built-in styles is
                    // allowed.
                    styleId = StyleNameConverter.ConvertNameToBuiltInEnum(styleName.ToLower());
                }
            }

            // Use the canonical name of the built-in style.
            if (styleId != StyleIdentifier.User)
            {
                styleName = StyleNameConverter.GetBuiltInStyleName(styleName);
            }

            // Check if there already is a style with such identifier.
            if (styles.Contains(styleId))
            {
                if (autoRenameUserDefined)
                {
                    // The existing style holding this identifier is looked up to decide between
                    // renaming and replacing.
                    Style exStyle = styles.GetByNameForImport(styleId, false);
                    if (exStyle.Name == styleName && exStyle.Type == StyleType.Paragraph &&
                        destStyle.Type == StyleType.Character)
                    {
                        // A character style whose name clashes with an existing paragraph style
                        // gets a "+" suffix, so both can coexist. It then becomes user-defined.
                        styleName += @"+";

                        // The renamed style is processed as a user-defined one.
                        styleId = StyleIdentifier.User;
                    }
                    else
                    {
                        // Replace the existing style with the destination style.
                        styles.Remove(exStyle);
                    }
                }
                else
                {
                    // Otherwise make it a user-defined style.
                    styleId = StyleIdentifier.User;
                }
            }

            // Get the built-in style index (if the style doesn't have one then it is 12287).
            int builtinIndex = BuiltInStyleHelper.GetBuiltInStyleIndex(styleId);
            // Styles without a built-in index take the collection's next free identifier instead.
            if (builtinIndex == 12287)
            {
                builtinIndex = styles.NextStyleIdentifier;
            }

            destStyle.StyleIdentifier = styleId;
            destStyle.Name = styleName;
            // Both built-in id properties always receive the same index.
            destStyle.BuiltInStyleId = builtinIndex;
            destStyle.BuiltInStyleId2 = builtinIndex;
        }
    }
}
