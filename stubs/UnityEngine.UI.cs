// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and Button as plain components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ToList().ForEach(call => call());
            /// <summary>
            /// Instantiate copies listeners added with AddListener; Unity's Instantiate keeps only
            /// persistent ones.
            /// </summary>
            internal ButtonClickedEvent Copy() => new ButtonClickedEvent { calls = new List<Action>(calls) };
        }
    }
}
