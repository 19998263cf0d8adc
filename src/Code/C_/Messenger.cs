using System;
using System.Collections.Generic;

/// <summary>
/// Messages by name: a broadcast reaches every listener added under that name. With no listener
/// (MessengerMode.DONT_REQUIRE_LISTENER) a broadcast does nothing.
/// </summary>
public static class Messenger
{
	public static MessengerMode Mode = MessengerMode.DONT_REQUIRE_LISTENER;

	static Dictionary<string, Callback> listeners = new Dictionary<string, Callback>();

	public static void AddListener(string eventType, Callback handler)
	{
		Callback current;
		listeners.TryGetValue(eventType, out current);
		listeners[eventType] = current + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Callback current;
		if (listeners.TryGetValue(eventType, out current))
			listeners[eventType] = current - handler;
	}

	public static void Broadcast(string eventType)
	{
		Callback current;
		listeners.TryGetValue(eventType, out current);
		if (current != null)
			current();
		else if (Mode == MessengerMode.REQUIRE_LISTENER)
			throw new Exception("Broadcasting message \"" + eventType + "\" but no listener found.");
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
		else if (Messenger.Mode == MessengerMode.REQUIRE_LISTENER)
			throw new Exception("Broadcasting message \"" + eventType + "\" but no listener found.");
	}
}
