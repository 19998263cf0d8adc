// Stand-in of the Unity engine (not Unity's code): calls into Java on a device without Java: an object result is
// a new empty AndroidJavaObject, a string result is "", any other result is the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject()
		{
		}

		internal static T Answer<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject();
			if (typeof(T) == typeof(string))
				return (T)(object)"";
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>();
		}
	}
}
