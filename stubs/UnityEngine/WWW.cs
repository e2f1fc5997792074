// Stand-in for the Unity engine: WWW (a real HTTP GET or form POST through HttpClient) and WWWForm.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        static readonly HttpClient Client = new HttpClient();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            Send(url, form);
        }

        // As in Unity, a reply is seen no earlier than the frame after the request.
        readonly int _frame = Time.frameCount;
        public bool isDone { get { return _done && Time.frameCount > _frame; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !isDone; } }

        async void Send(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = new FormUrlEncodedContent(form.Fields);
                }
                using (var response = await Client.SendAsync(request, _cancel.Token).ConfigureAwait(false))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if ((int)response.StatusCode >= 400)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                error = e.Message;
            }
            _done = true;
        }

        public void Dispose()
        {
            _cancel.Cancel();
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
