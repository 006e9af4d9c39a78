// Stand-in for the Boo and UnityScript runtime helpers that the scripts call, not those libraries.
namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		// A negative index counts from the end.
		public static int NormalizeArrayIndex(System.Array array, int index) {
			return index < 0 ? index + array.Length : index;
		}
	}
}

namespace UnityScript.Lang {
	public class Array {
		private object[] items = new object[0];

		public int length { get { return items.Length; } }

		public object this[int index] { get { return items[index]; } }

		public static implicit operator Array(System.Array source) {
			Array array = new Array();
			array.items = new object[source.Length];
			source.CopyTo(array.items, 0);
			return array;
		}
	}
}
