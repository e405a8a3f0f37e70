/*
 * Serves thumbnail requests that arrive over the TCP connection inherited from TCPSoket. RecvCall
 * runs on the reading thread, parses each JSON message and queues the getThumb requests. A
 * background thread started by the constructor polls that queue, picks a converter from the file
 * extension and sends back a JSON reply with the request's sign and a success flag. The mutex
 * guards the list that the two threads share.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace File2Png
{
    public class GetThumbClient : TCPSoket
    {
        Mutex m_mutex = new Mutex();
        List<SFile> m_list = new List<SFile>();
        public GetThumbClient()
        {
            // The worker loops forever with no exit flag, and it starts as soon as the object is
            // constructed; as a background thread it ends with the process once Run returns.
            Thread thread = new Thread(LoadThread);
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Announces the client with a link message; Program calls this after Init succeeds and
        /// before Run.
        /// </summary>
        public bool SendStar()
        {
            return Send("{\"type\":\"link\"}");
        }
        protected override void RecvCall(string str)
        {
              
            JObject jObj = JObject.Parse(str);

            string strType = jObj["type"].Value<string>();
            // Messages of any other type are ignored.
            if (strType == "getThumb")
            {
                SFile file = new SFile();
                file.file = jObj["file"].Value<string>();
                file.img = jObj["img"].Value<string>();
                file.sign = jObj["sign"].Value<long>();
               
                file.w = jObj["w"].Value<int>();
                file.h = jObj["h"].Value<int>();

                // The lock is held only for the add, so the reading thread is never blocked by a
                // running conversion.
                m_mutex.WaitOne();
                m_list.Add(file);
                m_mutex.ReleaseMutex();
            }
              
        }
        private void LoadThread()
        {
            while (true)
            {
                m_mutex.WaitOne();
                // While the queue is empty the lock is released before the 30 ms sleep, so the
                // reader can add requests in the meantime. Requests are taken from the front,
                // first in, first out.
                if (m_list.Count <= 0)
                {
                    m_mutex.ReleaseMutex();
                    Thread.Sleep(30);
                    continue;
                }
                SFile file = m_list[0];
                m_list.RemoveAt(0);
                m_mutex.ReleaseMutex();

                // An extension that matches no branch leaves bState false, and a reply is still
                // sent for that request.
                EType type = Utile.GetFileType(file.file);
                bool bState = false;
                if (type == EType.eWord)
                    bState = wordConvert.GetThumb(file.file, file.img, file.w, file.h);
                else if (type == EType.eExecl)
                    bState = ExcelConvert.GetThumb(file.file, file.img, file.w, file.h);
                else if (type == EType.ePpt)
                    bState = PPTConvert.GetThumb(file.file, file.img, file.w, file.h);
                else if( type == EType.eProject)
                    bState = ProjectConvert.GetThumb(file.file, file.img, file.w, file.h);
                else if (type == EType.eViso)
                    bState = visoConvert.GetThumb(file.file, file.img, file.w, file.h);
                else if (type == EType.eEmail)
                    bState = EmailConvert.GetThumb(file.file, file.img, file.w, file.h);

                JObject obj = new JObject();
                obj.Add("type", "getThumb");
                // Echoing sign lets the requester match each reply to its request, since a single
                // worker sends the replies in queue order.
                obj.Add("sign", file.sign);
                obj.Add("state", bState);
                Send(obj.ToString());
            }
        }
    }
}
