/*
 * Represents a document by its source kind and key alone, leaving the content to an
 * IDocumentLoader. CreateDocument asks the loader for the document and Prepare asks it to close
 * the document. IsLazy reports true. Modification date, extension, additional fields, attributes
 * and WriteSourceKind throw NotSupportedException instead of returning data.
 */
using System;
using GalnoRas.Search.Common;

internal sealed class LazyDocument : Document
{
   private readonly DocumentSourceKind sourceKind;
   private readonly string key;
   private readonly IDocumentLoader documentLoader;

   public LazyDocument(DocumentSourceKind sourceKind, string key, IDocumentLoader documentLoader)
   {
      // Only the loader is checked here; a null key is stored as given.
      ArgumentGuard3.NotNull(documentLoader, nameof(documentLoader));

      this.sourceKind = sourceKind;
      this.key = key;
      this.documentLoader = documentLoader;
   }

   public override DocumentSourceKind DocumentSourceKind
   {
      get { return this.sourceKind; }
   }

   public override string DocumentKey
   {
      get { return this.key; }
   }

   public override bool IsLazy
   {
      get { return true; }
   }

   public override DateTime ModificationDate
   {
      get { throw new NotSupportedException(); }
   }

   public override string Extension
   {
      get { throw new NotSupportedException(); }
   }

   public override DocumentField[] AdditionalFields
   {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
   }

   public override string[] Attributes
   {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
   }

   /// <summary>
   /// Each call returns whatever the loader's LoadDocument call produces, and nothing is cached
   /// here.
   /// </summary>
   internal override Document CreateDocument()
   {
      return this.documentLoader.LoadDocument();
   }

   /// <summary>
   /// Prepare hands the close to the loader rather than loading anything.
   /// </summary>
   internal override void Prepare()
   {
      this.documentLoader.CloseDocument();
   }

   internal override void WriteSourceKind(System.IO.Stream documentStream)
   {
      throw new NotSupportedException();
   }
}
