/*
 * Describes the running product through abstract name methods and keeps one process-wide current
 * instance in a static field. The evaluation notice embeds the product name and the current local
 * year.
 */
using System;

internal abstract class EvaluationProduct
{
    private static EvaluationProduct current;

    public abstract string VersionNumber();
    public abstract string TargetName();

    public abstract string ProductName();

    public static void SetCurrent(EvaluationProduct value)
    {
        current = value;
    }

    public static EvaluationProduct GetCurrent()
    {
        return current;
    }

    public string DescribeTarget()
    {
        return string.Format("{0} for {1}",  ProductName(), TargetName());
    }

    public string EvaluationNotice()
    {
        DateTime d = DateTime.Now;

        return string.Format("Created with evaluation version of {0} © Example Software Inc 2001-{1}. All Rights Reserved.",  ProductName(), d.Year);
    }
}
