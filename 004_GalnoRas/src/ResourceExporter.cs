using System.IO;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Editor.HtmlCss.Resources.Images;

/// <summary>
/// Provides methods for saving resources to a folder.
/// </summary>
internal static class ResourceExporter
{
    /// <summary>
    /// Saves all images referenced by the declarations of the <paramref name="declarations"/> block.
    /// </summary>
    /// <param name="declarations">The declaration block.</param>
    /// <param name="outputDirectoryPath">The directory where the images are saved.</param>
    /// <returns>The number of saved images.</returns>
    internal static int ExportDocumentImages(CssDeclarationBlock declarations, string outputDirectoryPath)
    {
        // Counts one per Save call, not per declaration.
        int saved = 0;
        foreach (IValueItem item in declarations)
        {
            // Checks run in order. An item that matches a list-style image is not tested against
            // the other types.
            ListStyleImage2 listStyleImage = item as ListStyleImage2;
            if (listStyleImage != null && listStyleImage.GetImage() != null)
            {
                // Path.Combine ignores the directory when the file name is rooted.
                listStyleImage.GetImage().Save(Path.Combine(outputDirectoryPath, listStyleImage.GetImage().FilenameWithExtension));
                saved++;
                continue;
            }

            ListStyleProperty listStyle = item as ListStyleProperty;
            // The list-style shorthand adds at most one image.
            if (listStyle != null && listStyle.GetListStyleImage().GetImage() != null)
            {
                listStyle.GetListStyleImage().GetImage().Save(Path.Combine(outputDirectoryPath, listStyle.GetListStyleImage().GetImage().FilenameWithExtension));
                saved++;
            }
            else
            {
                BackgroundImageValue backgroundImage = item as BackgroundImageValue;
                if (backgroundImage != null)
                {
                    // A background value may hold several images. Only image resources are saved
                    // and counted; other images are skipped.
                    foreach (IImage image in backgroundImage.GetImages())
                    {
                        IImageResource resource = image as IImageResource;
                        if (resource != null)
                        {
                            resource.Save(Path.Combine(outputDirectoryPath, resource.FilenameWithExtension));
                            saved++;
                        }
                    }
                    continue;
                }

                BackgroundProperty background = item as BackgroundProperty;
                if (background != null)
                {
                    // Same as above, reached through the background shorthand.
                    foreach (IImage image in background.GetImage().GetImages())
                    {
                        IImageResource resource = image as IImageResource;
                        if (resource != null)
                        {
                            resource.Save(Path.Combine(outputDirectoryPath, resource.FilenameWithExtension));
                            saved++;
                        }
                    }
                }
            }
        }

        return saved;
    }

    /// <summary>
    /// Saves all fonts of the <paramref name="fontFace"/> font face.
    /// </summary>
    /// <param name="fontFace">The font face.</param>
    /// <param name="outputDirectoryPath">The directory where the fonts are saved.</param>
    /// <returns>The number of saved fonts.</returns>
    internal static int ExportFonts(CssFontFace fontFace, string outputDirectoryPath)
    {
        // Every font resource is saved without filtering, so the return equals the list count once
        // all saves succeed. A failing save throws and stops the loop.
        for (int i = 0; i < fontFace.GetFontResources().Count; i++)
        {
            FontResourceBase font = fontFace.GetFontResources()[i];
            font.Save(Path.Combine(outputDirectoryPath, font.FilenameWithExtension));
        }

        return fontFace.GetFontResources().Count;
    }

    /// <summary>
    /// Saves all font resources of the sources of the <paramref name="rule"/> rule.
    /// </summary>
    /// <param name="rule">The font face rule.</param>
    /// <param name="outputDirectoryPath">The directory where the resources are saved.</param>
    /// <returns>The number of saved resources.</returns>
    internal static int ExportPresentationImages(FontFaceRule3 rule, string outputDirectoryPath)
    {
        int saved = 0;
        for (int i = 0; i < rule.GetSources().Count; i++)
        {
            FontFaceRule3.FontSourceList sourceList = rule.GetSources()[i];
            // Null source lists and null sources are skipped. Only sources that carry a resource
            // are saved and counted.
            if (sourceList != null)
            {
                for (int j = 0; j < sourceList.GetItems().Count; j++)
                {
                    FontFaceRule3.FontSourceList.FontSource source = sourceList.GetItems()[j];
                    if (source != null)
                    {
                        FontFaceRule3.FontSourceList.FontResourceSource resourceSource = source as FontFaceRule3.FontSourceList.FontResourceSource;
                        if (resourceSource != null && resourceSource.HasResource())
                        {
                            resourceSource.GetResource().Save(Path.Combine(outputDirectoryPath, resourceSource.GetResource().FilenameWithExtension));
                            saved++;
                        }
                    }
                }
            }
        }

        return saved;
    }

    /// <summary>
    /// Saves all images and fonts referenced by the rules of the <paramref name="node"/> node and its nested rules.
    /// </summary>
    /// <param name="node">The node containing the rules.</param>
    /// <param name="outputDirectoryPath">The directory where the resources are saved.</param>
    /// <returns>The number of saved resources.</returns>
    internal static int ExportAllResources(CompositeNode2 node, string outputDirectoryPath)
    {
        int saved = 0;
        // Each rule takes the first branch that matches: style rule, font face, FontFaceRule3, or
        // nested composite. Rules of any other type add nothing.
        foreach (CssRule rule in node.Children())
        {
            StyleEntry style = rule as StyleEntry;
            if (style != null)
            {
                saved += ExportDocumentImages(style.GetDeclarations(), outputDirectoryPath);
                continue;
            }

            CssFontFace fontFace = rule as CssFontFace;
            if (fontFace != null)
            {
                saved += ExportFonts(fontFace, outputDirectoryPath);
            }
            else
            {
                FontFaceRule3 fontFaceRule = rule as FontFaceRule3;
                if (fontFaceRule != null)
                {
                    saved += ExportPresentationImages(fontFaceRule, outputDirectoryPath);
                }
                else
                {
                    CompositeNode2 nested = rule as CompositeNode2;
                    if (nested != null)
                    {
                        // Recursion goes as deep as the rules are nested.
                        saved += ExportAllResources(nested, outputDirectoryPath);
                    }
                }
            }
        }

        return saved;
    }
}
