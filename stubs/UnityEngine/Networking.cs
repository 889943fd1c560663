// Stand-in for Unity's web requests (UnityEngine.Networking): hands on to HttpClient; a coroutine
// yields on the operation until the answer is in.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's UnityWebRequest has no timeout by default. Here every request that takes longer
        /// than 10 s ends as a ConnectionError.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        readonly HttpRequestMessage request;
        Task task;

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(HttpRequestMessage request)
        {
            this.request = request;
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new UnityWebRequest(new HttpRequestMessage(HttpMethod.Post, uri) { Content = new StringContent(postData, Encoding.UTF8, contentType) });

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Send();
            return new UnityWebRequestAsyncOperation(task);
        }

        async Task Send()
        {
            try
            {
                var response = await client.SendAsync(request).ConfigureAwait(false);
                downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                error = e.Message;
                result = Result.ConnectionError;
            }
        }

        public void Dispose() => request.Dispose();
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task task;
        internal UnityWebRequestAsyncOperation(Task task) => this.task = task;
        public override bool isDone => task.IsCompleted;
    }
}
