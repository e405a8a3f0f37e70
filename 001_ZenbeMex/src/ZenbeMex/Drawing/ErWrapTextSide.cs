/*
 * Holds an id, three integer dimensions and border images stored as byte arrays. Top and bottom
 * each keep three parts indexed by BorderImagePart, while left and right keep one image each.
 * AspectRatio and RelativeSize divide top and rightHand by left.
 */
namespace ZenbeMex.Drawing
{
    internal sealed class ErWrapTextSide
    {
        private readonly int id;
        private readonly int left;
        private readonly int top;
        private readonly int rightHand;
        private readonly byte[][] topImages;
        private byte[] rightImage;
        private readonly byte[][] bottomImages;
        private byte[] leftImage;

        internal ErWrapTextSide(int id, int left, int top, int rightHand)
        {
            this.id = id;
            this.left = left;
            this.top = top;
            this.rightHand = rightHand;
            // Three slots per side, so for Top and Bottom any part whose integer value lies
            // outside 0–2 throws IndexOutOfRangeException.
            this.topImages = new byte[3][];
            this.bottomImages = new byte[3][];
        }

        internal int GetId()
        {
            return id;
        }

        internal float AspectRatio
        {
            // This is float division, so a left of zero yields infinity or NaN instead of
            // throwing; for example, top 30 and left 20 give 1.5.
            get { return (float)top / left; }
        }

        internal float RelativeSize
        {
            get { return (float)rightHand / left; }
        }

        /// <summary>
        /// For Left and Right the part is ignored, and each call overwrites the single stored
        /// image.
        /// </summary>
        internal void SetImage(BorderType side, BorderImagePart part, byte[] data)
        {
            switch (side)
            {
                case BorderType.Top:
                    topImages[(int)part] = data;
                    return;
                case BorderType.Bottom:
                    bottomImages[(int)part] = data;
                    return;
                case BorderType.Left:
                    leftImage = data;
                    return;
                case BorderType.Right:
                    rightImage = data;
                    return;
                default:
                    throw new System.ArgumentOutOfRangeException(StringTable.Get(-613408063));
            }
        }

        /// <summary>
        /// Slots that were never set return null.
        /// </summary>
        internal byte[] GetImage(BorderType side, BorderImagePart part)
        {
            switch (side)
            {
                case BorderType.Top:
                    return topImages[(int)part];
                case BorderType.Bottom:
                    return bottomImages[(int)part];
                case BorderType.Left:
                    return leftImage;
                case BorderType.Right:
                    return rightImage;
                default:
                    // An unknown side returns an empty array, not null.
                    return new byte[0];
            }
        }
    }
}
