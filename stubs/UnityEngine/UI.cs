// Plain stand-in for the Unity engine's UI: texts, fields and buttons hold their values, with no rendering.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            this.listeners.Add(call);
        }

        /// <summary>Calls each listener; an exception is logged and the others still run.</summary>
        public void Invoke()
        {
            foreach (var call in this.listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class InputField : Component
    {
        public string text { get; set; } = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class LayoutGroup : Component
    {
    }
}
