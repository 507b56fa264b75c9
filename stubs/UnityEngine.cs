// Stand-in for UnityEngine, the host engine, not rebuilt: the members src/ calls, and the host's
// frame step (Engine).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MathF=System.MathF;
using Type=System.Type;

namespace UnityEngine{
	public static class Engine{
		public static List<GameObject> objects=new List<GameObject>();

		public static void Reset(){
			objects=new List<GameObject>();
			Input.touchSupported=false;
			Input.touches=new Touch[0];
			Input.mouseHeld=new bool[3];
			Input.wasHeld=new bool[3];
			Input.keysHeld.Clear();
		}

		public static void Step(float dt){
			Time.time+=dt;
			Time.deltaTime=dt;
			Debug.lines.Clear();
			// Only each object's own activeSelf is checked, so behaviours under an inactive parent
			// still start and update, unlike Unity, which skips objects inactive in the hierarchy.
			var all=objects.Where(o=>o.activeSelf).SelectMany(o=>o.components).OfType<MonoBehaviour>().Where(b=>b.enabled).ToList();
			foreach(var b in all) if(!b.started){b.started=true;b.Call("Start");}
			foreach(var b in all) b.Call("Update");
			Input.wasHeld=(bool[])Input.mouseHeld.Clone();
		}
	}

	public class Object{
		/// <summary>
		/// Searches every object, inactive or disabled ones included; Unity's FindObjectOfType
		/// returns only active ones.
		/// </summary>
		public static T FindObjectOfType<T>()=>Engine.objects.SelectMany(o=>o.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object{
		internal List<Component> components=new List<Component>();
		public Transform transform{get;private set;}
		public bool activeSelf{get;private set;}=true;

		public GameObject(string name,params Type[] types){
			transform=types.Contains(typeof(RectTransform))?new RectTransform():new Transform();
			transform.gameObject=this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach(var t in types) if(!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public void SetActive(bool value){
			activeSelf=value;
			if(value) foreach(var b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
		}

		public T AddComponent<T>() where T:Component=>(T)AddComponent(typeof(T));

		public Component AddComponent(Type type){
			var c=(Component)System.Activator.CreateInstance(type);
			c.gameObject=this;
			components.Add(c);
			// Awake runs at once if the object's own flag is on, even under an inactive parent;
			// Unity waits until it is active in the hierarchy.
			if(activeSelf) (c as MonoBehaviour)?.Wake();
			return c;
		}

		public T GetComponent<T>()=>components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object{
		public GameObject gameObject{get;internal set;}
		public Transform transform=>gameObject.transform;
		public T GetComponent<T>()=>gameObject.GetComponent<T>();
	}

	public class Behaviour : Component{public bool enabled=true;}

	public class MonoBehaviour : Behaviour{
		internal bool awoken,started;

		internal void Wake(){if(!awoken){awoken=true;Call("Awake");}}

		internal void Call(string method)=>GetType().GetMethod(method,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)?.Invoke(this,null);
	}

	public class Transform : Component{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale=Vector3.one;
		// Children in the order their game objects were made.
		List<Transform> children=>Engine.objects.Select(o=>o.transform).Where(t=>t.parent==this).ToList();
		public int childCount=>children.Count;
		public Transform GetChild(int index)=>children[index];
		public Vector3 position{
			// Parent rotation and scale are ignored: world position is the sum of local positions,
			// unlike Unity.
			get=>parent==null?localPosition:parent.position+localPosition;
			set=>localPosition=parent==null?value:value-parent.position;
		}
	}

	// In screen pixels: centred on its position, sizeDelta wide and high.
	public class RectTransform : Transform{
		public Vector2 sizeDelta;
		/// <summary>
		/// Just localPosition, where Unity measures anchoredPosition3D from the anchors and pivot.
		/// </summary>
		public Vector3 anchoredPosition3D{get=>localPosition;set=>localPosition=value;}
	}

	public class CanvasGroup : Component{public float alpha=1;}

	// Orthographic along +z; orthographicSize is half the screen height in world units.
	public class Camera : Behaviour{
		public float orthographicSize=5;
		/// <summary>
		/// Any camera counts, where Unity's Camera.main needs the MainCamera tag.
		/// </summary>
		public static Camera main=>FindObjectOfType<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 p){
			float u=2*orthographicSize/Screen.height;
			var c=transform.position;
			return new Vector3(c.x+(p.x-Screen.width/2f)*u,c.y+(p.y-Screen.height/2f)*u,c.z+p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)=>new Ray{origin=ScreenToWorldPoint(new Vector3(p.x,p.y,0)),direction=new Vector3(0,0,1)};
	}

	// A box of the given size centred on its transform.
	public class Collider : Component{
		public Vector3 size=Vector3.one;
		public Bounds bounds=>new Bounds{center=transform.position,extents=size/2};

		/// <summary>
		/// hit stays empty, where Unity fills in its point, distance and collider.
		/// </summary>
		public bool Raycast(Ray ray,out RaycastHit hit,float maxDistance){
			var b=bounds;
			float near=0,far=maxDistance;
			hit=default;
			for(int i=0;i<3;i++){
				// Slab by slab; a zero direction gives infinities that keep or drop the whole ray.
				float o=ray.origin[i]-b.center[i],d=ray.direction[i],e=b.extents[i];
				float t1=(-e-o)/d,t2=(e-o)/d;
				near=MathF.Max(near,MathF.Min(t1,t2));
				far=MathF.Min(far,MathF.Max(t1,t2));
			}
			return near<=far;
		}
	}

	public struct Bounds{public Vector3 center,extents;}
	public struct RaycastHit{}

	public struct Ray{public Vector3 origin,direction;}

	public static class Time{
		public static float time{get;internal set;}
		public static float deltaTime{get;internal set;}
		public static float unscaledDeltaTime=>deltaTime;
	}

	public static class Screen{
		public static int width=1920,height=1080;
		public static float dpi;
	}

	public enum TouchPhase{Began,Moved,Stationary,Ended,Canceled}
	public enum KeyCode{RightAlt}

	public struct Touch{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId,tapCount;
		public float deltaTime;
	}

	// The host feeds touches, the mouse and held keys; down and up compare with the frame before.
	public static class Input{
		public static bool touchSupported;
		public static Touch[] touches=new Touch[0];
		public static Vector3 mousePosition;
		public static bool[] mouseHeld=new bool[3];
		internal static bool[] wasHeld=new bool[3];
		public static HashSet<KeyCode> keysHeld=new HashSet<KeyCode>();

		public static int touchCount=>touches.Length;
		public static Touch GetTouch(int index)=>touches[index];
		public static bool GetMouseButton(int button)=>mouseHeld[button];
		public static bool GetMouseButtonDown(int button)=>mouseHeld[button]&&!wasHeld[button];
		public static bool GetMouseButtonUp(int button)=>!mouseHeld[button]&&wasHeld[button];
		public static bool GetKey(KeyCode key)=>keysHeld.Contains(key);
	}

	// No renderer: the current frame's lines are kept.
	public static class Debug{
		public static List<(Vector3 start,Vector3 end,Color color)> lines=new List<(Vector3,Vector3,Color)>();
		public static void DrawLine(Vector3 start,Vector3 end,Color color){lines.Add((start,end,color));}
	}

	public struct Color{public float r,g,b,a;public static Color blue=>new Color{b=1,a=1};}

	public abstract class PropertyAttribute : System.Attribute{}
	public class SpaceAttribute : PropertyAttribute{}
	public class SerializeField : System.Attribute{}

	[System.AttributeUsage(System.AttributeTargets.Class,AllowMultiple=true)]
	public class RequireComponent : System.Attribute{public RequireComponent(Type type){}}

	public struct Rect{
		public float x,y,width,height;
		public bool Contains(Vector2 p)=>p.x>=x&&p.x<x+width&&p.y>=y&&p.y<y+height;
	}

	public class GUIContent{}

	/// <summary>
	/// Button fires on the frame of the press, read in Input.mousePosition coordinates; Unity's
	/// GUI.Button reports a click on release, in GUI coordinates with y running downward.
	/// </summary>
	public static class GUI{
		// True when this frame's mouse press lands on the button.
		public static bool Button(Rect position,GUIContent content)=>Input.GetMouseButtonDown(0)&&position.Contains(Input.mousePosition);
	}

	public struct Vector2{
		public float x,y;
		public Vector2(float x,float y){this.x=x;this.y=y;}
		public static Vector2 zero=>default;
		public float sqrMagnitude=>x*x+y*y;
		public static float Distance(Vector2 a,Vector2 b)=>MathF.Sqrt((a-b).sqrMagnitude);
		public static Vector2 operator+(Vector2 a,Vector2 b)=>new Vector2(a.x+b.x,a.y+b.y);
		public static Vector2 operator-(Vector2 a,Vector2 b)=>new Vector2(a.x-b.x,a.y-b.y);
		public static Vector2 operator-(Vector2 a)=>new Vector2(-a.x,-a.y);
		public static implicit operator Vector3(Vector2 v)=>new Vector3(v.x,v.y,0);
		public static implicit operator Vector2(Vector3 v)=>new Vector2(v.x,v.y);
		public override string ToString()=>$"({x:0.##}, {y:0.##})";
	}

	public struct Vector3{
		public float x,y,z;
		public Vector3(float x,float y,float z){this.x=x;this.y=y;this.z=z;}
		public static Vector3 zero=>default;
		public static Vector3 one=>new Vector3(1,1,1);
		public float sqrMagnitude=>x*x+y*y+z*z;
		public float this[int i]=>i==0?x:i==1?y:z;
		public void Normalize(){if(sqrMagnitude>0) this=this/MathF.Sqrt(sqrMagnitude);}
		public static Vector3 operator+(Vector3 a,Vector3 b)=>new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
		public static Vector3 operator-(Vector3 a,Vector3 b)=>new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
		public static Vector3 operator*(Vector3 a,float f)=>new Vector3(a.x*f,a.y*f,a.z*f);
		public static Vector3 operator/(Vector3 a,float f)=>new Vector3(a.x/f,a.y/f,a.z/f);
		public override string ToString()=>$"({x:0.##}, {y:0.##}, {z:0.##})";
	}
}

namespace UnityEngine.EventSystems{
	// A pointer is over the GUI when it lies on a RectTransform with a size.
	public class EventSystem : MonoBehaviour{
		public static EventSystem current=>FindObjectOfType<EventSystem>();

		public bool IsPointerOverGameObject()=>IsOver(Input.mousePosition);

		public bool IsPointerOverGameObject(int pointerId){
			foreach(var t in Input.touches) if(t.fingerId==pointerId) return IsOver(t.position);
			return false;
		}

		static bool IsOver(Vector2 p)=>Engine.objects.Select(o=>o.transform as RectTransform).Any(r=>r!=null
			&&MathF.Abs(p.x-r.position.x)*2<r.sizeDelta.x&&MathF.Abs(p.y-r.position.y)*2<r.sizeDelta.y);
	}
}
