// Stand-in plumbing for the SDK and web stand-ins (sign-in, billing, WWW): their answers arrive on
// the next frame, as the real services answer asynchronously; a callback's exception is logged, as
// Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class NextFrame
	{
		static readonly List<Action> s_rPending = new List<Action>();

		static NextFrame()
		{
			Engine.FrameHooks += Run;
			Engine.OnReset += s_rPending.Clear;
		}

		public static void Add(Action rAction) { s_rPending.Add(rAction); }

		static void Run()
		{
			Action[] rActions = s_rPending.ToArray();
			s_rPending.Clear();
			foreach (Action rAction in rActions)
			{
				try { rAction(); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
