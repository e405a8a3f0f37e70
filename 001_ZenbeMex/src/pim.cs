/*
 * OpacityEffect passes each applied value on to the position of cqft(). PageFormat's second
 * constructor reads a spec string from modelObject and walks its tokens. Tokens starting with 'c'
 * or 't' build a vertical or a horizontal index pattern. A positive integer is then applied to
 * every marked index, or to both patterns together when both were given, and the patterns are
 * cleared after each integer. When crnl() returns null, a grid with any zero cell takes a number
 * from modelObject.bsam(); otherwise the cell at [0][0] decides which default entries are cleared.
 */
using System;

internal sealed class OpacityEffect : ParameterizedAction
{
    public OpacityEffect ( BlockSource source ) : base((LayoutKind)8, source)
    {
    }

    internal override void ApplyValue ( float value ) => this.cqft ().GetPosition ().dsvp ( value );
}

internal sealed class PageFormat : GridBase
{
    public PageFormat ( int width, int height, byte software ) : base ( width, height, software )
    {
    }

    public PageFormat ( int width, int height, byte software, ConfigStore modelObject ) : base ( width, height, software )
    {
        // A missing spec string raises an error, so this constructor needs the key to be present
        // in modelObject.
        string dashString = modelObject.bsam ( StringTable2.Lookup(-2076513633) );
        if (dashString == null)
        {
            throw new ArgumentException ( StringTable2.Lookup(-2076513651) );
        }

        // character status values
        const byte _UNKNOWN = 0, _VERTICAL = 1, _HORIZONTAL = 2, _BOTH = 3;
        byte status = _UNKNOWN;
        bool[] verticalPattern = null;
        bool[] horizontalPattern = null;

        ErrorReporter2.TextTokenizer scanner = new ErrorReporter2.TextTokenizer ( dashString );
        while (scanner.edqo ())
        {
            // Lower-cased first, so 'C' and 'T' prefixes are matched too.
            string readed = scanner.edqn ().ToLower ();

            // check if it text is the symbol
            switch (readed[0])
            {
                case 'c':
                    verticalPattern = crnn ( readed, crnf );
                    // Example: a 'c' token followed by a 't' token leaves status at both; a later
                    // 'c' token resets it to vertical, and the horizontal pattern is then ignored.
                    if (status == _HORIZONTAL)
                    {
                        status = _BOTH;
                    }
                    else
                    {
                        status = _VERTICAL;
                    }

                    // The continue skips the integer parsing, so a pattern token is never read as
                    // a number.
                    continue;
                case 't':
                    horizontalPattern = crnn ( readed, crne );
                    if (status == _VERTICAL)
                    {
                        status = _BOTH;
                    }
                    else
                    {
                        status = _HORIZONTAL;
                    }

                    continue;
                default:
                    break;
            }

            // assuming it is an integer
            int columnNumber;
            try
            {
                columnNumber = int.Parse ( readed );
            }
            catch (FormatException ex)
            {
                // Only a FormatException is wrapped; an OverflowException from int.Parse passes
                // through unwrapped.
                throw new ArgumentException ( StringTable2.Lookup(-2076513626) + readed, ex );
            }

            // Zero and negative numbers are rejected, so every value applied is at least 1.
            if (columnNumber <= 0)
            {
                throw new ArgumentException ( StringTable2.Lookup(-2076513545) + columnNumber );
            }

            if (status == _UNKNOWN)
            {
                // only columns
                bsgf ( (object)columnNumber );
            }
            else if (status == _VERTICAL)
            {
                // Indexes are visited from last to first, so the calls for a pattern are made in
                // descending index order.
                for (int verticalIndex = ( verticalPattern.Length - 1 ); verticalIndex >= 0; verticalIndex--)
                {
                    if (verticalPattern[verticalIndex])
                    {
                        bsgf ( verticalIndex, (object)columnNumber );
                    }
                }
            }
            else if (status == _HORIZONTAL)
            {
                for (int horizontalIndex = ( horizontalPattern.Length - 1 ); horizontalIndex >= 0; horizontalIndex--)
                {
                    if (horizontalPattern[horizontalIndex])
                    {
                        bsgg ( horizontalIndex, (object)columnNumber );
                    }
                }
            }
            else
            {
                for (int horizontalIndex = ( horizontalPattern.Length - 1 ); horizontalIndex >= 0; horizontalIndex--)
                {
                    for (int verticalIndex = ( verticalPattern.Length - 1 ); verticalIndex >= 0; verticalIndex--)
                    {
                        if (horizontalPattern[horizontalIndex] && verticalPattern[verticalIndex])
                        {
                            // Called once for every pair where both patterns are marked; for
                            // example, 2 marked horizontal indexes and 3 marked vertical indexes
                            // give 6 calls.
                            bsgf ( horizontalIndex, verticalIndex, (object)columnNumber );
                        }
                    }
                }
            }

            // Reset after every integer, so a pattern applies only to the number that follows it.
            status = _UNKNOWN;
            verticalPattern = null;
            horizontalPattern = null;
        } // parsing

        if (crnl () == null)
        {
            // Counts the cells of crng that hold 0; the outer index runs over width and the inner
            // index over height.
            int diffCount = 0;
            for (int rowIndex = ( width - 1 ); rowIndex >= 0; --rowIndex)
            {
                for (int columnIndex = ( height - 1 ); columnIndex >= 0; --columnIndex)
                {
                    if (crng[rowIndex][columnIndex] == 0)
                    {
                        diffCount += 1;
                    }
                }
            }

            if (diffCount != 0)
            {
                // With any zero cell, the number is read from modelObject.bsam() under the same
                // key, and the method ends without the default handling below.
                bsgf ( (object)int.Parse ( modelObject.bsam ().bsam ( StringTable2.Lookup(-2076513633) ) ) );
                return;
            }

            this.bsgf ( bsgf ( 0, 0 ) ); // Assign default value
            // Value 2 clears the cells holding 2 in crng[0] and the first crnj entry. Value 1
            // clears the cells holding 1 in the first column and the first crni entry. Value 3
            // falls through to clear [0][0] and a crnk entry, and any other value leaves
            // everything as it is.
            switch (crng[0][0])
            {
                case 2:
                    for (int rowIndex = ( height - 1 ); rowIndex >= 0; --rowIndex)
                    {
                        if (crng[0][rowIndex] == 2)
                        {
                            crng[0][rowIndex] = 0;
                        }
                    }

                    crnj[0] = null;
                    return;
                case 1:
                    for (int columnIndex = ( width - 1 ); columnIndex >= 0; --columnIndex)
                    {
                        if (crng[columnIndex][0] == 1)
                        {
                            crng[columnIndex][0] = 0;
                        }
                    }

                    crni[0] = null;
                    return;
                case 3:
                    break;
                default:
                    return;
            }

            // Assign default
            crng[0][0] = 0;
            crnk[StringTable2.Lookup(-2076506083)] = null;
        }
    }
}
