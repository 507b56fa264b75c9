/*
 * xUnit facts, each on a fresh scene: the constructor resets Engine and sets dpi 100, and Run
 * steps fixed 0.125s frames. They check anim easing and completion, the sequencer's delays and
 * inspector button, TouchInput's touch and mouse tracking, and the joystick's capture and clamp.
 * Parallel runs are off since Engine, Input and Dependencies are static and shared.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEditor;
using Xunit;
using fenladex;
using fenladex.gui;
using fenladex.input;
using static UnityEngine.TouchPhase;

[assembly:CollectionBehavior(DisableTestParallelization=true)]

public class Tests{
	public Tests(){Engine.Reset();Screen.dpi=100;}

	static void Run(int frames){for(int i=0;i<frames;i++) Engine.Step(0.125f);}
	static void Touch(int id,TouchPhase phase,float x){Input.touches=new[]{new Touch{fingerId=id,phase=phase,position=new Vector2(x,540)}};Run(1);}
	static void Mouse(float x,bool held){Input.mousePosition=new Vector3(x,540,0);Input.mouseHeld[0]=held;Run(1);}
	/// <summary>
	/// T is added last, so its Awake runs after the extra components and the RectTransform exist.
	/// </summary>
	static T Ui<T>(params Type[] types)=>new GameObject("ui",types.Append(typeof(RectTransform)).Append(typeof(T)).ToArray()).GetComponent<T>();
	static TouchInput Poller()=>Ui<TouchInput>(typeof(EventSystem),typeof(Camera));

	static (AnimSequencer,Anim[]) Menu(){
		var root=new GameObject("menu");
		root.SetActive(false);
		var seq=root.AddComponent<AnimSequencer>();
		seq.SequenceIns=true;
		seq.DelayInStart=0.5f;
		seq.DelayInInterval=0.25f;
		var anims=new[]{typeof(ScaleInOut),typeof(CanvasGroup),typeof(ScaleInOut),typeof(ScaleInOut)}.Select(t=>new GameObject("child",t)).ToArray();
		foreach(var g in anims) g.transform.parent=root.transform;
		return (seq,anims.Select(g=>g.GetComponent<Anim>()).Where(a=>a!=null).ToArray());
	}

	[Fact]
	public void FadeEasesAfterItsDelayAndReversalKillsWithoutComplete(){
		var f=Ui<FadeInOut>(typeof(CanvasGroup));
		var cg=f.GetComponent<CanvasGroup>();
		cg.alpha=0.8f;
		f.Delay=0.25f;
		int done=0;
		f.Completed+=a=>done++;
		f.StartAnim(Anim.InOut.In);
		Run(4);
		// Delay 0.25 is two frames; after four, t=(0.5-0.25)/0.5=0.5, OutQuad gives 0.75, and 0.8
		// times 0.75 is 0.6: a fade from 0 toward the starting 0.8.
		Assert.Equal(0.6f,cg.alpha,4);
		Run(2);
		Assert.Equal((0.8f,1),(cg.alpha,done));
		f.StartAnim(Anim.InOut.Out);
		Run(2);
		// Out ran two frames and is replaced before it ends; done reaching only 2 below shows the
		// killed Out raised no Completed.
		f.StartAnim(Anim.InOut.In);
		Run(9);
		Assert.Equal((0.8f,2),(cg.alpha,done));
		f.StartAnim(Anim.InOut.Out,true);
		Assert.Equal((0f,3),(cg.alpha,done));
	}

	[Fact]
	public void SlideMovesOnlyItsAxis(){
		var s=Ui<SlideInOut>();
		s.SlideAxis=SlideInOut.Axis.Y;
		s.From=-500;
		s.transform.localPosition=new Vector3(100,50,7);
		s.StartAnim(Anim.InOut.In);
		Assert.Equal(new Vector3(100,-500,7),s.transform.localPosition);
		Run(4);
		Assert.Equal(new Vector3(100,50,7),s.transform.localPosition);
	}

	[Fact]
	public void ScaleGrowsFromFrom(){
		var c=Ui<ScaleInOut>();
		c.transform.localScale=new Vector3(2,2,2);
		c.StartAnim(Anim.InOut.In);
		Assert.Equal(Vector3.zero,c.transform.localScale);
		Run(4);
		Assert.Equal(new Vector3(2,2,2),c.transform.localScale);
	}

	[Fact]
	public void SequencerStaggersAnimChildrenAtAwakeAndAgainAtStart(){
		var (seq,anims)=Menu();
		seq.SequenceAtStart=true;
		seq.gameObject.SetActive(true);
		// Start 0.5, then 0.25 per Anim child; the CanvasGroup child takes no slot, so the second
		// ScaleInOut gets 0.75, not 1.
		Assert.Equal(new[]{0.5f,0.75f,1f},anims.Select(a=>a.Delay));
		Assert.All(anims,a=>Assert.Equal(0,a.DelayOut));
		seq.DelayInStart=1;
		Run(1);
		Assert.Equal(new[]{1f,1.25f,1.5f},anims.Select(a=>a.Delay));
	}

	[Fact]
	public void SequenceNowButtonRunsSequenceDoWhenClicked(){
		var (seq,anims)=Menu();
		var field=new SerializedObject(seq).FindProperty("SequenceNow");
		EditorGUI.PropertyField(new Rect{width=100,height=20},field);
		Assert.All(anims,a=>Assert.Equal(0,a.Delay));
		Input.mousePosition=new Vector3(50,10,0);
		Input.mouseHeld[0]=true;
		// No frame has run, so the previous-frame state is still released and this counts as a
		// press, at (50,10) inside the 100 by 20 rect.
		EditorGUI.PropertyField(new Rect{width=100,height=20},field);
		Assert.Equal(new[]{0.5f,0.75f,1f},anims.Select(a=>a.Delay));
	}

	[Fact]
	public void TouchesReportStartGuiLongTapAndTaps(){
		var ti=Poller();
		((RectTransform)ti.transform).sizeDelta=new Vector2(100,2000);
		Input.touchSupported=true;
		Touch(7,Stationary,10);
		Touch(3,Began,10);
		Touch(3,Stationary,12);
		Assert.Equal((new Vector2(10,540),true,true,false),(ti.Touch.StartedPos,ti.Touch.IsOverGui,ti.Touch.StartedOnGui,ti.Touch.IsLongTap));
		Run(9);
		Assert.True(ti.Touch.IsLongTap);
		Touch(3,Ended,200);
		Assert.Equal((false,true,0),(ti.Touch.IsOverGui,ti.Touch.StartedOnGui,ti.Touch.StationaryTapCount));
		for(int i=1;i<=3;i++){
			Touch(3,Began,300);
			Touch(3,Ended,305);
			Assert.Equal((i,false),(ti.Touch.StationaryTapCount,ti.Touch.StartedOnGui));
		}
	}

	[Fact]
	public void MouseIsFingerZeroAndRightAltMirrorsIt(){
		var ti=Poller();
		Input.keysHeld.Add(KeyCode.RightAlt);
		Mouse(1000,true);
		// RightAlt adds a second touch mirrored across the screen width: 1920-1000=920, same y.
		Assert.Equal((2,Began,new Vector2(920,540)),(ti.TouchCount,ti.Touch.Phase,ti.GetTouch(1).Position));
		Assert.Single(Debug.lines);
		Input.keysHeld.Clear();
		Mouse(1000,true);
		Assert.Equal((1,Stationary),(ti.TouchCount,ti.Touch.Phase));
		Mouse(1100,true);
		Assert.Equal(Moved,ti.Touch.Phase);
		Mouse(1100,false);
		Assert.Equal(Ended,ti.Touch.Phase);
		Mouse(1100,false);
		Assert.Equal(0,ti.TouchCount);
	}

	[Fact]
	public void ReadingTouchesAndFindingTheInput(){
		Mouse(0,true);
		var ti=Poller();
		// Dependencies is not reset between tests, so this also checks that the new poller
		// replaces earlier tests' entry.
		Assert.Same(ti,Dependencies.Get<TouchInput>());
		Mouse(0,true);
		Assert.Equal(ti.Touch,ti.GetTouch(0));
		Assert.Throws<Exception>(()=>ti.GetTouch(1));
		ti.Enable(false);
		Assert.Equal(0,ti.TouchCount);
	}

	[Fact]
	public void JoystickFollowsTheCapturedPressClampedToItsRadius(){
		// orthographicSize 540 over a 1080 pixel screen makes one pixel one world unit; screen x
		// 960 is world x 0.
		Ui<Camera>().orthographicSize=540;
		var j=Ui<TouchJoystick>(typeof(Collider));
		j.transform.localPosition=new Vector3(0,0,10);
		j.InputCollider=j.GetComponent<Collider>();
		j.InputCollider.size=new Vector3(4,4,1);
		j.GuiCamera=Camera.main;
		j.Stick=new GameObject("stick");
		// x 900 is world -60, outside the box from -2 to 2, so this press is not captured and
		// Position stays zero.
		Touch(1,Began,900);
		Touch(1,Moved,963);
		Assert.Equal(Vector2.zero,j.Position);
		Touch(2,Began,960);
		Touch(2,Moved,963);
		// A 3 pixel drag is 3 units, clamped to radius 2: stick at x 2 and Position 1.
		Assert.Equal((new Vector3(2,0,10),new Vector2(1,0)),(j.Stick.transform.position,j.Position));
		Input.touches=new Touch[0];
		Mouse(960,true);
		Mouse(961,true);
		Assert.Equal(new Vector2(0.5f,0),j.Position);
		Mouse(961,false);
		Assert.Equal((new Vector3(0,0,10),Vector2.zero),(j.Stick.transform.position,j.Position));
	}
}
