// Stands in for the Unity engine (not to be had here): MonoBehaviour, with the members that src/ calls.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        // runs the coroutine to its end; an exception inside it is logged and ends it, as in Unity
        public void StartCoroutine(IEnumerator routine)
        {
            try
            {
                while (routine.MoveNext())
                { }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        // calls this component's method of that name, private ones too, as Unity calls Awake and OnGUI
        public void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
        }
    }
}
