// Stands in for the Unity engine (not to be had here): Application and RuntimePlatform; no scene is loaded, no browser opened.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
    }

    public static class Application
    {
        public static string loadedLevelName;   // the last level LoadLevel was asked for

        public static RuntimePlatform platform
        {
            // This never gives an Editor value, unlike Unity running in its editor.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Console.WriteLine("LoadLevel: " + name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void CancelQuit()
        { }
    }
}
