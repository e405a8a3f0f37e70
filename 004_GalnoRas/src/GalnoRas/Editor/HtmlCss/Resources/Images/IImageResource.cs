/*
 * An image resource that joins the HTML resource and image contracts and adds an aspect ratio. It
 * redeclares Type as ImageType and LinearDimensions with the new modifier.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

namespace GalnoRas.Editor.HtmlCss.Resources.Images
{
    public interface IImageResource : IHtmlResource, IImage
    {
        new ImageType Type { get; }

        Ratio AspectRatio { get; }

        new Dimensions LinearDimensions { get; }
    }
}
