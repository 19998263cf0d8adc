using System.Collections.Generic;

/// <summary>Messages by name without a value: nothing listens for them, so a broadcast reaches no one.</summary>
public static class Messenger
{
	public static void Broadcast(string eventType)
	{
	}
}

/// <summary>Messages by name that carry one value.</summary>
public static class Messenger<T>
{
	static Dictionary<string, Callback<T>> listeners = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Callback<T> current;
		listeners.TryGetValue(eventType, out current);
		listeners[eventType] = current + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Callback<T> current;
		if (listeners.TryGetValue(eventType, out current))
			listeners[eventType] = current - handler;
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Callback<T> current;
		listeners.TryGetValue(eventType, out current);
		if (current != null)
			current(arg1);
	}
}
