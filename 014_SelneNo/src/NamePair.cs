/// <summary>
/// Holds two strings that are set once in the constructor and read back through getters only.
/// </summary>
internal sealed class NamePair
    {
        private string first;
        private string second;

        public NamePair(string first, string second)
        {
            this.first = first;
            this.second = second;
        }

        public string GetFirst() => this.first;
        public string GetSecond() => this.second;
    }
