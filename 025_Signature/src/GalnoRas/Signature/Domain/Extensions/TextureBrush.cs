using System.IO;
using System.Drawing;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// TextureBrush class
    /// </summary>
    public class TextureBrush : Brush
    {
        #region Private Fields

        /// <summary>
        /// ImageGuid and ImageStream both read and write this one object. EnsureImageResource
        /// creates it on first use, so even reading either property creates it.
        /// </summary>
        private SignatureStreamBase textureBrushData;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush" /> class.
        /// </summary>
        public TextureBrush()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush" /> class.
        /// </summary>
        /// <param name="imageGuid">The image unique identifier.</param>
        public TextureBrush(string imageGuid)
        {
            this.ImageGuid = imageGuid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush" /> class from image stream.
        /// </summary>
        /// <param name="imageStream">The image stream</param>        
        public TextureBrush(Stream imageStream)
        {
            this.ImageStream = imageStream;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the image unique identifier.
        /// </summary>
        /// <value>The image unique identifier.</value>
        public string ImageGuid
        {
            get
            {
                return this.EnsureImageResource().GetFilePath();
            }

            set
            {
                this.EnsureImageResource().SetFilePath(value);
            }
        }

        /// <summary>
        /// Gets or sets the image stream.
        /// </summary>
        /// <value>The image stream.</value>
        public Stream ImageStream
        {
            get
            {
                return this.EnsureImageResource().GetInputStream();
            }

            set
            {
                this.EnsureImageResource().SetInputStream(value);
            }
        }

        private SignatureStreamBase TextureBrushData
        {
            get { return this.textureBrushData; }
            set { this.textureBrushData = value; }
        }
        internal SignatureStreamBase EnsureImageResource()
        {
            if (this.TextureBrushData == null)
            {
                this.TextureBrushData = new SignatureStreamBase();
            }

            return this.TextureBrushData;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Instance of the brush</returns>
        internal override System.Drawing.Brush CreateBrush(SignatureConfig setting, int width = 1, int height = 1)
        {         
            System.Drawing.Brush signBrush = null;
            // Like LoadImage, this resets the stream position first. The width and height select
            // the part of the image, from its top-left corner, that is used as the tile; they are
            // not the painted area.
            Stream stream = this.EnsureImageResource().GetCertificatePath(setting);
            StreamUtils.ResetPosition(stream);
            using (Image img = Image.FromStream(stream))
            {
                Rectangle dstRect = new Rectangle(0, 0, width, height);
                signBrush = new System.Drawing.TextureBrush(img, dstRect);
            }

            return signBrush;
        }

        internal Image LoadImage(SignatureConfig setting)
        {
            Stream stream = this.EnsureImageResource().GetCertificatePath(setting);
            // The position is reset so that an earlier read of the same stream does not leave
            // FromStream at its end. GDI+ may read from the stream for as long as the returned
            // Image lives, so the stream must stay open until the caller disposes the image.
            StreamUtils.ResetPosition(stream);
            return Image.FromStream(stream);
        }
        #endregion
    }
}
