/*
 * Parses a delimited list of floats from text, adds them to the document body as a polygon, and
 * writes them back as comma-separated text ending in a semicolon.
 */
using System.Text;

    internal sealed class FloatArraySetting2 : NumericFormatBase
    {
        internal float[] Values;

        public override string GetName()
        {
            return ResourceStrings2.GetString(-922800985);
        }

        public float[] GetValues()
        {
            return Values;
        }

        public void SetValues(float[] value)
        {
            Values = value;
        }

        /// <summary>
        /// Skips the first two characters and counts the remaining tokens first, so the array has
        /// exactly the right size before parsing; for example, three tokens give a three-element
        /// array. Input of two characters or fewer leaves Values as it was, which may be null. The
        /// method always returns 0.
        /// </summary>
        public override int IndexOf(string s)
        {
            if ((s.Length > 2))
            {
                StringTokenizer t = new StringTokenizer(s.Substring(2), ResourceStrings2.GetString(-922801540));
                Values = new float[(t.CountRemainingTokens())];
                int count = 0;
                while ((t.HasMoreTokens()))
                {
                    Values[count++] = float.Parse(t.NextToken(), DefaultFormat);
                }
            }
            
            return 0;
        }

        public override void Accept(IDocumentState state)
        {
            // Passes the stored array itself, not a copy, with the flag set to true.
            state.GetBody().AddPolygon(true, Values);
        }

        public override string ToString()
        {
            // When Values is null, only the name and the semicolon are written.
            var result = new StringBuilder(ResourceStrings2.GetString(-922800985));

            if (Values != null)
            {
                foreach (float p in GetValues())
                {
                    result.Append(FormatSingle(p, null));
                    result.Append(',');
                }

                // Removes the trailing comma. An empty array has no trailing comma, so nothing is
                // removed then.
                if (Values.Length > 0)
                {
                    result.Remove(result.Length - 1, 1);
                }
            }

            result.Append(';');

            return result.ToString();
        }
    }
