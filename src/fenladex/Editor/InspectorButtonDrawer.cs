/*
 * Draws a field marked with InspectorButtonAttribute as a button; a click looks up the attribute's
 * named method, public or not, on the inspected object and calls it without arguments.
 */
using UnityEngine;
using UnityEditor;
using System.Reflection;

namespace fenladex{
	[CustomPropertyDrawer(typeof(InspectorButtonAttribute))]
	public class InspectorButtonDrawer : PropertyDrawer {
		
		public override void OnGUI(Rect position,SerializedProperty property,GUIContent label){
			if(GUI.Button(position,label)){
				var target=property.serializedObject.targetObject;
				var method=target.GetType().GetMethod(((InspectorButtonAttribute)attribute).MethodName,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
				method.Invoke(target,null);
			}
		}
	}
}
