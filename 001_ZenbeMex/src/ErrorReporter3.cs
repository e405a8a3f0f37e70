/*
 * Sends the GetMessage text through ByteSink2 for one SourceContext; ThrowError also calls
 * cojf.daxj and then throws that text as an Exception, while Report only passes it on.
 */
using System;

internal sealed class ErrorReporter3 : ErrorLog {
    private SourceContext evaluator;
    public ErrorReporter3(SourceContext d)	{ this.evaluator = d; }
    public override void ThrowError() {
        string c = GetMessage();
        ByteSink2.ybq(evaluator.cokf(), evaluator.cokf().yai, StringTable2.Lookup(-2076470850), StringTable2.Lookup(-2076934277), new object[] { c });
        evaluator.cojf.daxj();
        // Thrown last, so the ybq call and daxj have both run before the stack unwinds.
        throw new Exception(c);
    }
    public override void Report() {
        string c = GetMessage();
        ByteSink2.ybr(evaluator.cokf(), evaluator.cokf().yai, StringTable2.Lookup(-2076470850), StringTable2.Lookup(-2076934277), new object[] { c });
    }
}
