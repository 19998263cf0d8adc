// Stand-in of the Unity engine (not Unity's code): a web form keeps its fields; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}
