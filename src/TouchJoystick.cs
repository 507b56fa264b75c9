/*
 * A virtual joystick. A touch or a mouse press that starts on InputCollider claims the stick, and
 * while it is held Stick follows the pointer, clamped to the collider's radius. Position exposes
 * the offset as a vector of length at most 1, and it is reset to zero every frame.
 */
using UnityEngine;

public class TouchJoystick : MonoBehaviour {

	public GameObject Stick;
	public Collider InputCollider;
	public Camera GuiCamera;
	float radius;
	int touchID;
	Vector2 position;

	// Use this for initialization
	void Start () {
		touchID=-1;
		// The radius is half the collider's world width on x; offsets are divided by it, so the
		// rim maps to length 1.
		radius=InputCollider.bounds.extents.x;
		position=Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		position=Vector2.zero;
		Stick.transform.position=InputCollider.transform.position;
		if(Input.touchCount>0){
			foreach(var t in Input.touches){
				HandlePoint(t.position,t.phase==TouchPhase.Began,t.fingerId);
				// Releasing the owning finger frees the stick, because -1 matches no finger id.
				if((t.phase==TouchPhase.Ended || t.phase==TouchPhase.Canceled) && t.fingerId==touchID){
					touchID=-1;
				}
			}
		}else{
			if(Input.GetMouseButton(0)){
				HandlePoint(new Vector2(Input.mousePosition.x,Input.mousePosition.y),Input.GetMouseButtonDown(0),0);
			}
			if(Input.GetMouseButtonUp(0)){
				touchID=-1;
			}
		}
	}

	void HandlePoint(Vector2 touchPosition,bool began, int id){
		if(began){
			RaycastHit hit;
			var ray=GuiCamera.ScreenPointToRay(touchPosition);
			// The ray only counts as a hit within the joystick's local z distance.
			if(InputCollider.Raycast(ray,out hit,transform.localPosition.z)){
				touchID=id;
			}
		}
		if(id==touchID){
			var center=InputCollider.transform.position;
			var pos=GuiCamera.ScreenToWorldPoint(new Vector3(touchPosition.x,touchPosition.y,center.z));
			var relPos=(pos-center)/radius;

			// For example, a pointer 1.5 radii from the centre gives length 1.5, which is
			// normalized to 1 so the stick sits on the rim.
			if(relPos.sqrMagnitude>1){
				relPos.Normalize();
			}

			Stick.transform.position=center+(relPos*radius);
			position=relPos;
		}
	}

	public Vector2 Position{
		get{return position;}
	}

}
