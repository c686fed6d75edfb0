// Stand-in for UnityEngine's WWW: a real HTTP POST of a WWWForm (HttpClient, so http_proxy applies),
// sent on a background task. Frames here don't follow the wall clock, so the next frame waits for
// the reply: a request completes by the next frame, and runs repeat.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        readonly Task<(string, string)> m_rTask;

        public bool isDone { get; private set; }
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            m_rTask = Task.Run(() => Send(url, form));
            NextFrame.Add(() => { (text, error) = m_rTask.Result; isDone = true; });
        }

        static async Task<(string, string)> Send(string strUrl, WWWForm rForm)
        {
            try
            {
                using var rClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var rResponse = await rClient.PostAsync(strUrl, new FormUrlEncodedContent(rForm.m_rFields));
                string strText = await rResponse.Content.ReadAsStringAsync();
                return (strText, rResponse.IsSuccessStatusCode ? null : (int)rResponse.StatusCode + " " + rResponse.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.Message); }
        }
    }
}
