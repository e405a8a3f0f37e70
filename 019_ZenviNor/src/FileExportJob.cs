/*
 * Runs a read or write job across two threads that share the request, the current writer and
 * handler, and a SyncQueue of binary records. ReadRequest and ReadRequestWithAnnotations open the
 * request's stream or file for reading and pass it to RunStream. RunStream runs the writer's
 * Reset2 on one thread and waits for it to end, then starts the handler's Reset2 on a second
 * thread unless the handler is an IBindable of ToleranceValue. StartWriting instead opens the
 * target for creation and starts a CadEntityVisitor on one thread, then after a short pause starts
 * a QueueStreamWriter on another thread that empties the shared queue into the stream.
 * FinishAndWait drains the queue and then joins the second thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

internal sealed class FileExportJob : ItemsSource
{
    // Содержит параметры запуска обработки
    private ExportRequest request;
    /// <summary>
    /// Runs the writer in RunStream, or the CadEntityVisitor in StartWriting.
    /// </summary>
    private Thread processingThread;
    /// <summary>
    /// Runs the handler or the QueueStreamWriter; when it is set, FinishAndWait joins it.
    /// </summary>
    private Thread secondaryThread;
    private IWhipDataWriter writer;
    private ProcessingContextBase handler;
    /// <summary>
    /// Shared between the producing side and the QueueStreamWriter. StartWriting replaces it, so a
    /// queue fetched earlier through GetItems no longer receives new records.
    /// </summary>
    private SyncQueue<IBinaryRecord> items;
    private bool isCompleted;
    private string label;

    public FileExportJob()
    {
        this.items = new SyncQueue<IBinaryRecord>();
    }

    internal IWhipDataWriter GetWriter()
    {
        return this.writer;
    }

    internal void SetWriter(IWhipDataWriter afh)
    {
        this.writer = afh;
    }

    public ProcessingContextBase GetHandler()
    {
        return this.handler;
    }

    public void SetHandler(ProcessingContextBase kds)
    {
        this.handler = kds;
        // The handler is started on a new thread only if an earlier run already set a second
        // thread; otherwise it is just stored for RunStream to pick up.
        if (this.secondaryThread == null)
        {
            return;
        }

        // Начинаем обработку
        this.secondaryThread = new Thread(new ThreadStart(this.handler.Reset2));
        this.secondaryThread.Start();
    }

    internal Thread GetProcessingThread()
    {
        return this.processingThread;
    }

    public Thread GetSecondaryThread()
    {
        return this.secondaryThread;
    }

    public bool GetIsCompleted()
    {
        return this.isCompleted;
    }

    internal void SetIsCompleted(bool value)
    {
        this.isCompleted = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string str)
    {
        this.label = str;
    }

    internal void ReadRequest(ExportRequest result)
    {
        this.request = result;
        // Возвращает поток обрабатываемого файла
        Stream stream = this.OpenStream(result, FileMode.Open);
        // Passing null annotations makes RunStream use a new empty queue.
        this.RunStream(stream, null);
    }

    public void ReadRequestWithAnnotations(ExportRequest result)
    {
        this.request = result;
        Stream stream = this.OpenStream(result, FileMode.Open);
        this.RunStream(stream, result.GetAnnotations());
    }

    internal void StartWriting(ExportRequest result)
    {
        this.request = result;
        // Registers a resource-named value with NumericFormatBase before either thread is started.
        NumericFormatBase.Register(ResourceStrings2.GetString(-922789290));
        SyncQueue<ToleranceValue> kvp = result.GetAnnotations();
        // The QueueStreamWriter below is given this same new instance, so GetItems returns the
        // queue that the writer thread consumes.
        this.items = new SyncQueue<IBinaryRecord>();
        CadEntityVisitor nic3d1 = new CadEntityVisitor(this, kvp);
        QueueStreamWriter widgetDrawer = new QueueStreamWriter(this.OpenStream(result, FileMode.Create), this.items);
        // Only the calling thread's culture is changed here.
        Thread.CurrentThread.CurrentCulture = new CultureInfo(ResourceStrings2.GetString(-923326589));
        // Создаем поток для обработки файла
        this.processingThread = new Thread(new ThreadStart(nic3d1.Reset2));
        // обработки файла
        this.processingThread.Start();

        try
        {
            // Gives the visitor thread a 200 ms head start before the consumer starts; an
            // interrupt during this pause is rethrown wrapped.
            Thread.Sleep(200);
        }
        catch (ThreadInterruptedException ex)
        {
            throw new Exception(ResourceStrings2.GetString(-922789282), ex);
        }

        this.secondaryThread = new Thread(new ThreadStart(widgetDrawer.Reset2));
        this.secondaryThread.Start();
    }

    public void RunStream(Stream stream, SyncQueue<ToleranceValue> list)
    {
        // Проверка опций загрузки
        if (stream == null)
        {
            // A null stream is rejected before any writer or handler is assigned.
            throw new ArgumentException(ResourceStrings2.GetString(-922789327));
        }
        else if (list == null)
        {
            list = new SyncQueue<ToleranceValue>();
        }

        // Назначение обработчика
        if (this.writer == null)
        {
            // An existing writer is kept. CreateDefaultWriter ignores the stream and installs a
            // RenderJob bound to this job.
            this.CreateDefaultWriter(stream);
        }

        // The writer receives the stream before its Reset2 runs on the thread below.
        this.writer.WriteTo(stream);
        // A handler set earlier through SetHandler is reused; a RequestQueueWorker over this job
        // and the annotation queue is created only when none is set.
        if (this.handler == null)
        {
            // Назначение построителя
            this.handler = new RequestQueueWorker(this, list);
        }

        // Обработка файла
        Thread.CurrentThread.CurrentCulture = new CultureInfo(ResourceStrings2.GetString(-923326589));
        this.processingThread = new Thread(new ThreadStart(this.writer.Reset2));
        this.processingThread.Start();
        // Join blocks the caller until the writer finishes, so the handler starts only after the
        // whole stream has been processed.
        this.processingThread.Join();
        // For an IBindable of ToleranceValue handler, no thread is started and secondaryThread
        // stays as it was.
        if (this.handler is IBindable<ToleranceValue>)
        {
            return;
        }

        // Запускаем процесс построения
        this.secondaryThread = new Thread(new ThreadStart(this.handler.Reset2));
        this.secondaryThread.Start();
    }

    internal override SyncQueue<IBinaryRecord> GetItems()
    {
        return this.items;
    }

    /// <summary>Назначает обработчик файлов</summary>
    /// <param name="stream">Поток файла</param>
    internal void CreateDefaultWriter(Stream stream)
    {
        this.SetWriter(new RenderJob(this));
    }

    /// <summary>Возвращает поток обрабатываемого файла</summary>
    /// <param name="result">Содержит параметры</param>
    /// <param name="filemode">Режим открытия файла</param>
    /// <returns>Поток</returns>
    private Stream OpenStream(ExportRequest result, FileMode filemode)
    {
        // An external stream in the request takes priority over the file name and is used in both
        // modes.
        Stream stream = null;
        // Если нет потока
        if (result.GetStream() == null)
        {
            // Если есть путь
            if (result.GetFileName() != null && result.GetFileName().Length > 0)
            {
                // Читаем
                if (filemode == FileMode.Open)
                {
                    // Проверка существования файла
                    FileInfo fileInfo = new FileInfo(result.GetFileName());
                    // This passes only when the path exists as a file.
                    if (!File.Exists(fileInfo.FullName))
                    {
                        throw new ArgumentException(ResourceStrings2.GetString(-922789272) + result.GetFileName() + ResourceStrings2.GetString(-922789252));
                    }

                    stream = new FileStream(result.GetFileName(), FileMode.Open, FileAccess.Read);
                }
                else
                {
                    // FileMode.Create truncates an existing file or creates a new one.
                    stream = new FileStream(result.GetFileName(), FileMode.Create, FileAccess.Write);
                }
            }
        }
        else
        {
            stream = result.GetStream();
        }

        // This is null when the request has no stream and its file name is null or empty.
        if (stream == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922789358));
        }

        return stream;
    }

    /// <summary>Хранит параметры работы конвертера</summary>
    public ExportRequest GetCurrentRequest()
    {
        return this.request;
    }

    public void FinishAndWait()
    {
        // DrainQueue runs even when no second thread exists. An interrupt while joining the thread
        // is swallowed, so the method returns without error.
        this.items.DrainQueue();
        if (this.secondaryThread == null)
        {
            return;
        }

        try
        {
            this.secondaryThread.Join();
        }
        catch (ThreadInterruptedException ex)
        {
        }
    }

    /// <summary>
    /// Carries a job's source or target: an external stream, or a file path that is used only when
    /// no stream is set. It also holds annotations, an error list, and a close flag that defaults
    /// to true.
    /// </summary>
    public sealed class ExportRequest
    {
        // Хранит путь к обрабатываемому файлу
        internal string FileName;
        private Stream stream;
        /// <summary>
        /// May stay null; RunStream then substitutes an empty queue.
        /// </summary>
        private SyncQueue<ToleranceValue> annotations;
        // Хранит список исключений найденных в процессии обработки
        private IList<Exception> errors;
        // Хранит значение, указывающее надо ли закрывать файл после завершения
        private bool closeOnFinish = true;

        public ExportRequest()
        {
            this.errors = new List<Exception>();
        }

        public ExportRequest(string filePath)
        {
            this.errors = new List<Exception>();
            this.FileName = filePath;
        }

        public ExportRequest(Stream stream, string filePath)
        {
            this.errors = new List<Exception>();
            this.stream = stream;
            this.FileName = filePath;
        }

        /// <summary>Keeps path to the file</summary>
        public string GetFileName()
        {
            return this.FileName;
        }

        /// <summary>Keeps path to the file</summary>
        public void SetFileName(string value)
        {
            this.FileName = value;
        }

        public SyncQueue<ToleranceValue> GetAnnotations()
        {
            return this.annotations;
        }

        public void SetAnnotations(SyncQueue<ToleranceValue> value)
        {
            this.annotations = value;
        }

        /// <summary>Keeps exceptions that were found in processing</summary>
        public IList<Exception> GetErrors()
        {
            return this.errors;
        }

        /// <summary>Keeps value, specifying whether to close the file or not after completion</summary>
        public bool GetCloseOnFinish()
        {
            return this.closeOnFinish;
        }

        /// <summary>Keeps value, specifying whether to close the file or not after completion</summary>
        public void SetCloseOnFinish(bool value)
        {
            this.closeOnFinish = value;
        }

        /// <summary>Keeps external stream file</summary>
        public Stream GetStream()
        {
            return this.stream;
        }

        /// <summary>Keeps external stream file</summary>
        public void SetStream(Stream stream)
        {
            this.stream = stream;
        }
    }
}
