using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TORMENEX.easyConverter5.Interop.Word;
using Xunit;

namespace EnterpriseApplications.Tests.InteropWord
{
    /// <summary>
    /// No COM here: the coclass wiring is read from the types, and the event provider is driven
    /// through a managed connection point, as the runtime would drive it for a COM object.
    /// </summary>
    public class InteropWordTests
    {
        [Fact]
        public void CoClassInterfacesLeadToTheRegisteredClassesAndTheEventSource()
        {
            var word = (CoClassAttribute)Attribute.GetCustomAttribute(typeof(PDF2Word), typeof(CoClassAttribute));
            var excel = (CoClassAttribute)Attribute.GetCustomAttribute(typeof(PDF2Excel), typeof(CoClassAttribute));
            var events = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_IPDF2WordEvents_Event), typeof(ComEventInterfaceAttribute));

            Assert.Equal(new Guid("ECF13D72-FC85-47F3-B3E8-A78CEF7C0627"), word.CoClass.GUID);
            Assert.Equal(new Guid("B7065CBD-0F57-4E69-8C6B-6FE692752652"), excel.CoClass.GUID);
            Assert.Equal(typeof(IPDF2Word).GUID, typeof(PDF2Word).GUID);
            Assert.Equal(typeof(IPDF2Excel).GUID, typeof(PDF2Excel).GUID);
            Assert.Equal(typeof(_IPDF2WordEvents), events.SourceInterface);
            Assert.Equal("_IPDF2WordEvents_EventProvider", events.EventProvider.Name);
            Assert.True(typeof(_IPDF2WordEvents_Event).IsAssignableFrom(word.CoClass));
            Assert.True(typeof(_IPDF2WordEvents_Event).IsAssignableFrom(excel.CoClass));
        }

        [Fact]
        public void EventProviderAdvisesOneSinkPerHandlerAndForwardsTheCallbacks()
        {
            var point = new ConnectionPoint();
            var provider = (_IPDF2WordEvents_Event)Activator.CreateInstance(
                typeof(_IPDF2WordEvents_Event).Assembly.GetType("TORMENEX.easyConverter5.Interop.Word._IPDF2WordEvents_EventProvider"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { point }, null);
            var calls = new List<string>();
            _IPDF2WordEvents_OnPageStartEventHandler pageStart = (page, count, file) => { calls.Add(page + "/" + count + " " + file); return cnvResponse.CNV_CANCEL; };

            provider.OnPageStart += pageStart;
            provider.OnConversionFinished += result => calls.Add("finished " + result);
            Assert.Equal(2, point.Sinks.Count);

            Assert.Equal(cnvResponse.CNV_CANCEL, point.Sinks[1].OnPageStart(1, 3, "in.pdf"));
            point.Sinks[2].OnConversionFinished(0);
            Assert.Equal(new[] { "1/3 in.pdf", "finished 0" }, calls);

            provider.OnPageStart -= pageStart;
            Assert.Equal(new[] { 2 }, point.Sinks.Keys);
        }

        private sealed class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
        {
            public readonly Dictionary<int, _IPDF2WordEvents> Sinks = new Dictionary<int, _IPDF2WordEvents>();

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                ppCP = riid == typeof(_IPDF2WordEvents).GUID ? this : null;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = Sinks.Count + 1;
                Sinks.Add(pdwCookie, (_IPDF2WordEvents)pUnkSink);
            }

            public void Unadvise(int dwCookie)
            {
                Sinks.Remove(dwCookie);
            }

            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
            public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotSupportedException();
            public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
        }
    }
}
