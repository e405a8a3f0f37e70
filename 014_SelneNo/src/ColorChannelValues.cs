/// <summary>
/// Holds a width and a height as integers, and red, green, blue and alpha channel values as single
/// bytes, each behind its own get and set pair. Setters store the value as given, with no range
/// check. A new instance starts with every field at zero because the constructor assigns nothing.
/// </summary>
internal sealed class ColorChannelValues : ValueHolder5
{
        private int _width;
        private int _height;
        private byte _red;
        private byte _green;
        private byte _blue;
        private byte _alpha;

        public ColorChannelValues()
        {
        }

        public int GetWidth()
        {
                return _width;
        }

        public void SetWidth(int value)
        {
                _width = value;
        }

        public int GetHeight()
        {
                return _height;
        }

        public void SetHeight(int value)
        {
                _height = value;
        }

        public byte GetRed()
        {
                return _red;
        }

        public void SetRed(byte value)
        {
                _red = value;
        }

        public byte GetGreen()
        {
                return _green;
        }

        public void SetGreen(byte value)
        {
                _green = value;
        }

        public byte GetBlue()
        {
                return _blue;
        }

        public void SetBlue(byte value)
        {
                _blue = value;
        }

        public byte GetAlpha()
        {
                return _alpha;
        }

        public void SetAlpha(byte value)
        {
                _alpha = value;
        }
}
