// Stand-in of the Unity engine (not Unity's code): legacy animation without skeletons. Each state, made on demand
// by clip name with a clip of one second, keeps its settings and its clock: a playing state's time runs with the
// game time times its speed; a state that plays once stops and rewinds at its end, as Unity's do. Nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
		// the name that the game's SurfBlendTest uses for additive blending
		BlendAdd = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
	}

	public class AnimationClip : Object
	{
		internal float clipLength = 1f;
		List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal string stateName;
		bool playing;
		float endedAt;
		float baseTime;
		float stamp;
		float stateSpeed = 1f;

		public float weight;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		public AnimationClip clip;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			this.owner = owner;
			stateName = name;
			this.clip = clip;
		}

		internal AnimationState CopyFor(Animation animation)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.owner = animation;
			return copy;
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		// the clock read now; a state that plays once stops and rewinds when it reaches its end
		float Now()
		{
			if (!playing)
				return baseTime;
			float t = baseTime + (Time.time - stamp) * stateSpeed;
			if (EffectiveWrap == WrapMode.Once && stateSpeed > 0f && t >= length)
			{
				endedAt = EndTime;
				playing = false;
				baseTime = 0f;
				return 0f;
			}
			return t;
		}

		// the game time at which a playing state reaches its end
		float EndTime
		{
			get { return stamp + (length - baseTime) / stateSpeed; }
		}

		void Settle()
		{
			baseTime = Now();
			stamp = Time.time;
		}

		internal bool Finished
		{
			get
			{
				WrapMode w = EffectiveWrap;
				return !enabled || ((w == WrapMode.Once || w == WrapMode.ClampForever) && stateSpeed > 0f && Now() >= length);
			}
		}

		// when a finished state finished: its end, or when it was stopped
		internal float FinishedAt
		{
			get { return enabled ? EndTime : endedAt; }
		}

		internal void Stop()
		{
			if (playing)
				endedAt = Time.time;
			playing = false;
			baseTime = 0f;
		}

		internal void StartAt(float time)
		{
			playing = true;
			baseTime = 0f;
			stamp = time;
		}

		public bool enabled
		{
			get
			{
				Now();
				return playing;
			}
			set
			{
				Settle();
				playing = value;
			}
		}

		public float speed
		{
			get { return stateSpeed; }
			set
			{
				Settle();
				stateSpeed = value;
			}
		}

		internal void SetTime(float value)
		{
			baseTime = value;
			stamp = Time.time;
		}

		public float normalizedTime
		{
			get { return Now() / length; }
			set { SetTime(value * length); }
		}

		public float length
		{
			get { return clip != null ? clip.clipLength : 1f; }
		}
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();
		int statesOwnerID;

		public WrapMode wrapMode = WrapMode.Default;

		// a copy made by Instantiate gets states of its own
		Dictionary<string, AnimationState> States
		{
			get
			{
				if (statesOwnerID != GetInstanceID())
				{
					Dictionary<string, AnimationState> own = new Dictionary<string, AnimationState>();
					foreach (KeyValuePair<string, AnimationState> pair in states)
						own[pair.Key] = pair.Value.CopyFor(this);
					states = own;
					queued = new List<AnimationState>();
					statesOwnerID = GetInstanceID();
				}
				StartQueued();
				return states;
			}
		}

		AnimationState State(string name)
		{
			Dictionary<string, AnimationState> all = States;
			AnimationState s;
			if (!all.TryGetValue(name, out s))
			{
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				s = new AnimationState(this, name, clip);
				all[name] = s;
			}
			return s;
		}

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		void StopOthers(AnimationState keep, bool all)
		{
			foreach (AnimationState s in states.Values)
				if (s != keep && (all || s.layer == keep.layer))
					s.Stop();
		}

		void StartQueued()
		{
			while (queued.Count > 0)
			{
				AnimationState next = queued[0];
				float startAt = 0f;
				foreach (AnimationState s in states.Values)
				{
					if (s == next || s.layer != next.layer)
						continue;
					if (!s.Finished)
						return;
					startAt = Mathf.Max(startAt, s.FinishedAt);
				}
				queued.RemoveAt(0);
				StopOthers(next, false);
				next.StartAt(Mathf.Min(startAt, Time.time));
				next.weight = 1f;
			}
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			StopOthers(s, mode == PlayMode.StopAll);
			if (!s.enabled)
				s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = State(animation);
			if (!s.enabled)
				s.enabled = true;
			s.weight = targetWeight;
		}

		public void Rewind(string name)
		{
			State(name).SetTime(0f);
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = State(animation);
			queued.Add(s);
			StartQueued();
			return s;
		}
	}
}
