/*
 * Check box subclass that is built through the base constructors. It passes itself to the
 * visitor's Visit call only when visible.
 */
using System;
using System.Drawing;
	
namespace Aspose.Rendering
{
	[System.Serializable]
	internal sealed class GarmenixRadioButton : GarmenixCheckBox
	{
		public GarmenixRadioButton(PointF origin, string name, float size) : base(origin, name , size)
		{
		}

		public GarmenixRadioButton()
		{
		}

		public override void Accept(PlaceholderThree visitor)
        {
            if (IsVisible())
            {
                visitor.Visit(this);
            }
        }
	}
}
