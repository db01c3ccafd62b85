// Stand-in for the web server, not a real one: Debian's xsp4 does not start under Debian's Mono.
// It hosts a site folder with System.Web and serves it on 127.0.0.1 through HttpListener.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

public class WebHost : MarshalByRefObject
{
    public static void Main(string[] args)
    {
        WebHost host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", Path.GetFullPath(args[0]));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[1] + "/");
        listener.Start();
        Console.WriteLine("Listening on http://127.0.0.1:" + args[1] + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string sent = context.Request.Headers["Cookie"];
            string cookie = sent;
            byte[] body = Encoding.UTF8.GetBytes(host.Request(context.Request.Url.AbsolutePath.Substring(1), context.Request.Url.Query.TrimStart('?'), ref cookie));
            if (cookie != sent)
            {
                context.Response.Headers["Set-Cookie"] = cookie;
            }
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    // Runs one request in the site's AppDomain; cookie goes in, and comes back replaced by the
    // one the response sets, if any.
    public string Request(string page, string query, ref string cookie)
    {
        StringWriter output = new StringWriter();
        CookieWorkerRequest request = new CookieWorkerRequest(page, query, output, cookie);
        HttpRuntime.ProcessRequest(request);
        if (request.SetCookie != null)
        {
            cookie = request.SetCookie;
        }
        return output.ToString();
    }

    private class CookieWorkerRequest : SimpleWorkerRequest
    {
        private string cookie;
        public string SetCookie;

        public CookieWorkerRequest(string page, string query, TextWriter output, string cookie) : base(page, query, output)
        {
            this.cookie = cookie;
        }

        public override string GetKnownRequestHeader(int index)
        {
            if (index == HeaderCookie)
            {
                return cookie;
            }
            return base.GetKnownRequestHeader(index);
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            if (index == HeaderSetCookie)
            {
                SetCookie = value;
            }
            base.SendKnownResponseHeader(index, value);
        }
    }
}
