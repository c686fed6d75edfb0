// Stand-in for UnityEngine's WWW: a real HTTP POST of a WWWForm (HttpClient, so http_proxy applies),
// sent on a background task. Frames here don't follow the wall clock, so the frame hook waits for
// the pending requests: a request completes by the next frame, and runs repeat.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly List<WWW> s_rPending = new List<WWW>();
        readonly Task<(string, string)> m_rTask;

        public bool isDone { get; private set; }
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            m_rTask = Task.Run(() => Send(url, form));
            s_rPending.Add(this);
            Engine.FrameHooks -= Complete;
            Engine.FrameHooks += Complete;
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

        static void Complete()
        {
            foreach (WWW rWWW in s_rPending)
            {
                (rWWW.text, rWWW.error) = rWWW.m_rTask.Result;
                rWWW.isDone = true;
            }
            s_rPending.Clear();
        }
    }
}
