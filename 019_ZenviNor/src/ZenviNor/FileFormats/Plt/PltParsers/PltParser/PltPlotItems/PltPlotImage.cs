/*
 * Places a raster image on the plot and computes its extent from the plot settings. ComputeSize
 * converts the image's pixel size to plot distance through the resolution and picks a start point
 * from the plotting mode. It then sets the end point and box from that start. ResolveImage later
 * decodes the stored buffer through the same settings. When the properties are not
 * PltPlotSettings, the image has zero size at the pen position.
 */
using System;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotImage : PltPlotObject
    {
        private Offset2D m_minimum;
        private Offset2D m_maximum;
        private Offset2D m_positionPoint;
        private Offset2D m_endPoint;
        private SegmentBuffer m_imageData;

        internal PltPlotImage(PltPlotProperties parameters, SegmentBuffer imageData) : base(parameters)
        {
            this.m_imageData = imageData;
            this.ComputeSize();
        }

        internal override Offset2D Start()
        {
            return this.m_positionPoint;
        }

        internal override Offset2D End()
        {
            return this.m_endPoint;
        }

        internal override Offset2D Min()
        {
            return this.m_minimum;
        }

        internal override Offset2D Max()
        {
            return this.m_maximum;
        }

        internal Canvas2 ResolveImage()
        {
            // The cast yields null when the properties are of another type; whatever TryCreate
            // leaves in its out parameter is returned.
            PltPlotSettings plotSettings = this.GetProperties() as PltPlotSettings;
            Canvas2 image;
            HandlerFactory5.TryCreate(plotSettings, this.m_imageData, out image);
            return image;
        }

        private void ComputeSize()
        {
            PltPlotSettings plotProperties = this.GetProperties() as PltPlotSettings;
            int resolution = plotProperties == null ? 300 : plotProperties.GetResolution();

            this.m_positionPoint = this.GetProperties().GetLineProperties().GetPosition();
            // Pixel size is divided by the resolution and multiplied by 1016; for example, 600
            // pixels at resolution 300 give 2032.
            float yOffset = plotProperties == null ? 0f : (float)plotProperties.GetHeight() / resolution * 1016f;
            float xOffset = plotProperties == null ? 0f : (float)plotProperties.GetWidth() / resolution * 1016f;

            if (plotProperties != null)
            {
                // Default and ScaledToFitArea start at the plotting area's minimum X, and
                // CenterOfPage and UserCentered start at the pen X, each minus the width offset.
                // The Y is the pen Y in all four cases. The two scaled modes replace both offsets
                // with the scale-to-fit size, and any other mode keeps the pen position.
                switch (plotProperties.GetPlottingMode())
                {
                    case PltPlottingMode.Default:
                        this.m_positionPoint = new Offset2D(plotProperties.GetPointSettings().GetPlottingArea().GetMinimum().GetX() - xOffset, plotProperties.GetLineProperties().GetPosition().GetY());
                        break;
                    case PltPlottingMode.CenterOfPage:
                        this.m_positionPoint = new Offset2D(plotProperties.GetLineProperties().GetPosition().GetX() - xOffset, plotProperties.GetLineProperties().GetPosition().GetY());
                        break;
                    case PltPlottingMode.ScaledToFitArea:
                        yOffset = plotProperties.GetScaleToFitHeight();
                        xOffset = plotProperties.GetScaleToFitWidth();
                        this.m_positionPoint = new Offset2D(plotProperties.GetPointSettings().GetPlottingArea().GetMinimum().GetX() - xOffset, plotProperties.GetLineProperties().GetPosition().GetY());
                        break;
                    case PltPlottingMode.UserCentered:
                        yOffset = plotProperties.GetScaleToFitHeight();
                        xOffset = plotProperties.GetScaleToFitWidth();
                        this.m_positionPoint = new Offset2D(plotProperties.GetLineProperties().GetPosition().GetX() - xOffset, plotProperties.GetLineProperties().GetPosition().GetY());
                        break;
                }
            }

            // The image is not rotated, so its box is the axis-aligned span between the start and
            // the start plus the offsets.
            this.m_endPoint = new Offset2D(this.Start().GetX() + xOffset, this.Start().GetY() + yOffset);
            this.m_maximum = new Offset2D(Math.Max(this.Start().GetX(), this.End().GetX()), Math.Max(this.Start().GetY(), this.End().GetY()));
            this.m_minimum = new Offset2D(Math.Min(this.Start().GetX(), this.End().GetX()), Math.Min(this.Start().GetY(), this.End().GetY()));
        }
    }
}
