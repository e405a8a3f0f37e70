using ZenviNor.FileFormats.Dwf.Whip.Objects;
using System.Collections.Generic;

namespace ZenviNor.ImageOptions
{
    using ZenviNor.FileFormats.Cad;

    using CAD;

    /// <summary>
    /// Represents rasterization options for DWF drawings.
    /// </summary>
    public class DwfRasterizationOptions : VectorRasterizationOptions, IRasterizationOptions
    {
        private List<string> entities = new List<string>();
        /// <summary>
        /// Initializes a new instance of the <see cref="DwfRasterizationOptions"/> class.
        /// </summary>
        public DwfRasterizationOptions()
        {
        }

        /// <summary>
        /// RenderResult is a public field that may be null. Callers must check it before invoking
        /// it.
        /// </summary>
        public delegate void CadRenderHandler(CadRenderResult result);
        public CadRenderHandler RenderResult;

        /// <summary>
        /// Gets or sets options to flexibly render only needed type of entitys in the file.
        /// </summary>
        public TypeOfEntities TypeOfEntities { get; set; }

        /// <summary>
        /// Gets or sets value to flexibly resize the image according to different layout size.
        /// </summary>
        public bool AutomaticLayoutsScaling { get; set; }

        /// <summary>
        /// Gets or sets array of document layouts to render.
        /// </summary>
        public string[] Layouts { get; set; }

        public FileFormats.Cad.CadDrawTypeMode DrawType { get; set; }

        /// <summary>
        /// The default is DWFAutoselect, which matches NoScaling being false.
        /// </summary>
        private ScalingMode compMode = ScalingMode.DWFAutoselect;

        internal ScalingMode GetScalingMode()
        {
            return this.compMode;
        }

        /// <summary>
        /// This does not update noScaling, so after a call NoScaling may no longer match the mode.
        /// </summary>
        internal void SetScalingMode(ScalingMode value)
        {
            this.compMode = value;
        }

        private bool noScaling = false;
        public bool NoScaling {
            get
            {
                return this.noScaling;
            }
            // Setting this overwrites any mode chosen through SetScalingMode: true selects
            // DWFTrueValue and false selects DWFAutoselect.
            set {
                this.noScaling = value;
                if (value)
                    this.compMode = ScalingMode.DWFTrueValue;
                else
                    this.compMode = ScalingMode.DWFAutoselect;
            }
        }
    }
}
