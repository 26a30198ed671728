/*
 * A string-keyed event bus in which each arity of Messenger keeps its own static table, mapping an
 * event name to one combined multicast delegate. AddListener and RemoveListener change the table
 * under a lock on it. Invoke looks up the name and calls every handler in the order they were
 * added. Each generic instantiation is a separate static class, so Messenger<int> and
 * Messenger<string> never see each other's events, even under the same name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handler shapes for zero to three arguments, one per Messenger arity.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Events with no argument, in a table of their own.
/// </summary>
public static class Messenger
{
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener(string eventType, Callback handler)
	{
		lock(eventTable)
		{
			if(!eventTable.ContainsKey(eventType))
			{
				// A null slot is created first so Delegate.Combine always has an entry to merge
				// into; combining null with a handler yields just the handler.
				eventTable.Add(eventType, null);
			}
			
			// Adding the same handler twice puts it in the list twice, so Invoke calls it twice.
			eventTable[eventType] = (Callback)System.Delegate.Combine((Callback)eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener(string eventType, Callback handler)
	{
		lock(eventTable)
		{
			if(eventTable.ContainsKey(eventType))
			{
				// Delegate.Remove drops only the last matching occurrence, and a handler that was
				// never added leaves the list unchanged.
				eventTable[eventType] = (Callback)Delegate.Remove((Callback)eventTable[eventType], handler);
				
				if(eventTable[eventType] == null)
				{
					// Empty lists are deleted so no key is left holding null.
					eventTable.Remove(eventType);
				}
			}
		}
	}
	
	public static void Invoke(string eventType)
	{
		Delegate delegates;
		if(eventTable.TryGetValue(eventType, out delegates))
		{
			Callback action = (Callback) delegates;
			if(action != null)
			{
				// Handlers run synchronously in add order, and an exception from one stops the
				// rest. An unknown event name does nothing.
				action();
			}
		}
	}
}

/// <summary>
/// Same as Messenger but for one-argument events; the T used to add a listener must match the T
/// used to invoke.
/// </summary>
public static class Messenger<T>
{
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener(string eventType, Callback<T> handler)
	{
		lock(eventTable)
		{
			if(!eventTable.ContainsKey(eventType))
			{
				eventTable.Add(eventType, null);
			}
			
			eventTable[eventType] = (Callback<T>)System.Delegate.Combine((Callback<T>)eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		lock(eventTable)
		{
			if(eventTable.ContainsKey(eventType))
			{
				eventTable[eventType] = (Callback<T>)Delegate.Remove((Callback<T>)eventTable[eventType], handler);
				
				if(eventTable[eventType] == null)
				{
					eventTable.Remove(eventType);
				}
			}
		}
	}

	public static void Invoke(string eventType, T arg1)
	{
		Delegate delegates;
		if(eventTable.TryGetValue(eventType, out delegates))
		{
			Callback<T> action = (Callback<T>) delegates;
			if(action != null)
			{
				action(arg1);
			}
		}
	}

}

public static class Messenger<T, U>
{
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		lock(eventTable)
		{
			if(!eventTable.ContainsKey(eventType))
			{
				eventTable.Add(eventType, null);
			}
			
			eventTable[eventType] = (Callback<T, U>)System.Delegate.Combine((Callback<T, U>)eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		lock(eventTable)
		{
			if(eventTable.ContainsKey(eventType))
			{
				eventTable[eventType] = (Callback<T, U>)Delegate.Remove((Callback<T, U>)eventTable[eventType], handler);
				
				if(eventTable[eventType] == null)
				{
					eventTable.Remove(eventType);
				}
			}
		}
	}
	
	public static void Invoke(string eventType, T arg1, U arg2)
	{
		Delegate delegates;
		if(eventTable.TryGetValue(eventType, out delegates))
		{
			Callback<T, U> action = (Callback<T, U>) delegates;
			if(action != null)
			{
				action(arg1, arg2);
			}
		}
	}
}

public static class Messenger<T, U, V>
{
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener(string eventType, Callback<T, U, V> handler)
	{
		lock(eventTable)
		{
			if(!eventTable.ContainsKey(eventType))
			{
				eventTable.Add(eventType, null);
			}
			
			eventTable[eventType] = (Callback<T, U, V>)System.Delegate.Combine((Callback<T, U, V>)eventTable[eventType], handler);
		}
	}
	
	public static void RemoveListener(string eventType, Callback<T, U, V> handler)
	{
		lock(eventTable)
		{
			if(eventTable.ContainsKey(eventType))
			{
				eventTable[eventType] = (Callback<T, U, V>)Delegate.Remove((Callback<T, U, V>)eventTable[eventType], handler);
				
				if(eventTable[eventType] == null)
				{
					eventTable.Remove(eventType);
				}
			}
		}
	}
	
	public static void Invoke(string eventType, T arg1, U arg2, V arg3)
	{
		Delegate delegates;
		if(eventTable.TryGetValue(eventType, out delegates))
		{
			Callback<T, U, V> action = (Callback<T, U, V>) delegates;
			if(action != null)
			{
				action(arg1, arg2, arg3);
			}
		}
	}
}
