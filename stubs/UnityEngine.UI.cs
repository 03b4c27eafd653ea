// Stand-in for Unity's UI package (UnityEngine.UI): the text, image and button components that the
// game's scripts and the host use, holding their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			Action listeners;
			public void AddListener(Action call) => listeners += call;
			public void Invoke() => listeners?.Invoke();
		}
	}
}
