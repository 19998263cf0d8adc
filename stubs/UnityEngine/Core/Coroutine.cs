// Stand-in of the Unity engine (not Unity's code): coroutines and what they yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	internal class Routine
	{
		MonoBehaviour owner;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		public string methodName;
		public Coroutine handle = new Coroutine();
		public bool running;
		float resumeAt;
		Coroutine waitFor;
		int steppedFrame = -1;

		public Routine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			if (routine != null)
				stack.Push(routine);
		}

		public void Stop()
		{
			stack.Clear();
			Finish();
		}

		void Finish()
		{
			handle.done = true;
			owner.routines.Remove(this);
		}

		public void Resume()
		{
			if (steppedFrame == Time.frameCount || handle.done)
				return;
			if (waitFor != null && !waitFor.done)
				return;
			if (Time.time < resumeAt)
				return;
			Step();
		}

		public void Step()
		{
			steppedFrame = Time.frameCount;
			waitFor = null;
			resumeAt = 0f;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					running = true;
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					EngineLoop.Report(e);
					Stop();
					return;
				}
				finally
				{
					running = false;
				}
				if (handle.done)
					return;
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				else if (current is Coroutine)
					waitFor = (Coroutine)current;
				return;
			}
			Finish();
		}
	}
}
