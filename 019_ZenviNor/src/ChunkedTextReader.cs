    /// <summary>
    /// Gathers text chunks from an IReadinessCheck source until it reports ready, then may shorten
    /// the result.
    /// </summary>
    internal sealed class ChunkedTextReader : ContentProcessor
    {
        private IReadinessCheck source;

        internal ChunkedTextReader(IReadinessCheck source)
        {
            Source = source;
        }

        public IReadinessCheck Source
        {
            get
            {
                return source;
            }

            set
            {
                source = value;
            }
        }

        /// <summary>
        /// A failed chunk request returns false with empty text and drops any chunks already
        /// gathered; a source that is ready at the start yields true and empty text.
        /// </summary>
        public bool TryReadText(out string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            while (!Source.IsReady())
            {
                string chunk;
                if (!Source.__ncaa1600ee46adce7961e10b7(this, out chunk))
                {
                    text = string.Empty;
                    return false;
                }

                builder.Append(chunk);
            }

            text = builder.ToString();
            // Both tests ignore case under the current culture; text that has the opening marker
            // but not the closing one is cut to at most 80 characters.
            if (text.StartsWith(ResourceStrings2.GetString(-923434615), true, null) && !text.EndsWith(ResourceStrings2.GetString(-923434595), true, null))
            {
                text = text.Substring(0, System.Math.Min(text.Length, 80));
            }

            return true;
        }
    }
