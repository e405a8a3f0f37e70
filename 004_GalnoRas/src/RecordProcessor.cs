	/// <summary>
	/// Holds the shared readers, caches and converters used to process metafile records, and lets
	/// them reach one another through its getters. The constructor builds a value reader over the
	/// metafile stream and a header reader on top of it. It then creates components that each
	/// receive this instance. Report methods log warnings through the layout context's formatter.
	/// Every one except ReportUnknownRecordType also calls SetEnabled(true) on the context.
	/// </summary>
	internal sealed class RecordProcessor
	{	private readonly EmfPlusRecordBuilder recordBuilder;private readonly LayoutContext2 layoutContext;
		private readonly PageCanvas pageCanvas;private readonly MetafileReader metafileReader;
		private readonly StyleCache styleCache;private readonly PathReader pathReader;
		private readonly EnumValueReader valueReader;private readonly RecordHeader recordHeader;
		private readonly MetafileRecordReader recordReader;private readonly UnitConverter4 unitConverter;
		public RecordProcessor(MetafileReader            reader,LayoutContext2            context)
		{metafileReader=reader;layoutContext=context;valueReader=new EnumValueReader(reader.GetStream());
			recordHeader=new RecordHeader(valueReader);
			// These components get this instance mid-construction, so a getter for a field
			// assigned later still returns null inside their constructors.
			styleCache=new StyleCache(this);pathReader=new PathReader(this);
			pageCanvas=new PageCanvas(this);recordBuilder=new EmfPlusRecordBuilder(this);
			recordReader=new MetafileRecordReader(this);unitConverter=new UnitConverter4();
		}
		public void ReportUnsupportedRecord(EmfRecordType              recordType)
		{
			var text=RecordNameFormatter.anrp(recordType);
			GetLogger().Log(LogLevel3.Warning,LogCategory.ImageWorker,
"'{0}' record is not supported.",text);
			GetContext().SetEnabled(true);
		}
		public void ReportError(string              message)
		{
			this.GetLogger().Log(LogLevel3.Warning,LogCategory.ImageWorker,message);
			this.GetContext().SetEnabled(true);
		}
		public void ReportErrorWithValue(string              message,string              value)
		{
			this.GetLogger().Log(LogLevel3.Warning,LogCategory.ImageWorker,message,value);
			this.GetContext().SetEnabled(true);
		}
		public void ReportUnknownRecordType(EmfRecordType              recordType)
		{
			// Logs the record type as its integer value.
			this.GetLogger().Log(LogLevel3.Warning,LogCategory.ImageWorker,
"Record with '{0}' type is not supported.",(int)recordType);
		}
		public EmfPlusRecordBuilder GetLexer(){
			return recordBuilder;}public LayoutContext2 GetContext(){
			return layoutContext;}public MetafileRecordReader GetRecorder(){
			return recordReader;}public PageCanvas GetCollector(){
			return pageCanvas;}public RecordHeader GetAdapter(){
			return recordHeader;}public EnumValueReader GetProvider(){
			return valueReader;}public StyleCache GetHandler(){
			return styleCache;}public PathReader GetFactory(){
			return pathReader;}public IProcessor GetLogger(){
			// The logger is fetched from the context on every call, not cached.
			return GetContext().GetFormatter();}public MetafileReader GetHost(){
			return metafileReader;}public UnitConverter4 GetStore(){
			return unitConverter;}public IFontProvider GetSession(){
			return layoutContext.GetContext();}
	}
