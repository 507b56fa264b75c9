// The host's part: one scene of the real classes, stepped with simulated input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEditor;
using fenladex;
using fenladex.gui;
using fenladex.input;
using static UnityEngine.TouchPhase;

// Steps in fixed 0.05s frames; the 0.001 margin keeps float drift in t from adding a frame, so
// Run(0.3f) is six steps and Run(1.2f) twenty-four.
void Run(float seconds){for(float t=0;t<seconds-0.001f;t+=0.05f) Engine.Step(0.05f);}
void Touch(int id,TouchPhase phase,float x){Input.touches=new[]{new Touch{fingerId=id,phase=phase,position=new Vector2(x,540)}};Run(0.05f);}
// Engine.Step copies mouseHeld into the previous-frame state after each frame, so held then
// released across two calls reads as a release.
void Mouse(float x,bool held){Input.mousePosition=new Vector3(x,600,0);Input.mouseHeld[0]=held;Run(0.05f);}

// An AnimSequencer whose children carry the three anims and a label without one.
var menu=new GameObject("menu");
// Kept inactive while it is built, so the sequencer's Awake runs only at SetActive(true) below,
// after all children exist.
menu.SetActive(false);
var sequencer=menu.AddComponent<AnimSequencer>();
sequencer.SequenceIns=sequencer.SequenceOuts=true;
// The null slot makes a child with only a CanvasGroup, which has no Anim and is filtered out,
// leaving fade, slide and scale.
var anims=new[]{typeof(FadeInOut),null,typeof(SlideInOut),typeof(ScaleInOut)}.Select(t=>{
	var g=new GameObject("child",typeof(RectTransform),typeof(CanvasGroup),t??typeof(CanvasGroup));
	g.transform.parent=menu.transform;
	return g.GetComponent<Anim>();
}).Where(a=>a!=null).ToArray();
var slide=(SlideInOut)anims[1];
slide.SlideAxis=SlideInOut.Axis.Y;
slide.From=-500;
// The resting position the slide returns to on In; only y is animated, starting from From, -500.
slide.transform.localPosition=new Vector3(100,50,0);
string Delays()=>string.Join(", ",anims.Select(a=>$"{a.GetType().Name} {a.Delay:0.##}/{a.DelayOut:0.##}"));
string Values()=>$"alpha {anims[0].GetComponent<CanvasGroup>().alpha:0.##}, slide {slide.transform.localPosition}, scale {anims[2].transform.localScale}";
menu.SetActive(true);
Console.WriteLine($"sequenced at Awake, delays in/out: {Delays()}");
foreach(var a in anims) a.Completed+=x=>Console.WriteLine($"  {Time.time:0.00}s {x.GetType().Name} completed");
foreach(var inOut in new[]{Anim.InOut.In,Anim.InOut.Out}){
	Console.WriteLine($"anims {inOut}:");
	foreach(var a in anims) a.StartAnim(inOut);
	Run(0.3f);
	Console.WriteLine($"  0.3s: {Values()}");
	Run(1.2f);
	Console.WriteLine($"  1.5s: {Values()}");
}
Console.WriteLine("fade In, reversed to Out after 0.4s (the killed In never completes), then In immediate:");
anims[0].StartAnim(Anim.InOut.In);
Run(0.4f);
anims[0].StartAnim(Anim.InOut.Out);
Run(1);
// Immediate, with no frame stepped after it, so the printed values show the jump at once.
anims[0].StartAnim(Anim.InOut.In,true);
Console.WriteLine($"  {Values()}");

// Touch polling on a GUI button at (100,540), a camera, and a joystick of radius 2 at the screen centre.
Screen.dpi=100;
// Its RectTransform, 200 by 100 centred at (100,540), is what the stub's EventSystem counts as
// GUI: x between 0 and 200, y between 490 and 590.
var touchInput=new GameObject("input",typeof(RectTransform),typeof(TouchInput),typeof(EventSystem)).GetComponent<TouchInput>();
((RectTransform)touchInput.transform).sizeDelta=new Vector2(200,100);
touchInput.transform.localPosition=new Vector3(100,540,0);
// orthographicSize 5 over 1080 pixels makes a pixel about 0.0093 units, so 300 pixels right of
// centre is about 2.8 units, past the collider's half-width of 2.
new GameObject("camera",typeof(Camera));
Console.WriteLine($"Dependencies.Get<TouchInput>() finds it: {Dependencies.Get<TouchInput>()==touchInput}");
var joystick=new GameObject("joystick",typeof(Collider),typeof(TouchJoystick)).GetComponent<TouchJoystick>();
joystick.transform.localPosition=new Vector3(0,0,10);
joystick.InputCollider=joystick.GetComponent<Collider>();
joystick.InputCollider.size=new Vector3(4,4,1);
joystick.GuiCamera=Camera.main;
joystick.Stick=new GameObject("stick");
void Report(string what)=>Console.WriteLine($"  {what}: count {touchInput.TouchCount}"+string.Concat(Enumerable.Range(0,touchInput.TouchCount).Select(touchInput.GetTouch).Select(t=>
	$"; finger {t.FingerId} {t.Phase} at {t.Position} from {t.StartedPos}, on/began on GUI {t.IsOverGui}/{t.StartedOnGui}, long {t.IsLongTap}, taps {t.StationaryTapCount}")));
void Stick(string what)=>Console.WriteLine($"  {what}: stick at {joystick.Stick.transform.position}, Position {joystick.Position}");

Console.WriteLine("mouse as finger 0, RightAlt held on the press:");
// RightAlt is held for the first frame only, since the loop clears it after the first call; the
// test expects a mirrored second touch on such a frame.
Input.keysHeld.Add(KeyCode.RightAlt);
foreach(var (x,held) in new[]{(1000,true),(1100,true),(1100,false),(1100,false)}){
	Mouse(x,held);
	Input.keysHeld.Clear();
	Report($"mouse at {x}, held {held}");
	foreach(var l in Debug.lines) Console.WriteLine($"  line drawn from {l.start} to {l.end}");
}

Console.WriteLine("touch support: finger 3 held on the button, then moved off; three quick taps of finger 5:");
Input.touchSupported=true;
Touch(3,Began,110);
Touch(3,Stationary,112);
Run(1.3f);
Report("held 1.3s");
Touch(3,Moved,400);
Report("moved");
for(int i=1;i<=3;i++){
	Touch(5,Began,500);
	Touch(5,Ended,502);
	Report("tap "+i);
}

Console.WriteLine("joystick:");
foreach(var x in new[]{100,960}){
	// The finger id is the start x, so the two presses are separate fingers; at x 100 the ray is
	// about 8 units left of the joystick and misses it.
	Touch(x,Began,x);
	Touch(x,Moved,1260);
	Stick($"finger that began at x {x}, now 300px right of the centre");
}
Touch(960,Ended,1260);
Input.touches=new Touch[0];
Run(0.05f);
Stick("released");
touchInput.Enable(false);
Report("TouchInput.Enable(false)");

// The inspector: click "Sequence Now" on the sequencer.
sequencer.DelayInStart=0.5f;
sequencer.DelayInInterval=0.25f;
Input.mousePosition=new Vector3(10,10,0);
Input.mouseHeld[0]=true;
// The last step left the button released and none has run since, so GUI.Button sees a new press at
// (10,10) inside the 200 by 20 rect.
EditorGUI.PropertyField(new Rect{width=200,height=20},new SerializedObject(sequencer).FindProperty("SequenceNow"));
Console.WriteLine($"clicked Sequence Now with start 0.5, interval 0.25: {Delays()}");
