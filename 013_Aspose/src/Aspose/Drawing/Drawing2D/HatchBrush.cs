/*
 * Immutable brush holding a hatch style with a foreground and a background color; the two-argument
 * constructor uses black as the background. Clone builds a new brush from the same three values,
 * and the private parameterless constructor leaves every field at its default.
 */
namespace Aspose.Drawing.Drawing2D
{
    public sealed class HatchBrush : Brush
    {
        private readonly HatchStyle hatchStyle;
        
        private readonly Color foreColor;
        
        private readonly Color backColor;

        public HatchBrush(HatchStyle hatchstyle, Color foreColor) 
        {
            this.hatchStyle = hatchstyle;
            this.foreColor = foreColor;
            this.backColor = Color.Black;
        }

        public HatchBrush(HatchStyle hatchstyle, Color foreColor, Color backColor) 
        {
            this.hatchStyle = hatchstyle;
            this.foreColor = foreColor;
            this.backColor = backColor;
        }

        private HatchBrush()
        {
        }

        public HatchStyle HatchStyle
        {
            get { return this.hatchStyle; }
        }

        public Color ForegroundColor
        {
            get { return this.foreColor; }
        }

        public Color BackgroundColor
        {
            get { return this.backColor; }
        }

        public override object Clone()
        {
            return new HatchBrush(this.HatchStyle, this.ForegroundColor, this.BackgroundColor);
        }
    }
}
