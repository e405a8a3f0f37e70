/// <summary>
/// Resolves the Display property by keyword lookup. A static table, built once, maps sixteen
/// keyword strings to display primitives, and GetLookupTable hands that shared table to the
/// TypedValueReader base. The property is not constant and defaults to Inline.
/// </summary>
internal sealed class DisplayModeStyle : TypedValueReader
	{
		/// <summary>
		/// Shared by all instances and filled only in the static constructor; nothing else in this
		/// class changes it.
		/// </summary>
		private static Registry2<CodedValue> lookupTable;
		static DisplayModeStyle()
		{
			// Type initialization runs once before first use, so every lookup sees all sixteen
			// entries, including None.
			lookupTable = new Registry2<CodedValue>();
			lookupTable.Register(ResourceStrings2.GetString(-923523381), StyleCatalog.Primitives2.Inline);
			lookupTable.Register(ResourceStrings2.GetString(-923523362), StyleCatalog.Primitives2.Block);
			lookupTable.Register(ResourceStrings2.GetString(-923523422), StyleCatalog.Primitives2.ListItem);
			lookupTable.Register(ResourceStrings2.GetString(-923523441), StyleCatalog.Primitives2.RunIn);
			lookupTable.Register(ResourceStrings2.GetString(-923523406), StyleCatalog.Primitives2.InlineBlock);
			lookupTable.Register(ResourceStrings2.GetString(-923523484), StyleCatalog.Primitives2.Table);
			lookupTable.Register(ResourceStrings2.GetString(-923523480), StyleCatalog.Primitives2.InlineTable);
			lookupTable.Register(ResourceStrings2.GetString(-923523515), StyleCatalog.Primitives2.TableRowGroup);
			lookupTable.Register(ResourceStrings2.GetString(-923523489), StyleCatalog.Primitives2.TableHeaderGroup);
			lookupTable.Register(ResourceStrings2.GetString(-923523530), StyleCatalog.Primitives2.TableFooterGroup);
			lookupTable.Register(ResourceStrings2.GetString(-923523571), StyleCatalog.Primitives2.TableRow);
			lookupTable.Register(ResourceStrings2.GetString(-923523555), StyleCatalog.Primitives2.TableColumnGroup);
			lookupTable.Register(ResourceStrings2.GetString(-923523084), StyleCatalog.Primitives2.TableColumn);
			lookupTable.Register(ResourceStrings2.GetString(-923523135), StyleCatalog.Primitives2.TableCell);
			lookupTable.Register(ResourceStrings2.GetString(-923523120), StyleCatalog.Primitives2.TableCaption);
			lookupTable.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
		}
		public override string Keyword()
		{
			return ResourceStrings2.GetString(-923514040);
		}
		public override CssProperty GetValueType()
		{
			return CssProperty.Display;
		}
		public override bool IsConstant()
		{
			return false;
		}
		public override CodedValue CreateDefault()
		{
			// Inline is also the first entry registered in the table.
			return StyleCatalog.Primitives2.Inline;
		}
		/// <summary>
		/// Returns the same shared instance on each call, so a caller that registers into it
		/// changes the lookup for every DisplayModeStyle.
		/// </summary>
		public override Registry2<CodedValue> GetLookupTable()
		{
			return lookupTable;
		}
	}
