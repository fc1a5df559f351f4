// Plain stand-in for TextMeshPro: texts and an input field that hold their text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		public string text = "";
	}

	public class TMP_InputField : Behaviour
	{
		public string text = "";

		public void ActivateInputField() { }
	}
}
