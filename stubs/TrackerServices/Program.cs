// Stand-in for the program's own web service, which can't be had: a small SOAP 1.1 server
// (document/literal, namespace http://tempuri.org/) on localhost, the host that the program's
// settings name, with the service's nine web methods. It answers from the files of its data
// folder and keeps what it is sent there:
//   clientinfo.xml      the TrackerCurrentClientInfo that CurrentClientInfo answers
//   configuration.xml, categories.xml, community.xml   DataSets (empty when missing)
//   users.txt           "name:password" lines that GetAuthenticationId accepts
//   applicationid.txt   made on first GetApplicationId
//   reports/, statistics.csv, uploads/   what PostClientReport, RegisterStatisticsV2 and
//                       UploadVideoStreamWithDescription were sent
//   updates/            files served by GET, e.g. updates/trackerupdate for the self-update
// Start: TrackerServices.exe [port] [data folder]; it runs until stopped.
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace TrackerServices
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static string data;

        public static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"]);
            data = Path.GetFullPath(args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["DataDirectory"]);
            Directory.CreateDirectory(data);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("TrackerServices on http://localhost:" + port + "/, data in " + data);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    if (context.Request.HttpMethod == "GET")
                        ServeFile(context);
                    else
                        Answer(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, Fault(e.Message));
                }
            }
        }

        private static void ServeFile(HttpListenerContext context)
        {
            string file = Path.Combine(data, "updates", Path.GetFileName(context.Request.Url.AbsolutePath));
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Answer(HttpListenerContext context)
        {
            XElement call;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
                call = XDocument.Parse(reader.ReadToEnd()).Root.Element(Soap + "Body").Elements().First();
            string method = call.Name.LocalName;
            Func<string, string> arg = name => (string)call.Element(Tempuri + name) ?? string.Empty;
            object result;
            switch (method)
            {
                case "CurrentClientInfo":
                    string info = Path.Combine(data, "clientinfo.xml");
                    result = File.Exists(info) ? XElement.Load(info).Elements().Select(e => new XElement(Tempuri + e.Name.LocalName, e.Value)) : Enumerable.Empty<XElement>();
                    break;
                case "ConfigurationClient":
                    result = DataSetFile("configuration.xml");
                    break;
                case "GetCategories":
                    result = DataSetFile("categories.xml");
                    break;
                case "CommunityInfo":
                    result = DataSetFile("community.xml");
                    break;
                case "GetApplicationId":
                    string id = Path.Combine(data, "applicationid.txt");
                    if (!File.Exists(id))
                        File.WriteAllText(id, Guid.NewGuid().ToString());
                    result = File.ReadAllText(id);
                    break;
                case "GetAuthenticationId":
                    string users = Path.Combine(data, "users.txt");
                    string user = arg("username") + ":" + arg("password");
                    result = File.Exists(users) && File.ReadAllLines(users).Contains(user)
                        ? Convert.ToBase64String(Encoding.UTF8.GetBytes(arg("username"))) : string.Empty;
                    break;
                case "PostClientReport":
                    Directory.CreateDirectory(Path.Combine(data, "reports"));
                    string report = Path.Combine(data, "reports", DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt");
                    File.WriteAllText(report, "Type: " + arg("ReportType") + "\nSender: " + arg("ReportSender") + "\n\n" + arg("ReportText"));
                    result = Path.GetFileName(report);
                    break;
                case "RegisterStatisticsV2":
                    File.AppendAllText(Path.Combine(data, "statistics.csv"), string.Join(",", DateTime.Now.ToString("s"), arg("applicationId"),
                        arg("tracksInDatabase"), arg("tracksUploaded"), arg("applicationVersion")) + "\n");
                    result = "OK";
                    break;
                case "UploadVideoStreamWithDescription":
                    string uploads = Path.Combine(data, "uploads");
                    Directory.CreateDirectory(uploads);
                    string name = arg("TripId") + "-" + Path.GetFileName(arg("VideoName"));
                    File.WriteAllText(Path.Combine(uploads, name + ".xml"), call.ToString());
                    File.WriteAllBytes(Path.Combine(uploads, name + ".jpg"), Convert.FromBase64String(arg("VideoThumbnail")));
                    result = null;
                    break;
                default:
                    throw new InvalidOperationException("No web method " + method);
            }
            XElement response = new XElement(Tempuri + (method + "Response"));
            if (result != null)
                response.Add(new XElement(Tempuri + (method + "Result"), result));
            Reply(context, 200, response);
        }

        /// <summary>
        /// A DataSet as ASMX sends it: its schema, then its rows as a diffgram.
        /// </summary>
        private static object[] DataSetFile(string name)
        {
            DataSet set = new DataSet("NewDataSet");
            string file = Path.Combine(data, name);
            if (File.Exists(file))
                set.ReadXml(file);
            StringWriter schema = new StringWriter(), rows = new StringWriter();
            set.WriteXmlSchema(schema);
            set.WriteXml(rows, XmlWriteMode.DiffGram);
            return new object[] { XElement.Parse(schema.ToString()), XElement.Parse(rows.ToString()) };
        }

        private static XElement Fault(string message)
        {
            return new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", message));
        }

        private static void Reply(HttpListenerContext context, int status, XElement body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
