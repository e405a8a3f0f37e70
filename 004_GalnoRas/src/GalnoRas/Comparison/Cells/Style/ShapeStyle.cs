/*
 * Copies an Aspose.Cells drawing shape's line, fill, picture and geometry values into the
 * inherited watermark style setters, so later comparison code can read them from this object. The
 * constructor reads each value in its own try block, so one failing read falls back to null,
 * Color.Empty or zero without stopping the rest. The two enum-name properties turn their input
 * into a member name through Enum.Parse, or store null when that fails. GetProperties then
 * collects every non-public instance property with a non-null value, by reflection, into a
 * name-to-value dictionary.
 */
namespace GalnoRas.Comparison.Cells.Style
{
    using Aspose.Cells;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;

    internal class ShapeStyle : WatermarkStyleBase
    {
        /// <summary>
        /// The wrapped shape; in this class it is read only while the constructor runs.
        /// </summary>
        private readonly Aspose.Cells.Drawing.Shape _shape;

        internal ShapeStyle(Aspose.Cells.Drawing.Shape shape)
        {
            _shape = shape;

            try
            {
                // The line is read as a FillFormat; if the cast or the read throws, the font name
                // is set to null instead.
                SetFontName(((Aspose.Cells.Drawing.FillFormat)_shape.Line).GradientColorType.ToString());
            }
            catch 
            {
                SetFontName((string)null);
            }

            try
            {
                SetForeColor(((Aspose.Cells.Drawing.FillFormat)_shape.Line).GradientColor1);
            }
            catch 
            {
                SetForeColor(Color.Empty);
            }

            try
            {
                SetBackColor(((Aspose.Cells.Drawing.FillFormat)_shape.Line).GradientColor2);
            }
            catch 
            {
                SetBackColor(Color.Empty);
            }

            try
            {
                SetOutlineColor(((Aspose.Cells.Drawing.FillFormat)_shape.Line).SolidFill == null ?
                    Color.Empty : ((Aspose.Cells.Drawing.FillFormat)_shape.Line).SolidFill.Color);
            }
            catch
            {
                SetOutlineColor(Color.Empty);
            }

            try
            {
                // The line weight is what feeds SetAngle here; a failed read stores 0.
                SetAngle(_shape.Line.Weight);
            }
            catch
            {
                SetAngle(0d);
            }

            try
            {
                // Only Picture shapes carry image bytes, so any other shape stores null.
                SetImageData((_shape is Aspose.Cells.Drawing.Picture) ? (_shape as Aspose.Cells.Drawing.Picture).Data : null);
            }
            catch
            {
                SetImageData((byte[])null);
            }

            try
            {
                SetWidth(_shape.Width);
            }
            catch
            {
                SetWidth(0);
            }

            try
            {
                SetHeight(_shape.Height);
            }
            catch
            {
                SetHeight(0);
            }

            try
            {
                SetLeft(_shape.X);
            }
            catch
            {
                SetLeft(0);
            }

            try
            {
                SetTop(_shape.Y);
            }
            catch
            {
                SetTop(0);
            }

            try
            {
                // The fill's gradient colour type is stored as its enum name, for example through
                // ToString, or as null if reading it throws.
                var fillType = _shape.Fill.GradientColorType;
                SetDescription(fillType.ToString());
            }
            catch
            {
                SetDescription((string)null);
            }

            try
            {
                SetShadowColor(_shape.Fill.GradientColor1);
            }
            catch
            {
                SetShadowColor(Color.Empty);
            }

            try
            {
                SetShadowColor(_shape.Fill.GradientColor1);
            }
            catch
            {
                SetShadowColor(Color.Empty);
            }

            try
            {
                SetBorderColor(_shape.Fill.GradientColor2);
            }
            catch
            {
                SetBorderColor(Color.Empty);
            }

            // Both values go through the setters below, which store null for a name that does not
            // parse instead of throwing.
            LineDashStyle = _shape.Line.DashStyle.ToString();
            FillType = _shape.Fill.FillType.ToString();

            try
            {
                SetHighlightColor(_shape.Fill.SolidFill != null ? _shape.Fill.SolidFill.Color : Color.Empty);
            }
            catch
            {
                SetHighlightColor(Color.Empty);
            }

            try
            {
                SetGradientColor(_shape.Fill.SolidFill != null ? _shape.Fill.SolidFill.Color : Color.Empty);
            }
            catch
            {
                SetGradientColor(Color.Empty);
            }
        }

        string lineDashStyle;

        internal string LineDashStyle
        {
            get 
            { 
                return lineDashStyle; 
            }

            set
            {
                try
                {
                    // Parsing and calling ToString again stores the enum member's own name, so
                    // "Solid" stays "Solid"; a null or unknown name throws, which the catch turns
                    // into null.
                    Aspose.Cells.Drawing.MsoLineDashStyle name = (Aspose.Cells.Drawing.MsoLineDashStyle)System.Enum.Parse(typeof(Aspose.Cells.Drawing.MsoLineDashStyle), value);
                    lineDashStyle = name.ToString();
                }
                catch
                {
                    lineDashStyle = null;
                }
            }
        }

        string fillType;

        internal string FillType
        {
            get 
            { 
                return fillType; 
            }

            set
            {
                try
                {
                    // Same handling as LineDashStyle, checked against the FillType enum.
                    Aspose.Cells.Drawing.FillType type = (Aspose.Cells.Drawing.FillType)Enum.Parse(typeof(Aspose.Cells.Drawing.FillType), value);
                    fillType = type.ToString();
                }
                catch
                {
                    fillType = null;
                }
            }
        }

        internal System.Collections.Generic.Dictionary<string, object> GetProperties()
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            // NonPublic together with Instance returns the internal properties of this class and
            // its bases, including the two declared above.
            foreach (System.Reflection.PropertyInfo info in GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                try
                {
                    string name = info.Name;
                    // Passing true lets GetGetMethod return a non-public getter; a property with
                    // no getter throws here and is skipped by the empty catch.
                    object obj2 = info.GetGetMethod(true).Invoke(this, null);
                    // Null values are left out, so a null font name or dash style never appears as
                    // a key.
                    if (obj2 != null)
                    {
                        // A repeated name makes Add throw, and the catch skips it, so the first
                        // value for that name stays.
                        dictionary.Add(name, obj2);
                    }
                }
                catch
                {
                }
            }
            return dictionary;
        }
    }
}
