/*
 * A radio-button element that reuses the checkbox base's point, name and radius, and passes itself
 * to a render visitor only when OptionSelected() returns true.
 */
namespace Aspose.Rendering
{
    using System;
    using System.Drawing;

    [Serializable]
    internal sealed class GarmenixRadioButton : GarmenixCheckBox
    {
        public GarmenixRadioButton(PointF point, string name, float radius)
            : base(point, name, radius)
        {
        }

        public GarmenixRadioButton()
        {
        }

        public override void Accept(GarmenixRenderVisitor visitor)
        {
            if (OptionSelected())
                visitor.EnterRadioButton(this);
        }
    }
}
