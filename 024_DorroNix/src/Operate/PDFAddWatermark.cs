/*
 * Stamps one image onto chosen PDF pages and saves the result. Process opens the source and asks
 * CreateImageStamps for one stamp per configured position. It adds every stamp to each listed
 * page, reports progress after each page and saves once at the end. Any exception becomes Fail,
 * with its message returned and the full text logged.
 */
using DorroNix.App;
using System;
using System.Collections.Generic;
using DraneZo;
using System.Drawing;
using DorroNix.Entity;

namespace DorroNix.Operate
{
    public class PDFAddWatermark : ProcessBase
    {
        public PDFAddWatermark(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// PDF添加图片水印
        /// </summary>
        public MethodResult Process(Entity.PDFAddWatermarkTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document doc = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    List<ImageStamp> imageStamps = CreateImageStamps(input);
                    foreach (int page in input.Pages)
                    {
                        foreach (var imageStamp in imageStamps)
                        {
                            doc.Pages[page].AddStamp(imageStamp);
                        }
                        // Returning Abort here leaves the using block before Save, so no output
                        // file is written.
                        if (!SetProgress(page))
                            return Entity.MethodResult.Abort;
                    }
                    doc.Save(input.DestPath);
                }
                return Entity.MethodResult.Success;
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return Entity.MethodResult.Fail;
            }
        }

        /// <summary>
        /// 根据配置创建 ImageStamps
        /// </summary>
        protected List<ImageStamp> CreateImageStamps(Entity.PDFAddWatermarkTaskInput input)
        {
            // The image is opened only to read its pixel size, and each stamp loads the file again
            // from the path.
            System.Drawing.Image img = System.Drawing.Image.FromFile(input.WaterMarkPath);
            List<ImageStamp> result = new List<ImageStamp>();

            //旋转角度
            Rotation[] rotations = new[]{
                Rotation.None,
                Rotation.on90,
                Rotation.on180,
                Rotation.on270
            };
            int rotateIndex = input.Rotate;
            // Maps Rotate onto the array: 2 gives on180, while -1, 4 or any other out-of-range
            // value falls back to 0, which means no rotation.
            if (rotateIndex < 0 || rotateIndex >= rotations.Length)
            {//防止非法值，-1一起恢复到0
                rotateIndex = 0;
            }//end if

            // One stamp per position, all with the same size, rotation and opacity; an empty
            // WaterPos list yields no stamps, so pages are saved unchanged.
            foreach (PDFWaterPos pos in input.WaterPos)
            {//用户指定的水印位置
                //添加一个新的图片印章
                ImageStamp imageStamp = new ImageStamp(input.WaterMarkPath);
                //不作为背景
                imageStamp.Background = false;

                //用于从网页或页面左侧指定图章的缩进。
                imageStamp.XIndent = pos.X;
                //用于从网页或页面底端指定图章的缩进。
                imageStamp.YIndent = pos.Y;

                //使用图片的原始宽度和高度
                imageStamp.Height = img.Height;
                imageStamp.Width = img.Width;

                //设置旋转角度
                //取值: None, on90, on180, on270
                imageStamp.Rotate = rotations[rotateIndex];

                //设置透明度  取值：0-1
                imageStamp.Opacity = input.Opacity;

                result.Add(imageStamp);
            }

            img.Dispose();
            return result;
        }
    }
}
