// Stand-in for the Unity engine: coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		private static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		private bool done;
		private object waitingFor;
		private int readyFrame;
		private float resumeTime;

		internal static Coroutine Begin(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			running.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		private void Advance()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				more = false;
			}
			if (!more || done)
			{
				Finish();
				foreach (Coroutine waiting in running.ToArray())
				{
					if (waiting.waitingFor == this && !waiting.done)
					{
						waiting.Advance();
					}
				}
				return;
			}
			waitingFor = routine.Current;
			readyFrame = Time.frameCount + 1;
			if (waitingFor is WaitForSeconds)
			{
				resumeTime = Time.time + ((WaitForSeconds)waitingFor).seconds;
			}
			else if (waitingFor is WaitForEndOfFrame && !EngineLoop.inEndOfFrame)
			{
				readyFrame = Time.frameCount;
			}
			else if (waitingFor is IEnumerator)
			{
				waitingFor = Begin(owner, (IEnumerator)waitingFor);
			}
		}

		private bool IsReady(bool endOfFrame)
		{
			if (Time.frameCount < readyFrame || (waitingFor is WaitForEndOfFrame) != endOfFrame)
			{
				return false;
			}
			if (waitingFor is WaitForSeconds)
			{
				return Time.time + 1e-5f >= resumeTime;
			}
			if (waitingFor is Coroutine)
			{
				return ((Coroutine)waitingFor).done;
			}
			if (waitingFor is WWW)
			{
				((WWW)waitingFor).WaitUntilDone();
			}
			return true;
		}

		private void Finish()
		{
			done = true;
			running.Remove(this);
		}

		internal static void RunDue(bool endOfFrame)
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (!coroutine.done && coroutine.IsReady(endOfFrame))
				{
					coroutine.Advance();
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (ReferenceEquals(coroutine.owner, owner) && match(coroutine))
				{
					coroutine.Finish();
				}
			}
		}

		internal static void StopAll()
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				coroutine.Finish();
			}
		}
	}
}
