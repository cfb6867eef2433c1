// Stand-in for the account web service behind client.php: form POSTs with operation CHECK_TOKEN
// (is the platform's token valid?) and GET_CPID (a new order id for a charge), answered in JSON, on
// an HttpListener at 127.0.0.1. The tokens it knows and whether it takes orders are in its data file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

public class AccountServer
{
    public List<string> Requests = new List<string>();
    private JsonData mData;
    private HttpListener mListener;
    private Thread mThread;
    private int mOrders;

    public AccountServer(string dataJson)
    {
        mData = JsonMapper.ToObject(dataJson);
    }

    public static AccountServer FromFile(string path)
    {
        return new AccountServer(File.ReadAllText(path));
    }

    public void Start(int port)
    {
        mListener = new HttpListener();
        mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        mListener.Start();
        mThread = new Thread(Serve);
        mThread.IsBackground = true;
        mThread.Start();
    }

    public void Stop()
    {
        if (mListener == null)
        {
            return;
        }
        mListener.Close();
        mThread.Join();
        mListener = null;
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = mListener.GetContext();
            }
            catch (Exception)
            {
                return; // closed
            }
            HttpListenerRequest request = context.Request;
            string answer = null;
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/client.php"))
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                answer = Answer(HttpUtility.ParseQueryString(body));
            }
            context.Response.StatusCode = answer == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(NameValueCollection form)
    {
        JsonData answer = new JsonData();
        string op = form["operation"];
        if (op == "CHECK_TOKEN")
        {
            bool known = false;
            foreach (JsonData token in mData["tokens"])
            {
                known |= (string)token == form["token"];
            }
            answer["valid"] = known ? "true" : "false";
            Log("CHECK_TOKEN " + form["token"] + ": " + answer.ToJson());
        }
        else if (op == "GET_CPID")
        {
            if ((bool)mData["charging"])
            {
                mOrders++;
                answer["cpid"] = mOrders.ToString("D8");
            }
            else
            {
                answer["error"] = "charging closed";
            }
            Log("GET_CPID zone " + form["zoneId"] + " " + form["zoneName"] + ", user " + form["paytouser"] + ", name " + form["chrname"] + ", coins " + form["coinNum"] + ": " + answer.ToJson());
        }
        else
        {
            return null;
        }
        return answer.ToJson();
    }

    private void Log(string line)
    {
        lock (Requests)
        {
            Requests.Add(line);
        }
    }
}
