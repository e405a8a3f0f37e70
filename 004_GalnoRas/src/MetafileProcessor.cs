/*
 * Base for metafile image builders. LoadInternal records two flags and then calls the subclass's
 * CreateImage. Any exception is logged as an error through the context's formatter, the context is
 * SetEnabled(true), and null is returned. Load passes true for the second flag.
 */
using System;

internal abstract class MetafileProcessor
{
   private readonly LayoutContext2 context;
   private readonly MetafileReader options;
   private bool initialized, finished;

   [MarkerAttribute2(true)]
   protected abstract CloneableNode CreateImage();

   protected MetafileProcessor(MetafileReader options, LayoutContext2 context)
   {
      this.context = context;
      this.options = options;
   }

   internal CloneableNode Load(bool isBasis)
   {
      return LoadInternal(isBasis, true);
   }

   internal CloneableNode LoadInternal(bool isBasis, bool isDisposable)
   {
      try
      {
         // The flags are set before CreateImage runs, so a subclass can read them through IsCached
         // and IsRecursive while it builds the image.
         this.initialized = isBasis;
         this.finished = isDisposable;

         return CreateImage();
      }
      catch (Exception e)
      {
         // Only the exception message is logged, and the exception is not rethrown, so callers
         // must handle a null result.
         GetLogger().Log(LogLevel3.Error, LogCategory.Error, "Metafile cannot be processed: {0}", e.Message);
         GetContext().SetEnabled(true);
         return null;
      }
   }

   public bool IsCached()
   {
      return this.initialized;
   }

   public bool IsRecursive()
   {
      return this.finished;
   }

   public LayoutContext2 GetContext()
   {
      return this.context;
   }

   internal MetafileReader GetOptions()
   {
      return this.options;
   }

   protected IProcessor GetLogger()
   {
      return GetContext().GetFormatter();
   }
}
