// Base of the two server stand-ins: an HttpListener on one address that answers each request in turn.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public abstract class StubServer
    {
        private readonly HttpListener _listener = new HttpListener();

        protected StubServer(string address)
        {
            _listener.Prefixes.Add(address);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Reply(_listener.GetContext());
                }
            }) { IsBackground = true }.Start();
        }

        private void Reply(HttpListenerContext context)
        {
            int status;
            string answer;
            try
            {
                (status, answer) = Answer(context.Request, new StreamReader(context.Request.InputStream).ReadToEnd());
            }
            catch (Exception e)
            {
                (status, answer) = (500, e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        protected abstract (int status, string answer) Answer(HttpListenerRequest request, string body);
    }
}
