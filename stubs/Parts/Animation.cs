// Part of the plain Unity stand-in: Animator (parameters and states in game time), Animation, StateMachineBehaviour. Nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		public int fullPathHash => hash;
		public float normalizedTime => time;
		public bool IsName(string name) => Animator.StringToHash(name) == hash;
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Behaviour
	{
		public AnimatorUpdateMode updateMode;
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		int state;
		float enteredAt;

		// FNV-1a: a stable hash of the name, as Unity's (CRC32) is stable.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => parameters[id] = value;
		public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
		public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
		public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out object v) && (bool)v;

		// The stand-in has no controller: a trigger enters the state of its name at once.
		public void SetTrigger(string name) => Play(StringToHash(name), 0, 0);

		public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
		// normalizedTime grows by 1 each second of game time (unscaled in UnscaledTime mode)
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			state = stateNameHash;
			enteredAt = Now - normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = state, time = Now - enteredAt };
		float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;
	}

	public class Animation : Behaviour
	{
		public bool Play() => true;
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
	}
}
