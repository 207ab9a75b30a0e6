// Stand-in for BestHTTP: not its maker's code. A request makes a real HTTP call with HttpClient when
// sent, and its callback runs before Send returns.
using System;
using System.Net.Http;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Post }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient();
        readonly OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        public Exception Exception { get; private set; }

        public HTTPRequest Send()
        {
            HTTPResponse response = null;
            try
            {
                var message = client.Send(new HttpRequestMessage(MethodType == HTTPMethods.Get ? HttpMethod.Get : HttpMethod.Post, Uri));
                response = new HTTPResponse
                {
                    StatusCode = (int)message.StatusCode,
                    Message = message.ReasonPhrase,
                    DataAsText = message.Content.ReadAsStringAsync().GetAwaiter().GetResult()
                };
            }
            catch (Exception e)
            {
                Exception = e;
            }
            callback(this, response);
            return this;
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public string DataAsText { get; internal set; }
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;
    }
}
