// Stand-in for the error report service and the connection check that Program.Application_ThreadException
// calls. It listens on the address it is given (for example http://127.0.0.1:8765/), keeps each
// report's message (printed to its log on standard output) and answers a form post as a message
// service does; any other request is the connection check and gets a plain 200.
// Usage: mono ReportStub.exe <prefix>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace ReportStub
{
    static class Program
    {
        static List<string> messages = new List<string>();

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("ReportStub: listening on " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = "OK";
                if (context.Request.HttpMethod == "POST")
                {
                    Dictionary<string, string> form = new Dictionary<string, string>();
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    foreach (string pair in body.Split('&'))
                    {
                        string[] parts = pair.Split(new[] { '=' }, 2);
                        form[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
                    }
                    if (!form.ContainsKey("token") || !form.ContainsKey("user") || !form.ContainsKey("message"))
                    {
                        context.Response.StatusCode = 400;
                        answer = "{\"status\":0,\"errors\":[\"token, user and message are required\"]}";
                    }
                    else
                    {
                        messages.Add(form["message"]);
                        Console.WriteLine("ReportStub: message " + messages.Count + " from user " + form["user"] + ":\n" + form["message"]);
                        answer = "{\"status\":1,\"request\":\"" + Guid.NewGuid() + "\"}";
                    }
                }
                else
                {
                    Console.WriteLine("ReportStub: connection check " + context.Request.Url);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
