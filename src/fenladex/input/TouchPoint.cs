/*
 * A value record of one touch: current and starting position, phase, finger, tap counts, timing,
 * and GUI and long-tap flags.
 */
using UnityEngine;

namespace fenladex.input
{
	public struct TouchPoint {
		public Vector2 Position;
		public Vector2 StartedPos;
		public TouchPhase Phase;
		public int FingerId;
		public int TapCount;
		public int StationaryTapCount;
		public float DeltaTime;
		public bool IsOverGui;
		public bool StartedOnGui;
		public bool IsLongTap;
	}
}
