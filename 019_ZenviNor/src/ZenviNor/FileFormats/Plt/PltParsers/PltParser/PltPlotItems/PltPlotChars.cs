/*
 * Represents a run of plotted text whose extent comes from measuring the string in the pen's
 * current font. The constructor saves the pen position, rotates that position in place on the
 * shared line properties, stores the text, then measures it. ComputeSize offsets the unrotated
 * position by the text width and font height and rotates that corner to get the end. It then
 * builds the bounding box from the rotated start and that end. Accept hands the object to a
 * visitor and ignores a null one.
 */
using System;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotChars : PltPlotObject
    {
        private Offset2D m_endPoint;
        private Offset2D m_positionPoint;
        private Offset2D m_minimum;
        private Offset2D m_maximum;
        private string m_textData;

        internal PltPlotChars(PltPlotProperties parameters, string data) : base(parameters)
        {
            // Saved before the next line rotates the shared pen position, so ComputeSize can
            // offset the text from the unrotated point.
            this.m_positionPoint = this.GetProperties().GetLineProperties().GetPosition();
            this.GetProperties().GetLineProperties().SetPosition(this.RotatePoint(this.GetProperties().GetLineProperties().GetPosition()));
            // Must run before ComputeSize, which measures this text.
            this.SetText(data);
            this.ComputeSize();
        }

        internal string GetText()
        {
            return this.m_textData;
        }

        private void SetText(string data)
        {
            this.m_textData = data;
        }

        internal override Offset2D Start()
        {
            return this.m_positionPoint;
        }

        internal override Offset2D End()
        {
            return this.m_endPoint;
        }

        internal override Offset2D Min()
        {
            return this.m_minimum;
        }

        internal override Offset2D Max()
        {
            return this.m_maximum;
        }

        internal override void Accept(PltPlotVisitor visitor)
        {
            if (visitor == null)
            {
                return;
            }

            visitor.Visit(this);
        }

        private void ComputeSize()
        {
            ConfigurationSet characterSet;

            // Unicode pens measure with their Unicode character set; all other pens use the
            // regular one.
            if (this.GetProperties().GetPen().UsesUnicodeFont())
            {
                characterSet = this.GetProperties().GetPen().GetUnicodeCharacterSet();
            }
            else
            {
                characterSet = this.GetProperties().GetPen().GetCharacterSet();
            }

            string fileName = characterSet.GetProfileSource().GetName();
            float height = characterSet.GetScaleFactor();
            FontStyle3 style = characterSet.GetCombinedFlags();
            TextFont2 font = FontRegistry2.GetInstance().CreateFont(fileName, height, style);
            float num = height;
            float width = font.MeasureSize(this.GetText()).GetWidth();

            // Example: position (10, 20), width 30 and height 5 give the rotated image of (40,
            // 25).
            this.m_endPoint = this.RotatePoint(new Offset2D(this.m_positionPoint.GetX() + width, this.m_positionPoint.GetY() + num));

            // From here Start returns the rotated pen position set in the constructor, so both
            // corners of the box are in rotated space.
            this.m_positionPoint = this.GetProperties().GetLineProperties().GetPosition();
            Offset2D point4 = this.Start();
            Offset2D point5 = this.End();
            this.m_minimum = new Offset2D(Math.Min(point4.GetX(), point5.GetX()), Math.Min(point4.GetY(), point5.GetY()));
            Offset2D point6 = this.Start();
            Offset2D point7 = this.End();
            this.m_maximum = new Offset2D(Math.Max(point6.GetX(), point7.GetX()), Math.Max(point6.GetY(), point7.GetY()));
        }
    }
}
