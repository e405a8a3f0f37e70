/*
 * Renders diagram pages to SVG through Aspose.Diagram for the viewer it wraps. It chooses between
 * the viewer's own page renderer and the inherited page-stream path.
 */
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using System.IO;
using GalnoRas.Viewer.Options;
internal sealed class SvgImageSaver:SvgHtmlRenderer
{readonly VisioViewer viewer;VisioViewer GetViewer()
                    {
                        return viewer;
                    }
                    protected internal override void WritePageStream(int a, Stream x)
                    {
                        // When the viewer reports IsSinglePageEmpty, the page renderer is given
                        // the resources and settings and renders the page itself. Otherwise the
                        // base class writes the stream.
                        if (GetViewer().IsSinglePageEmpty())
                        {
                            Aspose.Diagram.Saving.SVGSaveOptions y = CreateSaveOptions(a);
                            GetViewer().PageRenderer().SetResources(resources, GetResourceSettings());
                            GetViewer().PageRenderer().RenderPage(a, x, y);
                        }
                        else
                        {
                            base.WritePageStream(a, x);
                        }
                    }
                    
                    protected override void RenderPage(int a, Stream x)
                    {
                        Aspose.Diagram.Saving.SVGSaveOptions y = CreateSaveOptions(a);
                        GetViewer().Payload().Save(x, y);
                    }
                    Aspose.Diagram.Saving.SVGSaveOptions CreateSaveOptions(int a)
                    {
                        Aspose.Diagram.Saving.SVGSaveOptions x = new Aspose.Diagram.Saving.SVGSaveOptions();
                        x.DefaultFont = htmlOptions.DefaultFontName;
                        // The requested page number is translated by the viewer's MapPageNumber
                        // before it becomes the save index.
                        x.PageIndex = GetViewer().MapPageNumber(a);
                        return x;
                    }
                }
