// Part of the plain Unity stand-in: UnityEngine.Events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	[Serializable] public abstract class UnityEventBase
	{
		[SerializeField] internal List<UnityEventCallState> persistentStates = new List<UnityEventCallState>();
		public void SetPersistentListenerState(int index, UnityEventCallState state) => persistentStates[index] = state;
	}

	// Persistent listeners are what a scene file wires (the host adds them with AddPersistentListener); Instantiate copies them, not runtime ones.
	[Serializable] public class UnityEvent : UnityEventBase
	{
		[SerializeField] List<UnityAction> persistent = new List<UnityAction>();
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddPersistentListener(UnityAction call, UnityEventCallState state = UnityEventCallState.RuntimeOnly) { persistent.Add(call); persistentStates.Add(state); }
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke()
		{
			for (int i = 0; i < persistent.Count; i++) if (persistentStates[i] != UnityEventCallState.Off) persistent[i]();
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}

	[Serializable] public class UnityEvent<T0> : UnityEventBase
	{
		[SerializeField] List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddPersistentListener(UnityAction<T0> call, UnityEventCallState state = UnityEventCallState.RuntimeOnly) { persistent.Add(call); persistentStates.Add(state); }
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void Invoke(T0 arg0)
		{
			for (int i = 0; i < persistent.Count; i++) if (persistentStates[i] != UnityEventCallState.Off) persistent[i](arg0);
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}
	}
}
