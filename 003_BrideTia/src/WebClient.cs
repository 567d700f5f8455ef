using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace BrideTia
{
    /// <summary>
    /// Thin static wrappers over WebRequest. Every failure is swallowed, so callers get an empty
    /// string both on error and on an empty response.
    /// </summary>
    public class WebClient
    {
        public WebClient()
        {
        }
        /// <summary>
        /// The default timeout is 200 milliseconds, which suits only very fast or local endpoints;
        /// anything slower returns an empty string.
        /// </summary>
        public static string WebRequestGet(string url, int iTimeout = 200)
        {
            string sHtml = "";
            try
            {
                WebRequest req;
                req = WebRequest.Create(url);
                req.Timeout = iTimeout;
                req.Method = "GET";

                // returned values are returned as a stream, then read into a string
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string responseTxt = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                // The body is HTML-decoded before it is returned, so entities such as &amp; in
                // JSON text come back as the plain characters.
                sHtml = WebUtility.HtmlDecode(responseTxt);
                responseTxt = "";
            }
            catch
            {
            }

            return sHtml;
        }

        /// <summary>
        /// Sends sData as a UTF-8 JSON body with the same 200 ms default timeout; the result is ""
        /// whenever the send or the read fails.
        /// </summary>
        public static string WebRequestPost(string url, string sData, int iTimeOut = 200 )
        {
            string sHtml = "";
            try
            {
                // create a request
                WebRequest req;
                req = WebRequest.Create(url);
                req.Timeout = iTimeOut;
                req.Method = "POST";

                // turn our request string into a byte stream
                byte[] postBytes = Encoding.UTF8.GetBytes(sData);

                // this is important - make sure you specify type this way
                req.ContentType = "application/json; charset=utf-8";
                // ContentLength counts UTF-8 bytes, not string characters; for example, "é" is 1
                // char but 2 bytes, and a mismatch would make the request fail.
                req.ContentLength = postBytes.Length;
                Stream requestStream = req.GetRequestStream();

                // now send it
                requestStream.Write(postBytes, 0, postBytes.Length);
                // The request stream has to be closed before GetResponse, so that the body is
                // complete when the response is read.
                requestStream.Close();

                // read the response into a string
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string responseTxt = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                sHtml = WebUtility.HtmlDecode(responseTxt);
                responseTxt = "";
            }
            catch (Exception ex)
            {

            }

            return sHtml;
        }
        /// <summary>
        /// The timeout is fixed at 1000 ms here, unlike GET and POST, which take a parameter.
        /// </summary>
        public static string WebRequestPut(string url, string sData)
        {
            string sHtml = "";
            try
            {
                // create a request
                WebRequest req;
                req = WebRequest.Create(url);
                req.Timeout = 1000;
                req.Method = "PUT";

                // turn our request string into a byte stream
                byte[] postBytes = Encoding.UTF8.GetBytes(sData);

                // this is important - make sure you specify type this way
                req.ContentType = "application/json; charset=utf-8";
                req.ContentLength = postBytes.Length;
                Stream requestStream = req.GetRequestStream();

                // now send it
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();

                // read the response into a string
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string responseTxt = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                sHtml = WebUtility.HtmlDecode(responseTxt);
                responseTxt = "";
            }
            catch (Exception ex)
            {

            }

            return sHtml;
        }
        /// <summary>
        /// DELETE also carries a JSON body, so the endpoint is expected to read its arguments from
        /// the body rather than from the URL.
        /// </summary>
        public static string WebRequestDelete(string url, string sData)
        {
            string sHtml = "";
            try
            {
                // create a request
                WebRequest req;
                req = WebRequest.Create(url);
                req.Timeout = 1000;
                req.Method = "DELETE";

                // turn our request string into a byte stream
                byte[] postBytes = Encoding.UTF8.GetBytes(sData);

                // this is important - make sure you specify type this way
                req.ContentType = "application/json; charset=utf-8";
                req.ContentLength = postBytes.Length;
                Stream requestStream = req.GetRequestStream();

                // now send it
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();

                // read the response into a string
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string responseTxt = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                sHtml = WebUtility.HtmlDecode(responseTxt);
                responseTxt = "";
            }
            catch (Exception ex)
            {

            }

            return sHtml;
        }
    }
}
