/*
 * Builds a document body during loading. BuildDocumentBody reuses the first Body under
 * builder.dawm(), or adds a new Section and Body. ReadContent then consumes tokens, and the method
 * sends a loading notification and passes Body and Section to davz.
 */
using ZenbeMex;


internal static class DocumentBodyBuilder
{
    internal static void BuildDocumentBody(DocumentBuilder3 builder)
    {
        Document doc = (Document)builder.abfp();
        // The deep search (true) takes the first Body at any depth; if none is found, a new
        // Section and Body are added in that order.
        CompositeNode body = (CompositeNode)builder.dawm().GetChild(NodeType.Body, 0, true);
        if (body == null)
        {
            builder.davz((CompositeNode)new Section(doc));
            builder.davz((CompositeNode)new Body(doc));
        }
        else
        {
            builder.dawb(body);
        }

        LoadingNotifier notifier = new LoadingNotifier(builder.abfp(), builder.dawu());
        ReadContent(builder, notifier);
        notifier.NotifyLoading(builder.abfq().aavv(), true);
        builder.davz(NodeType.Body);
        builder.davz(NodeType.Section);
    }

    private static void ReadContent(DocumentBuilder3 builder, LoadingNotifier notifier)
    {
        TokenReader3 reader = builder.abfq();
        reader.aava();

        // The end token is captured once after aava(), and the loop runs while aaux accepts it.
        string endToken = reader.aavj();
        while (reader.aaux(endToken))
        {
            if (reader.aavj() == StringTable.cgza(1247568888))
            {
                Body body = (Body)builder.dawm();
                builder.davz(body);
                builder.dawa(true);
            }
            else
            {
                // Any token other than the one matched above is handed to the font cache service
                // along with the notifier.
                ServiceLocator2.GetFontCache().cmys(builder, notifier);
            }
        }

        ((Body)builder.dawm()).ParentSection.fimu(
            builder.dauj.bedi() > 0 ? builder.dauj : builder.daxa());
    }
}
