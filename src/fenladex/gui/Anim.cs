/*
 * Shared base for GUI animations: subclasses implement StartAnim for In or Out, optionally
 * immediate, use the duration, delays, eases and snap flag, and raise Completed with themselves
 * through Complete.
 */
using UnityEngine;
using DG.Tweening;

namespace fenladex.gui{
	public abstract class Anim : MonoBehaviour {
		
		public enum InOut{In,Out}
		
		public float Duration=0.5f;
		public float Delay=0;
		public float DelayOut=0;
		public Ease EaseIn=Ease.OutQuad;
		public Ease EaseOut=Ease.InQuad;
		public bool SnapToFromPos=true;
		
		public event System.Action<Anim> Completed;
		
		public abstract void StartAnim(InOut inOut);
		public abstract void StartAnim(InOut inOut,bool immediate);
		
		protected void Complete(){
			if(Completed!=null) Completed(this);
		}
	}
}
