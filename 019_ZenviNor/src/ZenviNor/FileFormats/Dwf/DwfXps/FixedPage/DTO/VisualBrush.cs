/*
 * Maps a VisualBrush XML element to an object for XmlSerializer: the transform and visual content
 * come from property-element children, while opacity, geometry strings, tiling and unit settings
 * come from attributes. The constructor seeds the values kept when an attribute is absent, and the
 * DefaultValue markers keep the serializer from writing attributes that still hold those values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    /// <remarks>
    /// <para>DTO implementation for VisualBrush</para>
    /// <para><see href="https://docs.microsoft.com/en-us/dotnet/api/system.windows.media.visualbrush?view=netframework-4.7.2&amp;preserve-view=true" /></para>
    /// </remarks>
    /// <seealso cref="VisualBrushTransform" />
    /// <seealso cref="VisualBrushVisual" />
    /// <seealso cref="Opacity" />
    /// <seealso cref="Transform" />
    /// <seealso cref="Viewbox" />
    /// <seealso cref="Viewport" />
    /// <seealso cref="TileMode" />
    /// <seealso cref="ViewboxUnits" />
    /// <seealso cref="ViewportUnits" />
    /// <seealso cref="Visual" />
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [XmlType]
    [XmlRoot("VisualBrush", IsNullable = false)]
    [ComVisible(false)]
    public class VisualBrush
    {
        /// <summary>
        /// Backing fields let the constructor set defaults before deserialization assigns any
        /// attribute present in the XML.
        /// </summary>
        private double opacity;

        private TileMode tileMode;

        private ViewUnits viewboxUnits, viewportUnits;

        /// <summary>
        /// Defaults are opacity 1, no tiling and absolute units for both viewbox and viewport; an
        /// element without these attributes keeps them.
        /// </summary>
        public VisualBrush()
        {
            this.opacity = 1;
            this.tileMode = TileMode.None;
            this.viewboxUnits = ViewUnits.Absolute;
            this.viewportUnits = ViewUnits.Absolute;
        }

        /// <summary>
        /// Property-element form of the transform, read from a VisualBrush.Transform child; the
        /// Transform string attribute below is the attribute form and is stored separately.
        /// </summary>
        [XmlElement("VisualBrush.Transform")]
        public Transform VisualBrushTransform { get; set; }

        [XmlElement("VisualBrush.Visual")]
        public Visual VisualBrushVisual { get; set; }

        /// <summary>
        /// DefaultValue(1) matches the constructor, so an opacity of 1 is omitted on writing and
        /// restored as 1 on reading.
        /// </summary>
        [DefaultValue(1D)]
        [XmlAttribute]
        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        [XmlAttribute]
        public string Transform { get; set; }

        [XmlAttribute]
        public string Viewbox { get; set; }

        [XmlAttribute]
        public string Viewport { get; set; }

        /// <summary>
        /// Same pairing as Opacity: TileMode.None is both the constructor default and the value the
        /// serializer leaves out.
        /// </summary>
        [DefaultValue(TileMode.None)]
        [XmlAttribute]
        public TileMode TileMode
        {
            get { return tileMode; }
            set { tileMode = value; }
        }

        /// <summary>
        /// Without a DefaultValue the units attribute is written even when it holds Absolute.
        /// </summary>
        [XmlAttribute]
        public ViewUnits ViewboxUnits
        {
            get { return viewboxUnits; }
            set { viewboxUnits = value; }
        }

        [XmlAttribute]
        public ViewUnits ViewportUnits
        {
            get { return viewportUnits; }
            set { viewportUnits = value; }
        }

        /// <summary>
        /// String attribute form of the visual, held apart from the VisualBrushVisual child element
        /// that carries parsed content.
        /// </summary>
        [XmlAttribute]
        public string Visual { get; set; }
    }
}
