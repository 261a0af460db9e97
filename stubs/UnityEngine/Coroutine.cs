// Stand-in for Unity's Coroutine and WaitForSeconds: the state of a running IEnumerator that Engine
// steps once a frame (a nested IEnumerator runs inside it; WaitForSeconds waits simulated time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly bool isInvoke;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int waitFrame;
		internal double waitTime;
		internal Coroutine waitFor;
		internal WWW waitWww;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, bool isInvoke)
		{
			this.owner = owner;
			this.routine = routine;
			this.isInvoke = isInvoke;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
