/*
 * Wraps HTTP GET, POST, PUT and DELETE calls through WebRequest, returning the response body as an
 * HTML-decoded string, and adds JSON conversion helpers for derived classes. Each request method
 * builds its own request and, for the verbs that carry a body, writes it as UTF-8 JSON. It then
 * reads the whole response and closes the reader, stream and response in turn. Any exception in a
 * request method is swallowed and yields an empty string, so callers cannot tell a failure from an
 * empty reply. The protected helpers turn objects into JSON text for a request body and turn
 * returned text back into typed objects.
 */
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;

namespace NORMEDEX
{
    public class WebClient
    {
        // Web 接続でテキストを取得
        public static string WebRequestGet(string url, int iTimeout = 200)
        {
            // Stays empty unless every step of the request succeeds, so a timeout, a bad URL or an
            // HTTP error status all return "".
            string strResult = "";
            string strInfo = "";

            try
            {
                // Get
                WebRequest request = WebRequest.Create(url);
                // Timeout is in milliseconds, so the default allows only 200 ms for the
                // GetResponse call.
                request.Timeout = iTimeout;
                request.Method = "GET";
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string resText = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                // HtmlDecode turns entities such as &amp; back into characters before the text is
                // returned.
                strResult = System.Net.WebUtility.HtmlDecode(resText);

                strInfo = "OK";
                resText = "";
            }
            catch
            {
                // 失敗
            }
            return strResult;
        }


        // WEB 接続でデータのアップロード（データが必要な場合）
        public static string WebRequestPost(string url, string sData)
        {
            string strResult = "";
            string strInfo = "";

            try
            {
                // URLへのアクセス
                // HttpWebRequestの作成
                WebRequest request = WebRequest.Create(url);
                // Unlike GET, the POST timeout is fixed at 200 ms and cannot be passed in by the
                // caller.
                request.Timeout = 200;
                request.Method = "POST";
                // POST送信する文字列を作る
                byte[] buf = System.Text.Encoding.UTF8.GetBytes(sData);
                // The body is always labelled as UTF-8 JSON, so sData is expected to be JSON text
                // already, for example the output of JsonSerializer.
                request.ContentType = "application/json; charset=utf-8";
                // ContentLength is the byte count, not the character count: a single "é" in sData
                // gives 2 bytes. It is set before GetRequestStream opens the body.
                request.ContentLength = buf.Length;
                Stream reqStream = request.GetRequestStream();
                reqStream.Write(buf, 0, buf.Length);
                // Closing the request stream finishes the body before GetResponse sends the
                // request and waits for the reply.
                reqStream.Close();

                // HttpWebRequestからレスポンスを受け取る
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string resText = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                // Same decoding as the GET path, so entities such as &amp; in a JSON reply come
                // back as plain characters.
                strResult = System.Net.WebUtility.HtmlDecode(resText);

                strInfo = "OK";
                resText = "";
            }
            catch (System.Exception e1)
            {
                // 失敗
            }
            return strResult;
        }

        /// <summary>
        /// Same flow as WebRequestPost, but with the PUT verb and a fixed 1000 ms timeout.
        /// </summary>
        public static string WebRequestPut(string url, string sData)
        {
            string strResult = "";
            string strInfo = "";

            try
            {
                // URLへのアクセス
                // HttpWebRequestの作成
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 1000;
                request.Method = "PUT";
                // PUT送信する文字列を作る
                byte[] buf = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = buf.Length;
                Stream reqStream = request.GetRequestStream();
                reqStream.Write(buf, 0, buf.Length);
                reqStream.Close();

                // HttpWebRequestからレスポンスを受け取る
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string resText = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                strResult = System.Net.WebUtility.HtmlDecode(resText);

                strInfo = "OK";
                resText = "";
            }
            catch (System.Exception e1)
            {
                // 失敗
            }
            return strResult;
        }

        /// <summary>
        /// Sends sData as a JSON body on a DELETE request, otherwise following WebRequestPost with
        /// a fixed 1000 ms timeout.
        /// </summary>
        public static string WebRequestDelete(string url, string sData)
        {
            string strResult = "";
            string strInfo = "";

            try
            {
                // URLへのアクセス
                // HttpWebRequestの作成
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 1000;
                request.Method = "DELETE";
                // DELETE送信する文字列を作る
                byte[] buf = System.Text.Encoding.UTF8.GetBytes(sData);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = buf.Length;
                Stream reqStream = request.GetRequestStream();
                reqStream.Write(buf, 0, buf.Length);
                reqStream.Close();

                // HttpWebRequestからレスポンスを受け取る
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                string resText = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                response.Close();
                strResult = System.Net.WebUtility.HtmlDecode(resText);

                strInfo = "OK";
                resText = "";
            }
            catch (System.Exception e1)
            {
                // 失敗
            }
            return strResult;
        }

        // JSON Serializer  JASON 文字列作り
        protected static string JsonSerializer<T>(T t)
        //引数の値を元にJSON形式の文字列を作る
        {
            //DataContractJsonSerializerでJSONデータにシリアル化

            //DataContractJsonSerializerオブジェクトを作成
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

            //書き込み用のストリームを作成
            MemoryStream ms = new MemoryStream();

            //シリアル化して、ストリームに書き込む
            serializer.WriteObject(ms, t);

            //書き込んだ結果を文字列に変換して返す
            string result = Encoding.UTF8.GetString(ms.ToArray());

            //後始末
            ms.Close();

            // The text follows the DataContractJsonSerializer contract of T, and the UTF-8 bytes
            // taken from the memory stream are decoded back into a .NET string.
            return result;
        }

        /// <summary>
        /// Reverse of JsonSerializer: the string is re-encoded as UTF-8 so the serializer can read
        /// it. Any parse or cast error is thrown to the caller rather than caught.
        /// </summary>
        protected static T JsonDeserialize<T>(string jsonString)
        {


            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));

            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));

            T data = (T)ser.ReadObject(stream);
            return data;
        }

        // JavaScriptSerializer を使用して JSON 文字列をオブジェクトに変換
        protected static T JavaScriptDeserialize<T>(string jsonString)
        {
            // Unlike the DataContract helpers, this one maps JSON keys onto the public members of
            // T through JavaScriptSerializer, and malformed input throws instead of returning a
            // default.
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();

            // オブジェクトへ変換してデータを出力します。
            T t1 = javaScriptSerializer.Deserialize<T>(jsonString);
            return t1;
        }
    }
}
