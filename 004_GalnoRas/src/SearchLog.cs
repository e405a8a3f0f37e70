/// <summary>
/// Collects search diagnostics as plain strings in list order. Each method appends exactly one
/// entry, and three of them prefix the argument with a fixed description.
/// </summary>
internal sealed class SearchLog: System.Collections.Generic.List<string>
    {
        public void AddMessage(string message)
        {
            base.Add(message);
        }

        public void LogStopWordSearch(string word)
        {
            base.Add("Searching for stop word: " + word);
        }

        public void LogAllResultsDiscarded(string query)
        {
            base.Add("All results discarded for query: " + query);
        }

        public void LogSomeResultsDiscarded(string term)
        {
            base.Add("Some results discarded for term: " + term);
        }

    }
