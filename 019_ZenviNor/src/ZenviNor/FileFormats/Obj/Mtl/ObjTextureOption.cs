/*
 * Holds one texture map's option set, built with neutral defaults that later code can overwrite
 * property by property.
 */
namespace ZenviNor.FileFormats.Obj.Mtl
{
    internal class ObjTextureOption
    {
        public ObjTextureOption(bool isBump)
        {
            Name = string.Empty;
            // Bump textures default to channel 'l' and all others to 'm'; this is the only default
            // the constructor argument changes.
            Imfchan = isBump ? 'l' : 'm';
            BumpMultiplier = 1;
            Clamp = false;
            BlendU = true;
            BlendV = true;
            Sharpness = 1;
            // Brightness 0 and contrast 1, in that order.
            BrightnessContrast = new Obj2Values(0, 1);       // brightness, contrast values
            OriginOffset = new Obj3Values();				 // origin offset values
            Scale = new Obj3Values(1, 1, 1);				 // scale values
            Turbulence = new Obj3Values();               // turbulence values
        }

        public string Name { get; set; }

        public double Sharpness { get; set; }

        public Obj2Values BrightnessContrast { get; set; }

        public Obj3Values OriginOffset { get; set; }

        public Obj3Values Scale { get; set; }

        public Obj3Values Turbulence { get; set; }

        public bool Clamp { get; set; }

        public char Imfchan { get; set; }

        public bool BlendU { get; set; }

        public bool BlendV { get; set; }

        public double BumpMultiplier { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public string Colorspace { get; set; }
    }
}
