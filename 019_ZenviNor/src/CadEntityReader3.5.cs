/*
 * Parses CAD group-code/value pairs into spline, table, wipeout, leader and multileader context
 * objects, visiting one entity per call with the current pair in EntityCodeValue. Some visits read
 * further pairs through OwnerLink.__nde5be4dcc56a00ed33371490 to take in a whole run at once. The
 * pair that ends such a run is kept in pendingCodeValue rather than dropped. The table, wipeout,
 * leader and multileader visits clear pendingCodeValue on entry, so null there means nothing was
 * read ahead. The spline visit changes it only when it has read ahead.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using CadExceptions = ZenviNor.CadExceptions;
using CadObjects = ZenviNor.FileFormats.Cad.CadObjects;
using FileFormats = ZenviNor.FileFormats;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// Handles three kinds of run, keyed by the current code: control points (10), fit points (11)
    /// and knot values (40). Other codes fall through with codeValue null, so pendingCodeValue is
    /// left as it was.
    /// </summary>
    public override void Visit(CadSpline spline)
    {
        FileFormats.Cad.CadCodeValue codeValue = null;
        CadObjects.Cad3DPoint controlPoint, fitPoint;
        switch (EntityCodeValue.Code)
        {
            // A control point is 10 then 20, with an optional 30 and then an optional Cad041
            // weight. A pair 10=1, 20=2, 30=0.5 followed by another 10 yields point (1,2,0.5) and
            // loops again on the new 10.
            case 10:
                codeValue = EntityCodeValue;
                double x, y, weight;
                while (codeValue.Code == 10)
                {
                    x = codeValue.GetDoubleValue();
                    codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                    // Y must follow X directly; any other code aborts the parse with an exception.
                    if (codeValue.Code != 20)
                    {
                        throw new CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923288212));
                    }

                    y = codeValue.GetDoubleValue();
                    codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                    // The point is added before its Z is known, so a 2D point still ends up in
                    // ControlPoints with Z left at its default.
                    controlPoint = new CadObjects.Cad3DPoint();
                    controlPoint.X = x;
                    controlPoint.Y = y;
                    spline.ControlPoints.Add(controlPoint);
                    switch (codeValue.Code)
                    {
                        // Code 0 ends the run right after a 2D point, so the 0 pair is kept
                        // pending and the method returns early, skipping the final pending check.
                        case 0:
                            pendingCodeValue = codeValue;
                            return;
                        case 30:
                            controlPoint.Z = codeValue.GetDoubleValue();
                            break;
                        default:
                            throw new CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923288212));
                        // Another 10 means a 2D point followed directly by the next point, so the
                        // loop restarts on this value without another read.
                        case 10:
                            continue;
                    }

                    // After Z, one more pair is read; only a Cad041 pair is taken as a weight.
                    // Whatever pair was read becomes the loop test and, once the loop ends, the
                    // pending value.
                    codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                    if (codeValue.Attribute == FileFormats.Cad.CadEntityAttribute.Cad041)
                    {
                        weight = codeValue.GetDoubleValue();
                        spline.KnotWeight.Add(weight);
                    }
                }

                break;
            // A fit point must arrive as exactly 11, 21, 31 in that order, or an exception is
            // thrown.
            case 11:
                codeValue = EntityCodeValue;
                x = codeValue.GetDoubleValue();
                codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                if (codeValue.Code != 21)
                {
                    throw new CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923288233));
                }

                y = codeValue.GetDoubleValue();
                codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                if (codeValue.Code != 31)
                {
                    throw new CadExceptions.ImageFormats.CadException(ResourceStrings2.GetString(-923288233));
                }

                double z = codeValue.GetDoubleValue();
                fitPoint = new CadObjects.Cad3DPoint();
                fitPoint.X = x;
                fitPoint.Y = y;
                fitPoint.Z = z;
                spline.FitPoints.Add(fitPoint);
                // Clearing codeValue marks that the last pair read (the 31) was fully used, so
                // nothing is left pending.
                codeValue = null;
                break;
            case 40:
                // Pre-sizes the list from KnotsNumber, with a negative count clamped to zero
                // capacity.
                spline.KnotValues = new System.Collections.Generic.List<double>((int)System.Math.Max((short)0, spline.KnotsNumber));
                codeValue = EntityCodeValue;
                spline.KnotValues.Add(codeValue.GetDoubleValue());
                // The first pair read that is not Cad040 ends the loop and is kept pending by the
                // check below.
                do
                {
                    codeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                    if (codeValue.Code == 40)
                    {
                        spline.KnotValues.Add(codeValue.GetDoubleValue());
                    }
                } while (codeValue.Attribute == FileFormats.Cad.CadEntityAttribute.Cad040);

                break;
        }

        // Only a pair read past the entry pair is kept; if codeValue is still the entry pair,
        // nothing new was read.
        if (codeValue != null && !codeValue.Equals(EntityCodeValue))
        {
            pendingCodeValue = codeValue;
        }
    }

    /// <summary>
    /// Acts only when the current block name matches a resource string; in any other block the pair
    /// is ignored and pendingCodeValue stays null.
    /// </summary>
    public override void __nd14fceeaff0487265ad56923(CadTableEntity table)
    {
        pendingCodeValue = null;
        // Casting the code to CadEntityAttribute lets the switch match by named value.
        FileFormats.Cad.CadEntityAttribute attribute = (FileFormats.Cad.CadEntityAttribute)EntityCodeValue.Code;
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923318455))
        {
            switch (attribute)
            {
                case FileFormats.Cad.CadEntityAttribute.Cad140:
                    table.Attribute140List.Add(EntityCodeValue.GetDoubleValue());
                    return;
                case FileFormats.Cad.CadEntityAttribute.Cad141:
                    table.fnsu().Add(EntityCodeValue.GetDoubleValue());
                    return;
                case FileFormats.Cad.CadEntityAttribute.Cad142:
                    table.fnsw().Add(EntityCodeValue.GetDoubleValue());
                    return;
                case FileFormats.Cad.CadEntityAttribute.Cad007:
                    // Style names are collected only from the first run of code-7 pairs. A later
                    // run leaves the list unchanged, and its pair is not kept pending.
                    if (table.TextStyleName.Count != 0)
                    {
                        break;
                    }

                    pendingCodeValue = EntityCodeValue;
                    // Gathers consecutive code-7 strings; the first pair with another code stays
                    // in pendingCodeValue.
                    while (pendingCodeValue.Code == 7)
                    {
                        table.TextStyleName.Add(pendingCodeValue.GetStringValue());
                        pendingCodeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
                    }

                    return;
                case FileFormats.Cad.CadEntityAttribute.Cad171:
                    {
                        // Each cell is built by cell.fnqh from the current pair and OwnerLink. Its
                        // return value replaces EntityCodeValue, and the run continues while that
                        // value is Cad171.
                        do
                        {
                            FileFormats.Cad.CadObjects.AcadTable.CadTableCell cell = new FileFormats.Cad.CadObjects.AcadTable.CadTableCell();
                            EntityCodeValue = cell.fnqh(EntityCodeValue, OwnerLink);
                            table.TableCellList.Add(cell);
                        } while (EntityCodeValue.Attribute == FileFormats.Cad.CadEntityAttribute.Cad171);
                        pendingCodeValue = EntityCodeValue;
                        return;
                    }

                default:
                    pendingCodeValue = null;
                    return;
            }
        }
    }

    public override void __n7106b3ef3bfedf90ba7a383d(CadWipeoutBase wipeout)
    {
        pendingCodeValue = null;
        FileFormats.Cad.CadEntityAttribute attribute = (FileFormats.Cad.CadEntityAttribute)EntityCodeValue.Code;
        switch (attribute)
        {
            case FileFormats.Cad.CadEntityAttribute.Cad014:
                // A Cad014 pair starts a new 2D point through frre and sets its X. The point is
                // added to ClipBoundaries only when a Cad024 pair supplies Y.
                wipeout.frre(new CadObjects.Cad2DPoint());
                wipeout.frrd().X = EntityCodeValue.GetDoubleValue();
                break;
            case FileFormats.Cad.CadEntityAttribute.Cad024:
                // A Cad024 with no point set through frre is ignored. A second Cad024 before the
                // next Cad014 adds the same point object again.
                if (wipeout.frrd() != null)
                {
                    wipeout.frrd().Y = EntityCodeValue.GetDoubleValue();
                    wipeout.ClipBoundaries.Add(wipeout.frrd());
                }

                break;
        }
    }

    public override void Visit(CadLeader leader)
    {
        pendingCodeValue = null;
        FileFormats.Cad.CadEntityAttribute attribute = (FileFormats.Cad.CadEntityAttribute)EntityCodeValue.Code;
        switch (attribute)
        {
            // Each Cad010 starts a new coordinate. Cad020 and Cad030 then fill in the most
            // recently added one, so they rely on a Cad010 having come before.
            case FileFormats.Cad.CadEntityAttribute.Cad010:
                CadObjects.Cad3DPoint point = new CadObjects.Cad3DPoint();
                point.X = EntityCodeValue.GetDoubleValue();
                leader.Coordinates.Add(point);
                break;
            case FileFormats.Cad.CadEntityAttribute.Cad020:
                leader.Coordinates[leader.Coordinates.Count - 1].Y = EntityCodeValue.GetDoubleValue();
                break;
            case FileFormats.Cad.CadEntityAttribute.Cad030:
                leader.Coordinates[leader.Coordinates.Count - 1].Z = EntityCodeValue.GetDoubleValue();
                break;
            case FileFormats.Cad.CadEntityAttribute.Cad041:
                leader.TextWidth = EntityCodeValue.GetDoubleValue();
                break;
            case FileFormats.Cad.CadEntityAttribute.Cad040:
                leader.TextHeight = EntityCodeValue.GetDoubleValue();
                break;
        }
    }

    /// <summary>
    /// Runs only on a code 302 pair. From there it reads pairs into one node until it meets 303,
    /// 304, 0 or any code of 1000 or more.
    /// </summary>
    public override void Visit(CadMLeaderContextData contextData)
    {
        pendingCodeValue = null;
        if (EntityCodeValue.Code != 302)
        {
            return;
        }

        CadObjects.CadMLeaderNode node = new CadObjects.CadMLeaderNode();
        CadObjects.CadMLeaderContextBreak contextBreak = null;
        // The loop test runs on the previous pair. The pair that stops it has already gone through
        // the switch, where it matches no case, and is kept pending below.
        while (EntityCodeValue.Code != 304 && EntityCodeValue.Code != 303 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
        {
            EntityCodeValue = OwnerLink.__nde5be4dcc56a00ed33371490();
            FileFormats.Cad.CadEntityAttribute attribute = (FileFormats.Cad.CadEntityAttribute)EntityCodeValue.Code;
            switch (attribute)
            {
                case FileFormats.Cad.CadEntityAttribute.Cad010:
                    node.LastLeaderLinePoint.X = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad020:
                    node.LastLeaderLinePoint.Y = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad030:
                    node.LastLeaderLinePoint.Z = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad011:
                    node.DoglegVector.X = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad021:
                    node.DoglegVector.Y = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad031:
                    node.DoglegVector.Z = EntityCodeValue.GetDoubleValue();
                    continue;
                // Cad012 opens a new break and adds it to the node at once. The following start
                // and end coordinate codes fill the most recent break and are skipped if no break
                // has been opened yet.
                case FileFormats.Cad.CadEntityAttribute.Cad012:
                    contextBreak = new CadObjects.CadMLeaderContextBreak();
                    contextBreak.StartPoint.X = EntityCodeValue.GetDoubleValue();
                    node.Breaks.Add(contextBreak);
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad022:
                    if (contextBreak != null)
                    {
                        contextBreak.StartPoint.Y = EntityCodeValue.GetDoubleValue();
                    }

                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad032:
                    if (contextBreak != null)
                    {
                        contextBreak.StartPoint.Z = EntityCodeValue.GetDoubleValue();
                    }

                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad013:
                    if (contextBreak != null)
                    {
                        contextBreak.EndPoint.X = EntityCodeValue.GetDoubleValue();
                    }

                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad023:
                    if (contextBreak != null)
                    {
                        contextBreak.EndPoint.Y = EntityCodeValue.GetDoubleValue();
                    }

                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad033:
                    if (contextBreak != null)
                    {
                        contextBreak.EndPoint.Z = EntityCodeValue.GetDoubleValue();
                    }

                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad040:
                    node.DogLegLength = EntityCodeValue.GetDoubleValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad290:
                    node.HasSetLastLeaderLinePoint = EntityCodeValue.GetBoolValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad291:
                    node.HasSetDoglegVector = EntityCodeValue.GetBoolValue();
                    continue;
                case FileFormats.Cad.CadEntityAttribute.Cad090:
                    node.BranchIndex = EntityCodeValue.GetIntValue();
                    continue;
                default:
                    continue;
            }
        }

        // Only the first break's start and end points are copied onto the node itself.
        if (node.Breaks.Count > 0)
        {
            node.BreakStartPoint = node.Breaks[0].StartPoint;
            node.BreakEndPoint = node.Breaks[0].EndPoint;
        }

        contextData.fpil().Add(node);
        // LeaderNode is set to the first node in fpil(), so nodes added by later calls do not
        // change it.
        contextData.LeaderNode = contextData.fpil()[0];
        pendingCodeValue = EntityCodeValue;
    }
}
