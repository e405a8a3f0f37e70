/*
 * Builds the distribution regions of a grid from configuration text. The short constructor only
 * checks the kind. The full constructor reads the VaryJc setting as tokens: shape names, each
 * followed by five integers, and tokens starting with 't' that select target indices for the
 * regions after them. Each finished group of regions goes to bsgf before any 't' token, or to bsgg
 * once for each selected target after one. With no text, or with no parsed shape, a single default
 * region is built from columnCount, encoder.bbqt() + 1 and sizeLimit; its shape depends on whether
 * DistrHAlign is set.
 */
using System;
using System.Collections.Generic;

internal sealed class GridTemplateParser : GridBase
{
    public GridTemplateParser(int rowCount, int columnCount, byte kind) : base(rowCount, columnCount, kind)
    {
        // Only kind 1 is accepted; any other value throws before the object can be used.
        if (kind != 1)
            throw new InvalidOperationException("Random distribution matrixes can be constructed for two dimensions only, set VaryJc to 0.");
    }

    public GridTemplateParser(int rowCount, int columnCount, int sizeLimit, ImageEncoder encoder, byte kind, ConfigStore settings) : base(rowCount, columnCount, kind)
    {
        int value, shapeType;
        smd[] regions;
        smd current;
        List<smd> items;
        int needDistributionJc;
        // A missing VaryJc setting skips parsing entirely and installs one default region.
        string text = settings.bsam("VaryJc");
        shapeType = -1;
        if (text == null)
        {
            // The default shape is rect when DistrHAlign is absent and elli when it is present.
            // Both names are known, so GetShapeType returns 1 or 0 here.
            if (settings.bsam("DistrHAlign") == null)
                shapeType = GetShapeType("rect");
            else
                shapeType = GetShapeType("elli");
            if (shapeType == -1)
                throw new ArgumentException("Unknown distribution shape '" + text + "' specified for distribution region type.");

            regions = new smd[1];
            regions[0] = new smd(shapeType, 0, columnCount, 0, encoder.bbqt() + 1, sizeLimit);
            bsgf(regions);
        }
        else
        {
            string token;
            bool readingArguments;
            byte mode;
            bool[] targets;
            int pendingIndex, finalIndex, emptyCount, row, column, rowIndex, columnIndex;
            ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(text);
            // mode stays 0 until the first 't' token and is 2 from then on; it decides whether a
            // finished group goes to bsgf or to bsgg.
            mode = 0;
            targets = null;
            token = null;
            readingArguments = false;
            needDistributionJc = 0;
            items = new List<smd>(10);
            value = 0;
            current = null;
            while (tokenizer.edqo())
            {
                token = tokenizer.edqn();
                // A 't' token closes the current group and starts a new one. None of the shape
                // names starts with 't', so a shape token is never taken for one.
                if (token[0] == 't')
                {
                    if (items.Count > 0)
                    {
                        // The group's last region has dzhk, dzhn and dzhm set to columnCount,
                        // sizeLimit and encoder.bbqt() + 1, replacing any values parsed for those
                        // slots.
                        current.dzhk = columnCount;
                        current.dzhn = sizeLimit;
                        current.dzhm = encoder.bbqt() + 1;
                        regions = new smd[items.Count];
                        items.CopyTo(regions);
                        if (mode == 0)
                        {
                            bsgf(regions);
                        }
                        else if (mode == 2)
                        {
                            // Walks targets from the highest index down and calls bsgg only for
                            // the entries that crnn marked true.
                            for (pendingIndex = targets.Length - 1; pendingIndex >= 0; pendingIndex--)
                            {
                                if (targets[pendingIndex])
                                    bsgg(pendingIndex, regions);
                            }
                        }
                    }

                    items.Clear();
                    needDistributionJc = -1;
                    readingArguments = false;
                    // This selection applies to the regions parsed after this token, which are
                    // flushed at the next 't' token or at the end of the text.
                    targets = crnn(token, crne);
                    mode = 2;
                }
                else if (readingArguments)
                {
                    try
                    {
                        // A token that is not an integer ends parsing with an ArgumentException.
                        // This includes the next shape name when it arrives before five numbers
                        // were read.
                        value = int.Parse(token);
                    }
                    catch (FormatException formatException)
                    {
                        throw new ArgumentException("Distribution arguments include non numeric value '" + text, formatException);
                    }

                    // The argument position picks the field: 0 is dzhl, 1 dzhj, 2 dzhn, 3 dzhm and
                    // 4 dzhk. Positions 0 and 1 throw when out of range. Positions 2 to 4 throw
                    // only on negative values and clamp larger values to their limit.
                    switch (needDistributionJc)
                    {
                        case 0:
                            {
                                if (value < 0 || value > encoder.bbqt() + 1)
                                    throw new ArgumentException("X point is Matrix is outside of range [0, xresolution]." + value.ToString());

                                current.dzhl = value;
                                break;
                            }
                        case 1:
                            {
                                if (value < 0 || value > columnCount)
                                    throw new ArgumentException("Y point is Matrix is outside of range [0, yresolution]." + value.ToString());

                                current.dzhj = value;
                                break;
                            }
                        case 2:
                            {
                                if (value < 0)
                                    throw new ArgumentException("Shape x size point in Matrix cannot be less than 0." + value.ToString());

                                // For example, with sizeLimit 50 an input of 80 is stored as 50,
                                // while -1 throws.
                                if (value > sizeLimit)
                                    value = sizeLimit;
                                current.dzhn = value;
                                break;
                            }
                        case 3:
                            {
                                if (value < 0)
                                    throw new ArgumentException("Shape y size point in Matrix cannot be less than 0." + value.ToString());

                                if (value > encoder.bbqt() + 1)
                                    value = encoder.bbqt() + 1;
                                current.dzhm = value;
                                break;
                            }
                        case 4:
                            {
                                if (value < 0)
                                    throw new ArgumentException("Shape style point in Matrix cannot be less than 0." + value.ToString());

                                if (value > columnCount)
                                    value = columnCount;
                                current.dzhk = value;
                                break;
                            }
                    }

                    // Positions 0 to 3 advance to the next slot. Position 4 completes the shape,
                    // so the next token must be a shape name.
                    if (needDistributionJc < 4)
                    {
                        needDistributionJc++;
                        readingArguments = true;
                        continue;
                    }

                    if (needDistributionJc == 4)
                    {
                        needDistributionJc = 0;
                        readingArguments = false;
                        continue;
                    }

                    throw new InvalidOperationException("Distribution Position State is outside of range: " + text);
                }
                else if (!readingArguments)
                {
                    // For "rect 10 20 5 6 7", rect creates a region of type 1, and the five
                    // numbers fill dzhl, dzhj, dzhn, dzhm and dzhk in that order.
                    shapeType = GetShapeType(token);
                    if (shapeType == -1)
                        throw new ArgumentException("Unknown distribution shape '" + token + "' specified for distribution region type.");

                    readingArguments = true;
                    needDistributionJc = 0;
                    if (items.Count == 0)
                        current = new smd(shapeType, 0, columnCount, 0, encoder.bbqt() + 1, sizeLimit);
                    else
                        current = new smd(shapeType, 0, columnCount, 0, encoder.bbqt() + 1, sizeLimit);
                    // Regions are kept in the order their shape names appear.
                    items.Add(current);
                }
            }

            // No shape was parsed, for example when the text held only 't' tokens, so the single
            // default region is used.
            if (items.Count == 0)
            {
                if (settings.bsam("DistrHAlign") == null)
                    shapeType = GetShapeType("rect");
                else
                    shapeType = GetShapeType("elli");
                if (shapeType == -1)
                    throw new ArgumentException("Unknown distribution shape '" + text + "' specified for distribution region type.");

                regions = new smd[1];
                regions[0] = new smd(shapeType, 0, columnCount, 0, encoder.bbqt() + 1, sizeLimit);
                bsgf(regions);
            }
            else
            {
                // Flushes the final group the same way a 't' token does.
                current.dzhk = columnCount;
                current.dzhn = sizeLimit;
                current.dzhm = encoder.bbqt() + 1;
                regions = new smd[items.Count];
                items.CopyTo(regions);
                if (mode == 0)
                {
                    bsgf(regions);
                }
                else if (mode == 2)
                {
                    for (finalIndex = targets.Length - 1; finalIndex >= 0; finalIndex--)
                    {
                        if (targets[finalIndex])
                            bsgg(finalIndex, regions);
                    }
                }

                // The following steps run only when crnl() returns null, and only after at least
                // one shape was parsed.
                if (crnl() == null)
                {
                    emptyCount = 0;
                    // Counts the cells of crng that still hold 0, across all rowCount ×
                    // columnCount entries.
                    for (row = rowCount - 1; row >= 0; row--)
                    {
                        for (column = columnCount - 1; column >= 0; column--)
                        {
                            if (crng[row][column] == 0)
                                emptyCount++;
                        }
                    }

                    // Any zero cell adds one more default region and ends the constructor.
                    if (emptyCount != 0)
                    {
                        if (settings.bsam("DistrHAlign") == null)
                            shapeType = GetShapeType("rect");
                        else
                            shapeType = GetShapeType("elli");
                        if (shapeType == -1)
                            throw new ArgumentException("Unknown distribution shape '" + text + "' specified for distribution region type.");

                        regions = new smd[1];
                        regions[0] = new smd(shapeType, 0, columnCount, 0, encoder.bbqt() + 1, sizeLimit);
                        bsgf(regions);
                        return;
                    }

                    bsgf(bsgf(0, 0));
                    // The value of crng[0][0] after bsgf(bsgf(0, 0)) selects what is reset. A 1
                    // clears the matching entries in column 0 and crni[0]. A 2 clears the matching
                    // entries in row 0 and crnj[0]. A 3 clears the cell and the graydark entry of
                    // crnk. Any other value leaves everything unchanged.
                    switch (crng[0][0])
                    {
                        case 3:
                            break;
                        case 1:
                            {
                                for (rowIndex = rowCount - 1; rowIndex >= 0; rowIndex--)
                                {
                                    if (crng[rowIndex][0] == 1)
                                        crng[rowIndex][0] = 0;
                                }

                                crni[0] = null;
                                return;
                            }

                        case 2:
                            {
                                for (columnIndex = columnCount - 1; columnIndex >= 0; columnIndex--)
                                {
                                    if (crng[0][columnIndex] == 2)
                                        crng[0][columnIndex] = 0;
                                }

                                crnj[0] = null;
                                return;
                            }

                        default:
                            return;
                    }

                    crng[0][0] = 0;
                    crnk["graydark"] = null;
                }
            }
        }
    }

    /// <summary>
    /// Matches names exactly and case-sensitively; for example, "Rect" returns -1, which the
    /// constructor turns into an ArgumentException.
    /// </summary>
    private int GetShapeType(string name)
    {
        if (name.Equals("rect"))
            return 1;
        if (name.Equals("elli"))
            return 0;
        if (name.Equals("recttext"))
            return 3;
        if (name.Equals("round"))
            return 4;
        if (name.Equals("asterisk"))
            return 2;
        return -1;
    }
}
