/*
 * These enums give names to the integer codes used for watermark type and position, image DPI,
 * compression level and rotation; ImageHandle.ImageRotate casts its int argument to EnumImgRotate.
 */
namespace Common.Define
{
    //水印类型
    public enum EnumWatermarkType
    {
        WATERMAEK_TYPE_TEXT = 1,        //文字水印
        WATERMAEK_TYPE_IMAGE = 2        //图片水印
    }

    //图片位置
    public enum EnumWatermarkPos
    {
        WATERMAEK_POS_0 = 0,        //贴页面左下角
        WATERMAEK_POS_1 = 1,        //贴页面左中
        WATERMAEK_POS_2 = 2,        //贴页面左上角
        WATERMAEK_POS_3 = 3,        //贴页面上中
        WATERMAEK_POS_4 = 4,        //贴页面右上角
        WATERMAEK_POS_5 = 5,        //贴页面右中
        WATERMAEK_POS_6 = 6,        //贴页面右下角
        WATERMAEK_POS_7 = 7,        //贴页面下中
        WATERMAEK_POS_8 = 8,        //贴页面正中
        WATERMAEK_POS_9 = 9         //贴页面对角线方向铺满        
    }

    //图片dpi
    public enum IMAGEDPI
    {
        /// <summary>
        /// Each member's value is the DPI number itself, so casting a member to int gives dots per
        /// inch directly.
        /// </summary>
        IMAGE_DPI_72 = 72,
        IMAGE_DPI_96 = 96,
        IMAGE_DPI_100 = 100,
        IMAGE_DPI_150 = 150
    }

    //压缩等级
    public enum CompressType
    {
        COMPRESS_TYPE_CLARITY = 0,      //清晰优先
        COMPRESS_TYPE_NORMAL = 1,       //标准压缩
        COMPRESS_TYPE_CONDENSE = 2      //极简压缩
    }


    //旋转类型
    public enum EnumImgRotate
    {
        /// <summary>
        /// ImageRotate maps these codes to RotateFlipType, and ROTATE_0 or any value outside 1 to 5
        /// leaves the bitmap as it is.
        /// </summary>
        ROTATE_0 = 0,
        ROTATE_90 = 1,
        ROTATE_180 = 2,
        ROTATE_270 = 3,
        ROTATE_HORI = 4,
        /// <summary>
        /// ROTATE_VERT maps to Rotate180FlipX, which has the same value as RotateNoneFlipY, a
        /// top-to-bottom flip.
        /// </summary>
        ROTATE_VERT = 5
    }
}
