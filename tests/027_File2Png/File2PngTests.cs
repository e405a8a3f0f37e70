using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using EnterpriseApplications.Tests.Shared;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EnterpriseApplications.Tests.File2PngTests
{
    public class File2PngTests : IDisposable
    {
        static readonly Assembly App = typeof(global::File2Png.Utile).Assembly;
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t027-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>A converter function of File2Png, past its licence check.</summary>
        static object Call(string type, string method, params object[] args)
        {
            try
            {
                return App.GetType("File2Png." + type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Two pages: the second paragraph starts a new page.</summary>
        string MakeHtml()
        {
            string file = Path.Combine(dir, "letter.html");
            File.WriteAllText(file, "<html><body><h1>Letter</h1><p>First page.</p><p style=\"page-break-before: always\">Second page.</p></body></html>");
            return file;
        }

        /// <summary>Two slides, written as a flat OpenDocument presentation.</summary>
        string MakeDeck()
        {
            string file = Path.Combine(dir, "deck.fodp");
            string page = "<draw:page draw:name=\"{0}\"><draw:frame svg:x=\"2cm\" svg:y=\"2cm\" svg:width=\"12cm\" svg:height=\"3cm\"><draw:text-box><text:p>{0} slide</text:p></draw:text-box></draw:frame></draw:page>";
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:draw=\"urn:oasis:names:tc:opendocument:xmlns:drawing:1.0\""
                + " xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" xmlns:svg=\"urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0\" office:version=\"1.2\" office:mimetype=\"application/vnd.oasis.opendocument.presentation\">"
                + "<office:body><office:presentation>" + string.Format(page, "First") + string.Format(page, "Second") + "</office:presentation></office:body></office:document>");
            return file;
        }

        static string[] Names(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        static int Port()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void Check_KnownTypesStopAtTheRefusedLicence_UnknownTypesAreMinusOne()
        {
            string html = MakeHtml();
            Assert.Equal(0, Tools.Main("File2Png", "/check", html));
            Assert.Equal(-1, Tools.Main("File2Png", "/check", Path.Combine(dir, "a.pdf")));
            Assert.Equal(-1, Tools.Main("File2Png"));
        }

        [Fact]
        public void FileType_ByLowerCasedExtension()
        {
            Assert.Equal(global::File2Png.EType.eWord, global::File2Png.Utile.GetFileType(@"C:\in\A.DOCX"));
            Assert.Equal(global::File2Png.EType.eExecl, global::File2Png.Utile.GetFileType("t.garvira"));
            Assert.Equal(global::File2Png.EType.ePpt, global::File2Png.Utile.GetFileType("t.odp"));
            Assert.Equal(global::File2Png.EType.eProject, global::File2Png.Utile.GetFileType("plan.xml"));
            Assert.Equal(global::File2Png.EType.eViso, global::File2Png.Utile.GetFileType("d.vsdx"));
            Assert.Equal(global::File2Png.EType.eEmail, global::File2Png.Utile.GetFileType("m.eml"));
            Assert.Equal(global::File2Png.EType.eUnKnown, global::File2Png.Utile.GetFileType("noext"));
        }

        [Fact]
        public void File2Png_StopsAtTheLicence_WordPagesBehindItAreWrittenAndCounted()
        {
            string html = MakeHtml();
            string outDir = Path.Combine(dir, "out");
            Assert.Equal(0, Tools.Main("File2Png", "/file2png", html, outDir));
            Assert.Equal(-1, Tools.Main("File2Png", "/file2png", Path.Combine(dir, "a.txt"), outDir));

            Directory.CreateDirectory(outDir);
            int pages = (int)Call("wordConvert", "SaveImage", new ZenbeMex.Document(html), outDir, 0);
            Assert.Equal(2, pages);
            using (Image page = Image.FromFile(Path.Combine(outDir, "1.png")))
                Assert.True(page.Width > 500);
        }

        [Fact]
        public void PageLimit_RendersTheFirstNPagesAndReturnsTheTotal()
        {
            string words = Directory.CreateDirectory(Path.Combine(dir, "words")).FullName;
            Assert.Equal(2, (int)Call("wordConvert", "SaveImage", new ZenbeMex.Document(MakeHtml()), words, 1));
            Assert.Equal(new[] { "0.png" }, Names(words));

            string slides = Directory.CreateDirectory(Path.Combine(dir, "slides")).FullName;
            using (Aspose.Slides.Presentation deck = new Aspose.Slides.Presentation(MakeDeck()))
                Assert.Equal(2, (int)Call("PPTConvert", "SaveImage", deck, slides, 9));
            Assert.Equal(new[] { "0.png", "1.png" }, Names(slides));
        }

        [Fact]
        public void Thumb_HostAndClientOverLoopback_WordThumbnailBehindTheLicenceFitsTheBox()
        {
            string html = MakeHtml();
            string port = Port().ToString();
            Task<int> host = Task.Run(() => File2PngHost.Program.Main(new[] { port, "200", "200", html, Path.Combine(dir, "t1.png"), Path.Combine(dir, "t.txt"), Path.Combine(dir, "t2.png") }));
            System.Threading.Thread.Sleep(500);
            Task<int> client = Task.Run(() => Tools.Main("File2Png", "/thumb", port));
            Assert.True(host.Wait(60000) && client.Wait(10000));
            Assert.Equal(0, host.Result);
            Assert.Equal(-1, client.Result);
            Assert.False(File.Exists(Path.Combine(dir, "t1.png")));

            string img = Path.Combine(dir, "thumb.png");
            Call("wordConvert", "GetWordThumb", new ZenbeMex.Document(html), img, 200, 200);
            using (Image thumb = Image.FromFile(img))
            {
                Assert.Equal(200, thumb.Height);
                Assert.InRange(thumb.Width, 130, 160);
            }
        }

        [Fact]
        public void Framing_TwoRequestsInOneSendGetTwoNulTerminatedRepliesInOrder()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            Task<int> client = Task.Run(() => Tools.Main("File2Png", "/thumb", port));
            using (Socket socket = listener.AcceptSocket())
            {
                listener.Stop();
                socket.ReceiveTimeout = 30000;
                File2PngHost.Program.Reader reader = new File2PngHost.Program.Reader(socket);
                Assert.Equal("link", JObject.Parse(reader.Next())["type"].Value<string>());
                string request = "{{\"type\":\"getThumb\",\"file\":\"{0}\",\"img\":\"x.png\",\"sign\":{1},\"w\":0,\"h\":0}}\0";
                socket.Send(Encoding.UTF8.GetBytes(string.Format(request, "a.docx", 7) + "{\"type\":\"other\"}\0" + string.Format(request, "b.unknown", 8)));
                foreach (long sign in new long[] { 7, 8 })
                {
                    JObject reply = JObject.Parse(reader.Next());
                    Assert.Equal("getThumb", reply["type"].Value<string>());
                    Assert.Equal(sign, reply["sign"].Value<long>());
                    Assert.False(reply["state"].Value<bool>());
                }
            }
            Assert.True(client.Wait(10000));
            Assert.Equal(-1, client.Result);
        }
    }
}
