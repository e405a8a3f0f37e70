/// <summary>
/// Holds export settings as plain fields: five text values (title, author, subject, keywords and
/// comments), a weight, an enabled flag and an X and Y offset. Each value has its own get and set
/// pair, and no field depends on another. Setters store values as given, with no null, range or
/// format check. A new instance leaves the strings null, the numbers at zero and the flag false,
/// because the constructor sets nothing. Any other starting value has to be set after construction.
/// </summary>
internal sealed class ExportOptionsData
{
        private string _title;
        private string _author;
        private string _subject;
        private string _keywords;
        private string _comments;
        private double _weight;
        private bool _isEnabled;
        private double _offsetX;
        private double _offsetY;

        public ExportOptionsData()
        {
        }

        public string GetTitle()
        {
                return _title;
        }

        public void SetTitle(string value)
        {
                _title = value;
        }

        public string GetAuthor()
        {
                return _author;
        }

        public void SetAuthor(string value)
        {
                _author = value;
        }

        public string GetSubject()
        {
                return _subject;
        }

        public void SetSubject(string value)
        {
                _subject = value;
        }

        public string GetKeywords()
        {
                return _keywords;
        }

        public void SetKeywords(string value)
        {
                _keywords = value;
        }

        public string GetComments()
        {
                return _comments;
        }

        public void SetComments(string value)
        {
                _comments = value;
        }

        public double GetWeight()
        {
                return _weight;
        }

        public void SetWeight(double value)
        {
                _weight = value;
        }

        public bool GetIsEnabled()
        {
                return _isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
                _isEnabled = value;
        }

        public double GetOffsetX()
        {
                return _offsetX;
        }

        public void SetOffsetX(double value)
        {
                _offsetX = value;
        }

        public double GetOffsetY()
        {
                return _offsetY;
        }

        public void SetOffsetY(double value)
        {
                _offsetY = value;
        }
}
