// Stands in for the Unity engine (not to be had here): WWWForm and WWW, a real HTTP POST of the form's fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        public string text = string.Empty;
        public string error;    // null on success, else why

        // posts the form and waits for the answer, so that a coroutine's yield finds it done
        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
                if (response.IsSuccessStatusCode)
                    text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                else
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
