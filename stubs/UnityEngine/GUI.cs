// Stand-in for Unity's immediate GUI, not Unity: what OnGUI draws in a frame is kept as text lines, and a click
// or typing that the host hands on (Engine.Click, Engine.Type) is answered by the button or field it names.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;
		public static Color color = Color.white;
		public static bool enabled = true;
		internal static List<string> lines = new List<string>();
		internal static string click, typed;
		internal static int typeField, fields;

		public static void BeginGroup(Rect position) {}

		public static void EndGroup() {}

		public static void Label(Rect position, string text, string style) {
			lines.Add(text);
		}

		public static void Box(Rect position, string text) {
			lines.Add("== " + text + " ==");
		}

		public static void DrawTexture(Rect position, Texture image) {
			lines.Add("<" + image.name + ">");
		}

		public static bool Button(Rect position, string text) {
			return Button(position, text, "");
		}

		// A button goes by its text, or by its style where it has none.
		public static bool Button(Rect position, string text, string style) {
			string name = text.Length > 0 ? text : style;
			lines.Add("[" + name + "]" + (enabled ? "" : " (disabled)"));
			if (!enabled || name != click) return false;
			click = null;
			return true;
		}

		public static string TextField(Rect position, string text, int maxLength, string style) {
			return Field(text, '\0', maxLength);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, string style) {
			return Field(password, maskChar, maxLength);
		}

		private static string Field(string text, char mask, int maxLength) {
			fields++;
			if (enabled && fields == typeField) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			lines.Add("field " + fields + ": " + (mask == '\0' ? text : new string(mask, text.Length)) + (enabled ? "" : " (disabled)"));
			return text;
		}
	}
}
