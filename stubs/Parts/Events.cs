// Part of the plain Unity stand-in: UnityEngine.Events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Unity's enum also has EditorAndRuntime; this stub leaves it out.
	/// </summary>
	public enum UnityEventCallState { Off, RuntimeOnly }

	[Serializable] public abstract class UnityEventBase
	{
		[SerializeField] internal List<UnityEventCallState> persistentStates = new List<UnityEventCallState>();
		public void SetPersistentListenerState(int index, UnityEventCallState state) => persistentStates[index] = state;
	}

	// Persistent listeners are what a scene file wires (the host adds them with AddPersistentListener); Instantiate copies them, not runtime ones.
	[Serializable] public class UnityEvent : UnityEventBase
	{
		[SerializeField] List<UnityAction> persistent = new List<UnityAction>();
		public void AddPersistentListener(UnityAction call, UnityEventCallState state = UnityEventCallState.RuntimeOnly) { persistent.Add(call); persistentStates.Add(state); }
		public void Invoke()
		{
			// This calls persistent listeners only; Unity's Invoke also calls those added with
			// AddListener, which this stub lacks.
			for (int i = 0; i < persistent.Count; i++) if (persistentStates[i] != UnityEventCallState.Off) persistent[i]();
		}
	}

	[Serializable] public class UnityEvent<T0> : UnityEventBase
	{
		[SerializeField] List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();
		public void AddPersistentListener(UnityAction<T0> call, UnityEventCallState state = UnityEventCallState.RuntimeOnly) { persistent.Add(call); persistentStates.Add(state); }
		public void Invoke(T0 arg0)
		{
			for (int i = 0; i < persistent.Count; i++) if (persistentStates[i] != UnityEventCallState.Off) persistent[i](arg0);
		}
	}
}
