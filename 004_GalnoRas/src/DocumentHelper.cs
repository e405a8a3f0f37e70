    /*
     * Passes a document or load options, with a flag, to an invoker from ResourceLoader5. Each
     * call packs two arguments and hands the invoker a stream and a fixed string key.
     */
    using System.IO;

    internal static class DocumentHelper
    {
        internal static void ProcessDocument(ZenbeMex.Document document, bool value)
        {
            object[] args = new object[2];
            args[0] = document;
            args[1] = value;
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream stream = ResourceLoader5.GetStream();
            // Argument order is fixed: the object first, then the flag.
            invoker.Invoke(stream, "Mk6Q4R@'I<", args);
        }

        internal static void ProcessLoadOptions(ZenbeMex.Loading.LoadOptions options, bool value)
        {
            object[] args = new object[2];
            args[0] = options;
            args[1] = value;
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream stream = ResourceLoader5.GetStream();
            invoker.Invoke(stream, ",bCX\"R@'I<", args);
        }
    }
