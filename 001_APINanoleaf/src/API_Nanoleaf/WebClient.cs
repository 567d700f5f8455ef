/*
 * Static HTTP helpers that each send one synchronous request with HttpWebRequest and return the
 * response body as HTML-decoded text, or a short marker string when a WebException is caught;
 * other exceptions reach the caller. FailedRequest maps a WebException to "Timeout",
 * "Unauthorized" or a caller-chosen fallback; the GET and PUT helpers use it, while POST and the
 * keep-alive GET only map timeouts. Four wrappers convert objects to and from JSON with
 * DataContractJsonSerializer or JavaScriptSerializer, and because Nanoleaf derives from this
 * class, the protected ones are reachable there.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.Script.Serialization;

namespace API_Nanoleaf
{
    public class WebClient
    {
        //同步api，可使用异步api来提高速度，但timeout需要改变
        public static string WebRequestGetKeepAlive(string url)
        {
            String res = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // Each line of the body is written to the console and never stored in res, so a
                // successful call returns an empty string. The loop only ends when the server ends
                // the stream, and no Timeout is set here, so the library default applies.
                StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream());
                string tbuffer = "";
                while ((tbuffer = sr.ReadLine()) != null)
                {
                    Console.WriteLine(tbuffer);
                }
            }
            catch (WebException ex)
            {
                // Any other WebException status also returns an empty string, the same as success.
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    res = "Timeout";
                }
            }
            return res;
        }

        public static string WebRequestGet(string url, int iTimeout = 200)
        {
            String res = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // Timeout is in milliseconds, so by default the call waits 200 ms for a response
                // and returns "Timeout" when the controller is slower.
                request.Timeout = iTimeout;
                request.Method = "GET";
                HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = myResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream);
                string sData = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                myResponse.Close();
                // HtmlDecode turns entities back into characters, so "&amp;" becomes "&", before
                // the text is returned.
                res = System.Net.WebUtility.HtmlDecode(sData);
                sData = "";
                return res;
            }
            catch (WebException ex)
            {
                // An empty body and an unmapped failure both return an empty string, so a caller
                // cannot tell them apart.
                res = FailedRequest(ex, "");
            }
            return res;
        }

        /// <summary>
        /// What a failed request tells its caller: "Timeout" for a timeout or a refused connection,
        /// "Unauthorized" for HTTP 401, sOther for any other failure.
        /// </summary>
        private static string FailedRequest(WebException ex, string sOther)
        {
            // An error response holds its connection until it is closed.
            ex.Response?.Close();
            if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectFailure)
            {
                return "Timeout";
            }
            else if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                // ProtocolError means the server replied with an error status. Only 401 is singled
                // out, so a 404 falls through to sOther.
                HttpWebResponse errResponse = ex.Response as HttpWebResponse;
                if (errResponse != null && errResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return "Unauthorized";
                }
            }
            return sOther;
        }

        /// <summary>
        /// Sends sData as a UTF-8 JSON POST with a one-second timeout and returns the decoded
        /// reply. A timeout gives "Timeout", and any other WebException gives an empty string, the
        /// same as a successful empty reply.
        /// </summary>
        public static string WebRequestPost(string url, string sData)
        {
            String res = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 1000;
                request.Method = "POST";
                byte[] bData = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                // ContentLength must equal the number of bytes written, not the number of
                // characters: "é" is one char but two UTF-8 bytes.
                request.ContentLength = bData.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(bData, 0, bData.Length);
                newStream.Close();
                HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = myResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream);
                string tData = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                myResponse.Close();
                res = System.Net.WebUtility.HtmlDecode(tData);
                tData = "";
                return res;
            }
            catch (WebException ex)
            {
                // An error response holds its connection until it is closed.
                ex.Response?.Close();
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    res = "Timeout";
                }
            }
            return res;
        }

        /// <summary>
        /// Sends sData as a PUT in the same way as WebRequestPost, but a failure goes through
        /// FailedRequest with the WebException status name as the fallback.
        /// </summary>
        public static string WebRequestPut(string url, string sData)
        {
            String res = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // With Expect100Continue off, the body goes out right after the headers instead of
                // waiting for a 100 Continue reply; the setting sits on the ServicePoint, which
                // requests to the same host share.
                request.ServicePoint.Expect100Continue = false;
                request.Timeout = 1000;
                request.Method = "PUT";
                byte[] bData = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = bData.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(bData, 0, bData.Length);
                newStream.Close();
                HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = myResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream);
                string tData = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                myResponse.Close();
                res = System.Net.WebUtility.HtmlDecode(tData);
                tData = "";
                return res;

            }
            catch (WebException ex)
            {
                // A failed update never gives an empty string, which callers take for success.
                res = FailedRequest(ex, ex.Status.ToString());
            }
            return res;
        }

        //对象序列化
        protected static string JsonSerializer<T>(T t)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            ser.WriteObject(ms, t);
            // The serializer writes UTF-8 bytes into the memory stream, and those bytes are
            // decoded back into a string.
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        protected static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // Malformed JSON makes ReadObject throw instead of returning a default value.
            return (T)ser.ReadObject(ms);
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            string str_result = jsonSerializer.Serialize(t);
            return str_result;
        }

        protected static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // Public settable properties of T are filled by matching JSON keys to property names,
            // and no contract attributes are needed.
            return jsonSerializer.Deserialize<T>(jsonString);
        }
    }
}
