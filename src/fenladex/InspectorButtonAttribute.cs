using UnityEngine;

namespace fenladex{
	// The inspector shows the field as a button that runs the named method.
	public class InspectorButtonAttribute : PropertyAttribute {
		public readonly string MethodName;
		
		public InspectorButtonAttribute(string methodName){
			MethodName=methodName;
		}
	}
}
