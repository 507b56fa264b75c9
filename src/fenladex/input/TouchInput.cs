/*
 * Turns device touches each frame into TouchPoint records, or the left mouse button where touch is
 * not supported. Each record adds data the raw input lacks: where a press started, whether it
 * started over GUI, a long-press flag and a count of quick taps at one spot. Per-finger state
 * lives in three dictionaries keyed by finger id, which are filled when a finger is first seen and
 * emptied on release. Inch thresholds become pixels through Screen.dpi in Awake, and readers use
 * TouchCount, Touch and GetTouch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace fenladex.input
{
	public class TouchInput : MonoBehaviour {
		[SerializeField] float LongTapLimit = 1.2f;
		[SerializeField] float StationaryTapTime = .5f;
		[SerializeField] float MovedLimitInches = .1f;
		[SerializeField] float TapLimitInches = .2f;

		Vector2 lastMousePos;
		Dictionary<int,Vector2> downAt=new Dictionary<int, Vector2>();
		Dictionary<int,bool> startedOnGui=new Dictionary<int, bool>();
		Dictionary<int,float> stationaryTime=new Dictionary<int, float>();
		List<Tap> lastTaps=new List<Tap>();
		float movedLimit;
		float tapLimit;

		TouchPoint[] touches=new TouchPoint[10];
		
		void Awake () {
			movedLimit=Screen.dpi*MovedLimitInches;
			tapLimit=Screen.dpi*TapLimitInches;
			Dependencies.Set<TouchInput>(this);
		}

		public void Enable(bool enable){
			enabled=enable;
			// Disabling stops Update, so TouchCount is zeroed here so that readers do not see
			// stale touches.
			if(!enabled) TouchCount=0;
		}

		struct Tap
		{
			public Vector2 Pos;
			public float Time;
			public Tap(float time, Vector2 pos){
				Time=time;
				Pos=pos;
			}
		}
		
		/// <summary>
		/// Counts this tap plus earlier taps that chain to it. Walking from newest to oldest, any
		/// tap within tapLimit pixels that came less than StationaryTapTime before the last counted
		/// tap adds one. For example, taps at 0.0 s, 0.3 s and now 0.6 s at one spot give 3. Taps
		/// that do not chain and are over 2 s old are dropped, and the new tap is always recorded.
		/// </summary>
		int GetStationaryTapCount(Vector2 tapPos){
			
			
			int count=1;
			float lastT=Time.time;
			float now=lastT;
			
			for(int i=lastTaps.Count-1;i>=0;i--){
				var t=lastTaps[i];
				// Comparing squared distances avoids a square root.
				if((t.Pos-tapPos).sqrMagnitude<tapLimit*tapLimit && lastT-t.Time<StationaryTapTime){
					count++;
					lastT=t.Time;
				}else{
					if(now-t.Time>2) lastTaps.RemoveAt(i);
				}
			}
			
			lastTaps.Add(new Tap(Time.time,tapPos));
			
			return count;
		}

		void Update () {
			if(HasTouch){
				TouchCount=Input.touchCount;
				for(int i=0;i<Input.touchCount;i++){
					Touch t=Input.GetTouch(i);
					var tp=new TouchPoint{
						Position=t.position,
						Phase=t.phase,
						FingerId=t.fingerId,
						TapCount=t.tapCount,
						DeltaTime=t.deltaTime,
						IsOverGui=EventSystem.current.IsPointerOverGameObject(t.fingerId)
					};
					// Later phases read these entries. A finger already down when this is enabled
					// starts where it is first seen.
					downAt.TryAdd(tp.FingerId,tp.Position);
					startedOnGui.TryAdd(tp.FingerId,tp.IsOverGui);
					stationaryTime.TryAdd(tp.FingerId,0);
					if(tp.Phase==TouchPhase.Began){
						downAt[tp.FingerId]=tp.Position;
						startedOnGui[tp.FingerId]=tp.IsOverGui;
					}
					
					if(tp.Phase==TouchPhase.Began || tp.Phase==TouchPhase.Moved){
						stationaryTime[tp.FingerId]=0;
					}else{
						// Stationary time grows only while the finger stays within movedLimit of
						// where it went down, and any Moved phase resets it; IsLongTap therefore
						// needs more than LongTapLimit seconds of holding still.
						if(Vector2.Distance(downAt[tp.FingerId],tp.Position)<movedLimit){
							stationaryTime[tp.FingerId]+=Time.unscaledDeltaTime;
						}
					}
					tp.StartedPos=downAt[tp.FingerId];
					tp.StartedOnGui=startedOnGui[tp.FingerId];
					tp.IsLongTap=stationaryTime[tp.FingerId]>LongTapLimit;
					
					// A release within tapLimit of its start counts as a tap. The finger's entries
					// are then removed, so a reused id starts fresh.
					if(tp.Phase==TouchPhase.Ended){
						if(Vector2.Distance(downAt[tp.FingerId],tp.Position)<tapLimit){
							tp.StationaryTapCount=GetStationaryTapCount(tp.Position);
						}
						downAt.Remove(tp.FingerId);
						startedOnGui.Remove(tp.FingerId);
						stationaryTime.Remove(tp.FingerId);
						
					}
					
					// Slots follow the order of touches in this frame, not finger ids.
					touches[i]=tp;
				}
			}else{
				// The mouse acts as finger 0; the button-up frame is included so that it still
				// produces an Ended point.
				if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)){
					var tp=new TouchPoint{
						Position=Input.mousePosition,
						FingerId=0,
						DeltaTime=Time.deltaTime
						,IsOverGui=EventSystem.current.IsPointerOverGameObject()
					};
					// Movement is inferred from the pointer moving more than movedLimit since the
					// previous frame.
					if(Vector2.Distance(lastMousePos,tp.Position)>movedLimit) tp.Phase=TouchPhase.Moved;
					else tp.Phase=TouchPhase.Stationary;
					downAt.TryAdd(tp.FingerId,tp.Position);
					startedOnGui.TryAdd(tp.FingerId,tp.IsOverGui);
					stationaryTime.TryAdd(tp.FingerId,0);
					if(Input.GetMouseButtonDown(0)){
						tp.Phase=TouchPhase.Began;
						downAt[tp.FingerId]=tp.Position;
						startedOnGui[tp.FingerId]=tp.IsOverGui;
					}else if(Input.GetMouseButtonUp(0)){
						tp.Phase=TouchPhase.Ended;
						if(Vector2.Distance(downAt[tp.FingerId],tp.Position)<tapLimit){
							tp.StationaryTapCount=GetStationaryTapCount(tp.Position);
						}
					}
					tp.StartedPos=downAt[tp.FingerId];
					
					if(tp.Phase==TouchPhase.Began || tp.Phase==TouchPhase.Moved){
						stationaryTime[tp.FingerId]=0;
					}else{
						if(Vector2.Distance(downAt[tp.FingerId],tp.Position)<movedLimit){
							stationaryTime[tp.FingerId]+=Time.unscaledDeltaTime;
						}
					}
					tp.StartedOnGui=startedOnGui[tp.FingerId];
					tp.IsLongTap=stationaryTime[tp.FingerId]>LongTapLimit;
					// Holding RightAlt fakes a second finger mirrored through the screen centre,
					// giving two-touch input on desktop. For example, on an 800x600 screen a
					// pointer at (500,400) yields (300,200).
					var twoFingers=Input.GetKey(KeyCode.RightAlt);
					TouchCount=twoFingers?2:1;
					lastMousePos=tp.Position;
					
					if(twoFingers){
						var tp2=new TouchPoint();
						// mirror around screen center
						var center=new Vector2(Screen.width/2f,Screen.height/2f);
						tp2.Position=-(tp.Position-center)+center;
						tp2.FingerId=tp.FingerId+1;
						tp2.Phase=tp.Phase;
						tp2.IsOverGui=tp.IsOverGui;
						touches[1]=tp2;
					}
					
					touches[0]=tp;
				}else{
					// With no button held, the start data is cleared so the next press starts
					// fresh.
					TouchCount=0;
					downAt.Clear();
					startedOnGui.Clear();
				}
				
			}
			
			// Draws a debug line between the first two touches, projected at depth 10 from the
			// main camera.
			if(TouchCount>1){
				Camera c=Camera.main;
				Vector3 a=touches[0].Position;
				a.z=10;
				Vector3 b=touches[1].Position;
				b.z=10;
				Debug.DrawLine(c.ScreenToWorldPoint(a),c.ScreenToWorldPoint(b),Color.blue);
			}
		}

		public TouchPoint Touch{
			get{return touches[0];}
		}
		
		public bool HasTouch{
			get{return Input.touchSupported;}
		}

		public TouchPoint GetTouch(int index){
			// Indexes at or beyond TouchCount are rejected, so slots left from earlier frames are
			// not returned.
			if(index>=TouchCount) throw new System.Exception("Index out of bounds "+index);
			return touches[index];
		}
		
		public int TouchCount {get;private set;}
	}
}
