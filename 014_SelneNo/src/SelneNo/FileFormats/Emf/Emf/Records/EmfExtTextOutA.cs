using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfExtTextOutA"/> record corresponds to the <see cref="NativeMethods.ExtTextOutA"/> method, 
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfExtTextOutA : EmfDrawingRecordType
    {
        /// <summary>
        /// Logical-coordinate rectangle used for clipping and opaquing. It is stored as given, with
        /// no normalization of its corners.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// ExScale and EyScale only take effect when this mode is Compatible. In other modes they
        /// are carried along but do not scale the text.
        /// </summary>
        private EmfGraphicsMode iGraphicsMode;
        /// <summary>
        /// Stored as given. No check is made for zero or negative factors.
        /// </summary>
        private float exScale;
        private float eyScale;
        /// <summary>
        /// Holds the single-byte string variant. EmfExtTextOutW has the same layout but keeps a
        /// wide-character string in WEmrText.
        /// </summary>
        private EmfText aEmrText;

        /// <summary>
        /// <para>A Rectangle object that defines a clipping and opaquing rectangle in logical coordinates for the specified EmrText object.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }

            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// <para>An EmfGraphicsMode value that specifies the current graphics mode when drawing text.</para>
        /// </summary>
        public EmfGraphicsMode IGraphicsMode
        {
            get
            {
                return iGraphicsMode;
            }

            set
            {
                iGraphicsMode = value;
            }
        }

        /// <summary>
        /// <para>The scaling factor in the x-axis direction if the nGraphicsMode is set to <see cref="EmfGraphicsMode.Compatible"/>.</para>
        /// </summary>
        public float ExScale
        {
            get
            {
                return exScale;
            }

            set
            {
                exScale = value;
            }
        }

        /// <summary>
        /// <para>The scaling factor in the y-axis direction if the nGraphicsMode is set to <see cref="EmfGraphicsMode.Compatible"/>.</para>
        /// </summary>
        public float EyScale
        {
            get
            {
                return eyScale;
            }

            set
            {
                eyScale = value;
            }
        }

        /// <summary>
        /// <para>An EmrText object that contains nondefault string members of the EmfExtTextOutA record. </para>
        /// </summary>
        public EmfText AEmrText
        {
            get
            {
                return aEmrText;
            }

            set
            {
                aEmrText = value;
            }
        }
    }
}
