// Stand-in for Unity's platform services (Application.OpenURL, Quit, platform) and WWW: requests are logged and kept; WWW does a real HTTP GET.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer }

    public static partial class Application
    {
        internal static readonly RuntimePlatform hostPlatform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static RuntimePlatform platform = hostPlatform;
        public static readonly List<string> openedURLs = new List<string>();
        public static int quitCount;   // how many times Quit was asked

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            quitCount++;
            Debug.Log("Application.Quit");
        }
    }

    // A coroutine that yields a WWW resumes once isDone.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<string> Get(string url)
        {
            using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode) return (int)response.StatusCode + " " + response.ReasonPhrase;
                await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return null;
            }
        }

        public bool isDone { get { return request.IsCompleted; } }

        // The stand-in holds no native request to release.
        public void Dispose() { }

        // null on success, else what went wrong; null while still loading.
        public string error
        {
            get
            {
                if (!request.IsCompleted) return null;
                return request.IsFaulted ? request.Exception.InnerException.Message : request.Result;
            }
        }
    }

    // Clears what the devices kept, for a fresh world (Engine.Reset).
    internal static class DeviceState
    {
        internal static void Reset()
        {
            Screen.width = 1280;
            Screen.height = 800;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.openedURLs.Clear();
            Application.quitCount = 0;
            Application.platform = Application.hostPlatform;
            GUI.BeginFrame();
            AudioSource.playedAtPoint.Clear();
        }
    }
}
