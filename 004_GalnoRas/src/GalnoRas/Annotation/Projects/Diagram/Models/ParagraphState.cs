/*
 * Snapshots the paragraph-format cells of an Aspose.Diagram Para into public XML-serializable
 * fields and rebuilds a new Para from them, in the same way CharState does for character formats.
 * Enum-typed cells are stored as integers and cast back on restore, while numeric and string cells
 * are copied unchanged.
 */
using Aspose.Diagram;
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    [Serializable()]
    public class ParagraphState
    {
        /// <summary>
        /// Copies all sixteen properties at once; Del and IX are read from the Para itself, the
        /// rest through each cell's Value.
        /// </summary>
        public ParagraphState(Para paragraph)
        {
            Bullet = (int)paragraph.Bullet.Value;
            BulletFont = paragraph.BulletFont.Value;
            BulletFontSize = paragraph.BulletFontSize.Value;
            BulletStr = paragraph.BulletStr.Value;
            Del = (int)paragraph.Del;
            Flags = (int)paragraph.Flags.Value;
            HorzAlign = (int)paragraph.HorzAlign.Value;
            IndFirst = paragraph.IndFirst.Value;
            IndLeft = paragraph.IndLeft.Value;
            IndRight = paragraph.IndRight.Value;
            Ix = paragraph.IX;
            LocalizeBulletFont = (int)paragraph.LocalizeBulletFont.Value;
            SpAfter = paragraph.SpAfter.Value;
            SpBefore = paragraph.SpBefore.Value;
            SpLine = paragraph.SpLine.Value;
            TextPosAfterBullet = paragraph.TextPosAfterBullet.Value;
        }

        /// <summary>
        /// Writes the same sixteen fields into a fresh Para; a field left out here or in the
        /// constructor is dropped from the round trip without any error.
        /// </summary>
        public Para GetPara()
        {
            Para para = new Para();
            
            para.Bullet.Value = (BulletValue)Bullet;
            para.BulletFont.Value = BulletFont;
            para.BulletFontSize.Value = BulletFontSize;

            para.BulletStr.Value = BulletStr;
            para.Del = (BOOL)Del;
            // Flags is restored as a BOOL, so it receives whatever integer the constructor took
            // from Flags.Value.
            para.Flags.Value = (BOOL)Flags;
            para.HorzAlign.Value = (HorzAlignValue)HorzAlign;
            para.IndFirst.Value = IndFirst;
            para.IndLeft.Value = IndLeft;
            para.IndRight.Value = IndRight;
            para.IX = Ix;
            // The bullet font localization reuses the LocalizeFontValue enum that CharState uses
            // for LocalizeFont.
            para.LocalizeBulletFont.Value = (LocalizeFontValue)LocalizeBulletFont;
            para.SpAfter.Value = SpAfter;
            para.SpBefore.Value = SpBefore;
            para.SpLine.Value = SpLine;
            para.TextPosAfterBullet.Value = TextPosAfterBullet;
            
            return para;
        }

        //para
        [XmlElement]
        public int Bullet;
        [XmlElement]
        public int BulletFont;
        [XmlElement]
        public double BulletFontSize;
        [XmlElement]
        public string BulletStr;
        [XmlElement]
        public int Del;
        [XmlElement]
        public int Flags;
        [XmlElement]
        public int HorzAlign;
        [XmlElement]
        public double IndFirst;
        [XmlElement]
        public double IndLeft;
        [XmlElement]
        public double IndRight;
        /// <summary>
        /// Named Ix here, while CharState names its index field IX; since XmlElement is given no
        /// name, each XML element takes the field's name.
        /// </summary>
        [XmlElement]
        public int Ix;
        [XmlElement]
        public int LocalizeBulletFont;
        [XmlElement]
        public double SpAfter;
        [XmlElement]
        public double SpBefore;
        [XmlElement]
        public double SpLine;
        [XmlElement]
        public double TextPosAfterBullet;
    }
}
