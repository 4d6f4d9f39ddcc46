// Stand-in for Unity's WWW and WWWForm, over an in-process network: a host that a server
// stand-in registered answers; any other host fails as with no internet.
using System;
using System.Collections.Generic;

namespace StandIns
{
    public static class Network
    {
        static readonly Dictionary<string, Func<string, Dictionary<string, string>, string>> hosts =
            new Dictionary<string, Func<string, Dictionary<string, string>, string>>();

        public static void Register(string host, Func<string, Dictionary<string, string>, string> server)
        {
            hosts[host] = server;
        }

        public static void Reset()
        {
            hosts.Clear();
        }

        internal static string Post(string url, Dictionary<string, string> form, out string error)
        {
            Uri uri = new Uri(url);
            error = null;
            if (hosts.TryGetValue(uri.Host, out Func<string, Dictionary<string, string>, string> server))
            {
                return server(uri.AbsolutePath, form);
            }
            error = "Cannot resolve destination host";
            return "";
        }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            fields[fieldName] = i.ToString();
        }
    }

    // The request is answered at once; a coroutine that yields it goes on the next frame.
    public class WWW
    {
        public readonly string text;
        public readonly string error;

        public WWW(string url, WWWForm form)
        {
            text = StandIns.Network.Post(url, form.fields, out error);
        }
    }
}
