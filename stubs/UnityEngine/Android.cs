// Stand-in for Unity's Android bridge (UnityEngine): there is no Java here, so each call prints itself, and a
// runOnUiThread runnable runs at once.
using System.Linq;

namespace UnityEngine {

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject {
		string className;
		object[] args;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			this.args = args;
		}

		public override string ToString() { return className == "java.lang.String" ? "\"" + args[0] + "\"" : className; }

		void print(string member, object[] callArgs) {
			Debug.Log("Java: " + className + "." + member + (callArgs == null ? "" : "(" + string.Join(", ", callArgs.Select(a => a is AndroidJavaRunnable ? "runnable" : a)) + ")"));
		}

		public void Call(string method, params object[] callArgs) {
			print(method, callArgs);
			if (callArgs.Length == 1 && callArgs[0] is AndroidJavaRunnable run) run();
		}

		/// <summary>
		/// The stub ignores the Java method and returns an object named after this class, unlike
		/// Unity, which returns the method's Java result.
		/// </summary>
		public T CallStatic<T>(string method, params object[] callArgs) where T : AndroidJavaObject {
			print(method, callArgs);
			return (T)new AndroidJavaObject(className);
		}

		public T GetStatic<T>(string field) where T : AndroidJavaObject {
			print(field, null);
			return (T)new AndroidJavaObject(field);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy {
		public AndroidJavaProxy(string javaInterface) { }
	}
}
