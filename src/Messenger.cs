/*
 * String-keyed event bus: listeners register under an event name, Invoke calls every handler for
 * that name, and an unknown name does nothing. The generic class keeps a separate table for each
 * argument type, so Messenger<int> and Messenger<string> never share listeners, even under the
 * same name.
 */
using System;
using System.Collections.Generic;

public static class Messenger {

	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener (string eventType, Action handler) {
		lock(eventTable) {
			if (!eventTable.ContainsKey(eventType)) {
				eventTable.Add(eventType, null);
			}
			// Combine appends, so adding the same handler twice makes it run twice per Invoke.
			eventTable[eventType] = (Action)Action.Combine(eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener (string eventType, Action handler) {
		lock(eventTable) {
			if (eventTable.ContainsKey(eventType)) {
				// Remove drops only the last added copy of the handler; the entry is deleted once
				// none are left, so Invoke then finds no key.
				eventTable[eventType] = (Action)Action.Remove(eventTable[eventType], handler);
				if (eventTable[eventType] == null) {
					eventTable.Remove(eventType);
				}
			}
		}
	}
	
	public static void Invoke (string eventType) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) {
			Action callback = (Action)d;
			if (callback != null) {
				// Handlers run in the order they were added; an exception in one stops the rest.
				callback();
			}
		}
	}

}

public static class Messenger<T> {

	private static Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

	public static void AddListener (string eventType, Action<T> handler) {
		lock(eventTable) {
			if (!eventTable.ContainsKey(eventType)) {
				eventTable.Add(eventType, null);
			}
			eventTable[eventType] = (Action<T>)Action<T>.Combine(eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener (string eventType, Action<T> handler) {
		lock(eventTable) {
			if (eventTable.ContainsKey(eventType)) {
				eventTable[eventType] = (Action<T>)Action<T>.Remove(eventTable[eventType], handler);
				if (eventTable[eventType] == null) {
					eventTable.Remove(eventType);
				}
			}
		}
	}

	public static void Invoke (string eventType, T arg1) {
		Action<T> callback;
		if (eventTable.TryGetValue(eventType, out callback)) {
			if (callback != null) {
				callback(arg1);
			}
		}
	}

}
