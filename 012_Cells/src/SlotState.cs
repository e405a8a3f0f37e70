/*
 * Pairs a NameEntry with an integer index that starts at zero.
 */
using System;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Drawing.Text;

    internal sealed class SlotState
    {
		internal NameEntry Source;
        internal int Index = 0;

        internal SlotState(NameEntry h)
        {
            this.Source = h;
        }
    }
