    /// <summary>
    /// Holds an X,Y pair that starts at the sentinel -1073741824, meaning unset. IndexOf parses
    /// text longer than two characters by skipping its first two, splitting the rest with a
    /// resource separator and reading two floats in DefaultFormat, and always returns 0; shorter
    /// text leaves the pair unchanged. Accept passes the pair to the scene body only when both
    /// values are strictly greater than the sentinel, so a value never set, or parsed at or below
    /// it, is skipped. ToString writes the name prefix, X, a comma, Y and a semicolon.
    /// </summary>
    internal sealed class CoordinatePair2 : NumericFormatBase
    {
        private float coordX = -1073741824f;

        private float coordY = -1073741824f;

        public override string GetName() => ResourceStrings2.GetString(-922801264);

        public float GetCoordX()
        {
            return coordX;
        }

        public void SetCoordX(float value)
        {
            coordX = value;
        }

        public float GetCoordY()
        {
            return coordY;
        }

        public void SetCoordY(float value)
        {
            coordY = value;
        }

        public override int IndexOf(string value)
        {
            if (value.Length > 2)
            {
                StringTokenizer empTextBoxParsingHelper = new StringTokenizer(value.Substring(2), ResourceStrings2.GetString(-922801540));
                coordX = float.Parse(empTextBoxParsingHelper.NextToken(), NumericFormatBase.DefaultFormat);
                coordY = float.Parse(empTextBoxParsingHelper.NextToken(), NumericFormatBase.DefaultFormat);
            }
            
            return 0;
        }

        public override void Accept(IDocumentState scene)
        {
            if (coordX > -1073741824f)
            {
                if (coordY > -1073741824f)
                {
                    scene.GetBody().__ndb3ee40da5e86ded13e53555(coordX, coordY, true, true);
                }
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922801264));
            stringBuilder.Append(FormatSingle(coordX, null));
            stringBuilder.Append(',');
            stringBuilder.Append(FormatSingle(coordY, null));
            stringBuilder.Append(';');
            return stringBuilder.ToString();
        }
    }
