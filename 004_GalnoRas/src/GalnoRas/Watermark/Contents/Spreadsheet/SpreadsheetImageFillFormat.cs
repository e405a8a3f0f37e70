/*
 * Exposes a cell-library fill format's texture fill as a watermarkable background image, with
 * tiling and transparency settings. Reading BackgroundImage creates a wrapper from an existing
 * texture the first time and caches it in _image. Setting it detaches the cached image from the
 * texture fill, switches the fill type and attaches the new image. The TileAsTexture and
 * Transparency setters call ValidateBackgroundImage first, so they are meant to run after an image
 * is in place. Their getters return false and 0 when there is no image.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetImageFillFormat : OfficeImageFillFormat<SpreadsheetWatermarkableImage>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SpreadsheetContent _content;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Drawing.FillFormat _fillFormat;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetWatermarkableImage _image;

        internal SpreadsheetImageFillFormat(Aspose.Cells.Drawing.FillFormat fillFormatArg, SpreadsheetContent contentArg)
        {
            _fillFormat = fillFormatArg;
            _content = contentArg;
        }

        public override bool TileAsTexture
        {
            // True only when both a background image and a tile option exist.
            get { return BackgroundImage != null && _fillFormat.TextureFill.TilePicOption != null; }

            set
            {
                ValidateBackgroundImage();

                if (value)
                {
                    _fillFormat.TextureFill.TilePicOption = new Aspose.Cells.Drawing.TilePicOption();
                }
                else
                {
                    // Turning tiling off assigns a new picture-format option of type Stack.
                    _fillFormat.TextureFill.PicFormatOption = new Aspose.Cells.Drawing.PicFormatOption();
                    _fillFormat.TextureFill.PicFormatOption.Type = Aspose.Cells.Drawing.FillPictureType.Stack;
                }
            }
        }

        public override double Transparency
        {
            get { return BackgroundImage != null ? _fillFormat.TextureFill.Transparency : 0; }

            set
            {
                ValidateBackgroundImage();
                // Transparency must lie in the range 0 to 1 before it is written to the texture
                // fill.
                ArgumentGuard2.RequireInRange("value", value, 0, 1);

                _fillFormat.TextureFill.Transparency = value;
            }
        }

        public override SpreadsheetWatermarkableImage BackgroundImage
        {
            get
            {
                // A wrapper is built only for a texture fill with image data. Otherwise null is
                // returned and nothing is cached, so the check runs again on the next read.
                if (_image == null && _fillFormat.FillType == Aspose.Cells.Drawing.FillType.Texture && _fillFormat.TextureFill != null && _fillFormat.TextureFill.ImageData != null)
                {
                    _image = new SpreadsheetWatermarkableImage(_fillFormat.TextureFill, _content);
                }

                return _image;
            }

            set
            {
                // The evaluation-limit check runs before anything in the fill is changed.
                EvaluationLimits.ValidatePartChange();

                // The previous image is detached from this texture fill before it is replaced or
                // cleared.
                if (_image != null)
                {
                    _image.RemoveTextureFill(_fillFormat.TextureFill);
                }

                if (value == null)
                {
                    // Clearing resets the fill to None only when it is currently a texture, so
                    // other fill types stay as they are.
                    if (_fillFormat.FillType == Aspose.Cells.Drawing.FillType.Texture)
                    {
                        _fillFormat.FillType = Aspose.Cells.Drawing.FillType.None;
                    }
                }
                else
                {
                    _fillFormat.FillType = Aspose.Cells.Drawing.FillType.Texture;

                    // The new image is bound to this workbook's content first and then added to
                    // the texture fill.
                    value.AttachContent(_content);
                    value.AddTextureFill(_fillFormat.TextureFill);
                }

                _image = value;
            }
        }
    }
}
