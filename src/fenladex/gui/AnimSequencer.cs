/*
 * Staggers the Delay and DelayOut of child Anim components in child order. Values start at the
 * Start fields and step by the Interval fields, and each direction is written only when its
 * Sequence flag is set.
 */
using UnityEngine;

namespace fenladex.gui{
	public class AnimSequencer : MonoBehaviour {
		[Space]
		public bool SequenceIns;
		public bool SequenceOuts;
		[InspectorButton("SequenceDo")]
		public bool SequenceNow;
		public bool SequenceAtRuntime=true;
		public bool SequenceAtStart=false;
		[Space]
		public float DelayInStart=0.2f;
		public float DelayInInterval=0.2f;
		public float DelayOutStart=0.2f;
		public float DelayOutInterval=0.2f;

		// Use this for initialization
		void Awake () {
			// Running in Awake sets the delays before this object's Start; SequenceAtStart then
			// runs the sequencing a second time in Start.
			if(SequenceAtRuntime) SequenceDo();
		}

		void Start(){
			if(SequenceAtRuntime&&SequenceAtStart) SequenceDo();
		}
		
		void SequenceDo(){
			Transform t=transform;
			float delayIn=DelayInStart;
			float delayOut=DelayOutStart;
			for(int i=0;i<t.childCount;i++){
				
				Anim a=t.GetChild(i).GetComponent<Anim>();
				if(a==null) continue;
				if(SequenceIns)a.Delay=delayIn;
				if(SequenceOuts)a.DelayOut=delayOut;
				// Steps advance only for children that have an Anim, so with the defaults the
				// first three animated children get 0.2, 0.4 and 0.6.
				delayIn+=DelayInInterval;
				delayOut+=DelayOutInterval;
			}
		}
		
	}
	
}
