using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents GrdmResource.
    /// </summary>
    public class GrdmResource : AdjustmentLayerResource
    {
        /// <summary>
        /// Specifies the GrdmResource key.
        /// </summary>
        public const int TypeToolKey = 1735550061;

        /// <summary>
        /// Initializes a new instance of the <see cref="GrdmResource"/> class.
        /// </summary>
        /// <param name="psdVersion">The PSD version.</param>
        public GrdmResource(int psdVersion = 1) : base(TypeToolKey, psdVersion)
        {
            // A new unseeded Random is used here, so each instance gets its own seed in
            // 0..2147483646. Two default resources therefore differ in these 4 saved bytes.
            Random rnd = new Random();
            rndNumberSeed = rnd.Next(int.MaxValue);
            gradientName = "";
            gradientMode = GradientKind.Solid;
            InterpolationMethod = InterpolationMethod.Classic;
            // These are the two default color stops. point_2 keeps whatever Location Create gives
            // it. Save writes components in the order 1, 2, 3, then 0.
            IGradientColorPoint point_1 = GradientColorPoint.Create();
            point_1.Location = 0;
            point_1.RawColor.Components[1].Value = 0;
            point_1.RawColor.Components[2].Value = 0;
            point_1.RawColor.Components[3].Value = 0xffff;
            point_1.RawColor.Components[0].Value = 0;
            IGradientColorPoint point_2 = GradientColorPoint.Create();
            point_2.RawColor.Components[1].Value = 0xffff;
            point_2.RawColor.Components[2].Value = 0;
            point_2.RawColor.Components[3].Value = 0;
            point_2.RawColor.Components[0].Value = 0;
            List<IGradientColorPoint> colorPointsList = CollectionsFactory.CreateList<IGradientColorPoint>();
            colorPointsList.Add(point_1);
            colorPointsList.Add(point_2);
            colorPoints = colorPointsList.ToArray();
            // These are the two default transparency stops. Only the first is pinned to location
            // 0; the second keeps the Create defaults.
            List<IGradientTransparencyPoint> transparencyPointsList = CollectionsFactory.CreateList<IGradientTransparencyPoint>();
            GradientTransparencyPoint transparencyPoint = GradientTransparencyPoint.Create();
            transparencyPoint.Location = 0;
            transparencyPointsList.Add(transparencyPoint);
            transparencyPoint = GradientTransparencyPoint.Create();
            transparencyPointsList.Add(transparencyPoint);
            transparencyPoints = transparencyPointsList.ToArray();
            // Components are 16-bit. 0x8000 is 32768, half of the 65536-value range, used for
            // components 1 to 3 of the maximum color.
            minimumColor = new RawColor(PixelDataFormat.Rgba64Bpp);
            minimumColor.Components[1].Value = 0;
            minimumColor.Components[2].Value = 0;
            minimumColor.Components[3].Value = 0;
            minimumColor.Components[0].Value = 0;
            maximumColor = new RawColor(PixelDataFormat.Rgba64Bpp);
            maximumColor.Components[1].Value = 0x8000;
            maximumColor.Components[2].Value = 0x8000;
            maximumColor.Components[3].Value = 0x8000;
            maximumColor.Components[0].Value = 0;
        }

        /// <summary>
        /// Specifies flip activity of reversing gradient colors.
        /// </summary>
        public bool Reverse
        {
            get { return this.reverse; }
            set { this.reverse = value; }
        }

        private bool reverse = false;

        /// <summary>
        /// Specifies dithering.
        /// </summary>
        public bool Dither
        {
            get { return this.dither; }
            set { this.dither = value; }
        }

        private bool dither = false;

        /// <summary>
        /// Any interpolation other than Classic raises the version to at least 3, which adds the
        /// 4-byte algorithm field in both Length and Save. For example, base 1 becomes 3, and base
        /// 4 stays 4.
        /// </summary>
        public override int PsdVersion
        {
            get
            {
                if (InterpolationMethod != InterpolationMethod.Classic)
                    return Math.Max(base.PsdVersion, 3);

                return base.PsdVersion;
            }
        }

        /// <summary>
        /// Gets or sets a method of colors interpolation in the gradient ramp. Support introduced in PSD version 6.
        /// </summary>
        public InterpolationMethod InterpolationMethod
        {
            get { return interpolationMethod; }
            set { this.interpolationMethod = value; }
        }

        private InterpolationMethod interpolationMethod;

        /// <summary>
        /// Specifies gradient name (optional).
        /// </summary>
        public string GradientName
        {
            get { return this.gradientName; }
            set { this.gradientName = value; }
        }

        private string gradientName;

        /// <summary>
        /// Specifies expansion count (always 2).
        /// </summary>
        public short ExpansionCount
        {
            get { return this.expansionCount; }
            set { this.expansionCount = value; }
        }

        private short expansionCount = 2;

        /// <summary>
        /// Specifies interpolation (should be 4096).
        /// </summary>
        public short Interpolation
        {
            get { return this.interpolation; }
            set { this.interpolation = value; }
        }

        private short interpolation = 4096;

        /// <summary>
        /// Gets mapPercentage value.
        /// </summary>
        /// <returns>Mapping percent level.</returns>
        internal short GetGradientSize()
        {
            return mapPercentage;
        }

        /// <summary>
        /// Defaults to 32. GetGradientSize reads this value and Save writes it as a short.
        /// </summary>
        private short mapPercentage = 32;

        /// <summary>
        /// Gets or sets gradient activity (Linear must always be 1).
        /// </summary>
        public GradientKind GradientMode
        {
            get { return this.gradientMode; }
            set { this.gradientMode = value; }
        }

        private GradientKind gradientMode;

        /// <summary>
        /// Gets or sets random number seed min for Noise Gradient (0 - 2147483647).
        /// </summary>
        public int RndNumberSeed
        {
            get { return this.rndNumberSeed; }
            set { this.rndNumberSeed = value; }
        }

        private int rndNumberSeed;

        /// <summary>
        /// Gets or sets transparency. True if enabled. Clients should compute this based on the transparency stops given in this descriptor.
        /// </summary>
        public short ShowTransparency
        {
            get { return this.showTransparency; }
            set { this.showTransparency = value; }
        }

        private short showTransparency;

        /// <summary>
        /// Gets or sets vector color. True if enabled. Clients should compute this based on the color stops given in this descriptor.
        /// </summary>
        public short UseVectorColor
        {
            get { return this.useVectorColor; }
            set { this.useVectorColor = value; }
        }

        private short useVectorColor = 1;

        /// <summary>
        /// Gets or sets roughness max (0 - 4096).
        /// </summary>
        public int Roughness
        {
            get { return this.roughness; }
            set { this.roughness = value; }
        }

        private int roughness = 2048;

        /// <summary>
        /// Gets or sets color model. (Noise Gradient Color Model should be RGB type 3).
        /// </summary>
        public short ColorModel
        {
            get { return this.colorModel; }
            set { this.colorModel = value; }
        }

        private short colorModel = 3;

        /// <summary>
        /// Gets Color Points.
        /// </summary>
        public IGradientColorPoint[] ColorPoints
        {
            get { return this.colorPoints; }
            set { this.colorPoints = value; }
        }

        private IGradientColorPoint[] colorPoints;

        /// <summary>
        /// Gets Transparency Points.
        /// </summary>
        public IGradientTransparencyPoint[] TransparencyPoints
        {
            get { return this.transparencyPoints; }
            set { this.transparencyPoints = value; }
        }

        private IGradientTransparencyPoint[] transparencyPoints;

        /// <summary>
        /// Gets or sets Minimum Color.
        /// </summary>
        public RawColor MinimumColor
        {
            get { return this.minimumColor; }
            set { this.minimumColor = value; }
        }

        private RawColor minimumColor;

        /// <summary>
        /// Gets or sets Maximum Color.
        /// </summary>
        public RawColor MaximumColor
        {
            get { return this.maximumColor; }
            set { this.maximumColor = value; }
        }

        private RawColor maximumColor;

        /// <summary>
        /// Gets the length.
        /// </summary>
        public override int Length
        {
            // This must count exactly the bytes Save writes after the header, field by field;
            // changing one side alone misstates the block size. With the defaults it comes to 116
            // before padding.
            get
            {
                int length = 2; // version
                length += 1; // reverse
                length += 1; // dither
                if (this.PsdVersion >= 3)
                {
                    length += 4; // algoritm
                }

                // The name is stored as UTF-16 bytes, plus 2 for the "\0" that Save appends, plus
                // 4. An empty name takes 6.
                length += Encoding.Unicode.GetByteCount(gradientName) + 2 +
                          4; // gradient name, if null store zero. (without writing zero)
                length += 2; // expansion count
                if (colorPoints != null)
                {
                    foreach (var clrPoint in colorPoints)
                    {
                        // Each color stop is 20 bytes: 4 + 4 + 2 + 8 + 2.
                        length += 4; //location
                        length += 4; //median location
                        length += 2; // raw color color mode
                        length += 2 * 4; // color
                        length += 2; // pad(4shorts)=0
                        //total 20 bytes
                    }
                }

                length += 2; //transparency length
                if (transparencyPoints != null)
                {
                    foreach (var point in transparencyPoints)
                    {
                        var trPoint = (GradientTransparencyPoint)point;
                        // Each transparency stop is 10 bytes: 4 + 4 + 2.
                        length += 4; //location
                        length += 4; //median location
                        length += 2; //opacity
                    }
                }

                length += 2; //expansion count
                length += 2; //interpolation
                length += 2; //map percentage
                length += 2; //mode

                length += 4; // random number seed	
                length += 2; // showTransperency
                length += 2; // use vector color
                length += 4; // roughness	
                length += 2; // colormodelRGB = 3	

                length += 2 * 4; // color
                length += 2 * 4; // color

                length += 2; // short	=0
                length += 2; // short =0

                length = BlockLengthHelper.CalculatePaddedLength(length);

                return length;
            }
        }

        /// <summary>
        /// Saves resource into the specified image stream from current position.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        /// <param name="psdVersion">The PSD version.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            base.SaveResourceHeader(streamContainer);

            // The position is taken after the header so WriteLength can patch the block length at
            // the end. It must stay the last step.
            long lengthPos = streamContainer.Position;
            // The version comes from the PsdVersion property, so a non-Classic interpolation
            // writes at least 3.
            streamContainer.Write(ByteReader.GetBytes((short)this.PsdVersion));
            // BitConverter.GetBytes(bool) yields a single byte, matching the 1 byte counted in
            // Length.
            streamContainer.Write(BitConverter.GetBytes(reverse));
            streamContainer.Write(BitConverter.GetBytes(dither));
            // This uses the same condition as Length, so the two agree on the 4-byte algorithm
            // field.
            if (this.PsdVersion >= 3)
                streamContainer.Write(ByteReader.GetBytes((uint)InterpolationMethod));

            // The appended "\0" is part of the written string, and Length counts its 2 bytes.
            TextEncodingHolder2.WritePascalUnicodeString(streamContainer, gradientName + "\0");

            if (colorPoints != null)
            {
                streamContainer.Write(ByteReader.GetBytes((short)colorPoints.Length));
                foreach (var clrPoint in colorPoints)
                {
                    streamContainer.Write(ByteReader.GetBytes(clrPoint.Location));
                    streamContainer.Write(ByteReader.GetBytes(clrPoint.MedianPointLocation));
                    streamContainer.Write(ByteReader.GetBytes(clrPoint.RawColor.ColorMode));
                    // The same component order (1, 2, 3, 0) is used for the minimum and maximum
                    // colors below.
                    streamContainer.Write(ByteReader.GetBytes((ushort)clrPoint.RawColor.Components[1].Value));
                    streamContainer.Write(ByteReader.GetBytes((ushort)clrPoint.RawColor.Components[2].Value));
                    streamContainer.Write(ByteReader.GetBytes((ushort)clrPoint.RawColor.Components[3].Value));
                    streamContainer.Write(ByteReader.GetBytes((ushort)clrPoint.RawColor.Components[0].Value));
                    streamContainer.Write(ByteReader.GetBytes((short)0)); // pad(4 shorts)=0
                }
            }

            if (transparencyPoints != null)
            {
                streamContainer.Write(ByteReader.GetBytes((short)transparencyPoints.Length));
                foreach (var point in transparencyPoints)
                {
                    // Each point must be the concrete GradientTransparencyPoint. Any other
                    // IGradientTransparencyPoint makes this cast throw InvalidCastException.
                    var trPoint = (GradientTransparencyPoint)point;
                    streamContainer.Write(ByteReader.GetBytes(trPoint.Location));
                    streamContainer.Write(ByteReader.GetBytes(trPoint.MedianPointLocation));
                    streamContainer.Write(ByteReader.GetBytes((short)trPoint.Opacity));
                }
            }

            // These trailing fields follow a fixed order that Length mirrors. Reordering or
            // resizing any of them changes the saved layout.
            streamContainer.Write(ByteReader.GetBytes(expansionCount));
            streamContainer.Write(ByteReader.GetBytes(interpolation));
            streamContainer.Write(ByteReader.GetBytes(mapPercentage));
            streamContainer.Write(ByteReader.GetBytes((short)gradientMode));
            streamContainer.Write(ByteReader.GetBytes(rndNumberSeed));
            streamContainer.Write(ByteReader.GetBytes(showTransparency));
            streamContainer.Write(ByteReader.GetBytes(useVectorColor));
            streamContainer.Write(ByteReader.GetBytes(roughness));
            streamContainer.Write(ByteReader.GetBytes(colorModel));

            //minimum color written in RGB format
            streamContainer.Write(ByteReader.GetBytes((ushort)minimumColor.Components[1].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)minimumColor.Components[2].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)minimumColor.Components[3].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)minimumColor.Components[0].Value));

            //maximum color written in RGB format
            streamContainer.Write(ByteReader.GetBytes((ushort)maximumColor.Components[1].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)maximumColor.Components[2].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)maximumColor.Components[3].Value));
            streamContainer.Write(ByteReader.GetBytes((ushort)maximumColor.Components[0].Value));

            // These two zero shorts close the block, and Length counts both.
            streamContainer.Write(ByteReader.GetBytes((short)0));
            streamContainer.Write(ByteReader.GetBytes((short)0));
            BlockLengthHelper.WriteLength(streamContainer, lengthPos);
        }

        /// <summary>
        /// Correction method. 
        /// For Exposure setting values 1 - 16, `none` value 17, For Bias setting values 18 - 100, `none` value 50.
        /// </summary>
        /// <param name="percent">Mapping percent level.</param>
        internal void SetGradientSize(short percent)
        {
            mapPercentage = percent;
        }
    }
}
