/*
 * Walks a parsed style-sheet tree and writes each resource it references into a folder under the
 * resource's full file name: list-style images, background images and font sources. It returns how
 * many saves were made. The ElementGroup overload dispatches each child rule by type to the
 * declaration-block or font-face overloads, recurses into nested groups and sums their counts. Two
 * resources with the same file name go to the same path, and both saves are counted.
 */
using System.IO;

/// <summary>
/// Saves images and fonts referenced by style sheets into a folder
/// </summary>
internal static class EmbeddedFileExporter
{
    internal static int SaveEmbeddedFiles(DeclarationBlock block, string folder)
    {
        int count = 0;
        // Each declaration is tested against the handled kinds in turn, and a list-style image
        // match skips the remaining tests through continue.
        foreach (IVersionedItem item in block)
        {
            var listImage = item as ListStyleImage;
            if (listImage != null && listImage.Url() != null)
            {
                ((IResourceHandle)listImage.Url()).Save3(Path.Combine(folder, listImage.Url().FullFileName()));
                count++;
                continue;
            }

            var listStyle = item as ListStyleDeclaration;
            if (listStyle != null && listStyle.ImageValue().Url() != null)
            {
                ((IResourceHandle)listStyle.ImageValue().Url()).Save3(Path.Combine(folder, listStyle.ImageValue().Url().FullFileName()));
                count++;
            }
            else
            {
                // A background image may hold several fills. Only the fills that are drawing pages
                // are saved, and each one is counted separately.
                var backgroundImage = item as CssBackgroundImage;
                if (backgroundImage != null)
                {
                    foreach (FillContent fill in backgroundImage.GetImages())
                    {
                        var page = fill as IDrawingPage;
                        if (page != null)
                        {
                            ((IResourceHandle)page).Save3(Path.Combine(folder, page.FullFileName()));
                            count++;
                        }
                    }
                    continue;
                }

                // A full background declaration reaches its images through its BackgroundImage
                // part and is handled like a separate background image.
                var background = item as BackgroundStyle;
                if (background != null)
                {
                    foreach (FillContent fill in background.BackgroundImage().GetImages())
                    {
                        var page = fill as IDrawingPage;
                        if (page != null)
                        {
                            ((IResourceHandle)page).Save3(Path.Combine(folder, page.FullFileName()));
                            count++;
                        }
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Saves every font resource with no checks, so the count returned is the list size: three
    /// resources give 3.
    /// </summary>
    internal static int SaveEmbeddedFiles(FontFaceRule2 rule, string folder)
    {
        for (int i = 0; i < rule.GetFontResources().Count; i++)
        {
            FontResourceBase2 resource = rule.GetFontResources()[i];
            resource.Save3(Path.Combine(folder, resource.FullFileName()));
        }
        return rule.GetFontResources().Count;
    }

    /// <summary>
    /// Only URL sources that report being loaded are saved. Null lists, null sources and other
    /// kinds of source are passed over without being counted.
    /// </summary>
    internal static int SaveEmbeddedFiles(FontFaceRule rule, string folder)
    {
        int count = 0;
        for (int i = 0; i < rule.FontSources().Count; i++)
        {
            FontFaceRule.FontSourceList list = rule.FontSources()[i];
            if (list != null)
            {
                for (int j = 0; j < list.Sources().Count; j++)
                {
                    FontFaceRule.FontSourceList.FontSourceBase2 source = list.Sources()[j];
                    if (source != null)
                    {
                        var urlSource = source as FontFaceRule.FontSourceList.UrlFontSource;
                        if (urlSource != null && urlSource.IsLoaded())
                        {
                            urlSource.Resource().Save3(Path.Combine(folder, urlSource.Resource().FullFileName()));
                            count++;
                        }
                    }
                }
            }
        }
        return count;
    }

    internal static int SaveEmbeddedFiles(ElementGroup group, string folder)
    {
        int count = 0;
        foreach (CssRule2 rule in group.GetChildren())
        {
            SelectorRule selectorRule;
            FontFaceRule2 fontFaceRule2;
            FontFaceRule fontFaceRule;
            ElementGroup childGroup;

            // A rule that matches none of these four types adds nothing to the count.
            if ((selectorRule = rule as SelectorRule) != null)
            {
                count += SaveEmbeddedFiles(selectorRule.GetDeclarationBlock(), folder);
            }
            else if ((fontFaceRule2 = rule as FontFaceRule2) != null)
            {
                count += SaveEmbeddedFiles(fontFaceRule2, folder);
            }
            else if ((fontFaceRule = rule as FontFaceRule) != null)
            {
                count += SaveEmbeddedFiles(fontFaceRule, folder);
            }
            else if ((childGroup = rule as ElementGroup) != null)
            {
                // Nested groups are handled recursively, so rules at any depth add to the same
                // total.
                count += SaveEmbeddedFiles(childGroup, folder);
            }
        }
        return count;
    }
}
