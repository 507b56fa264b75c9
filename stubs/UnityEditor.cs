// Stand-in for UnityEditor, the editor host, not rebuilt: what the inspector button's drawer needs, and
// EditorGUI.PropertyField, which draws a field with the drawer registered for its attribute.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor{
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomPropertyDrawer : Attribute{
		internal Type type;
		public CustomPropertyDrawer(Type type){this.type=type;}
	}

	public abstract class PropertyDrawer{
		public PropertyAttribute attribute{get;internal set;}
		public abstract void OnGUI(Rect position,SerializedProperty property,GUIContent label);
	}

	public class SerializedObject{
		public UnityEngine.Object targetObject{get;}
		public SerializedObject(UnityEngine.Object target){targetObject=target;}
		public SerializedProperty FindProperty(string name)=>new SerializedProperty{serializedObject=this,name=name};
	}

	public class SerializedProperty{
		public SerializedObject serializedObject;
		public string name;
	}

	public static class EditorGUI{
		public static void PropertyField(Rect position,SerializedProperty property){
			var field=property.serializedObject.targetObject.GetType().GetField(property.name,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			foreach(var a in field.GetCustomAttributes<PropertyAttribute>()){
				var drawer=AppDomain.CurrentDomain.GetAssemblies().SelectMany(s=>s.GetTypes()).FirstOrDefault(t=>t.GetCustomAttribute<CustomPropertyDrawer>()?.type==a.GetType());
				if(drawer==null) continue;
				var d=(PropertyDrawer)Activator.CreateInstance(drawer);
				d.attribute=a;
				// Passes an empty label, where Unity labels the field with the property's display
				// name; a field without such a drawer draws nothing here.
				d.OnGUI(position,property,new GUIContent());
			}
		}
	}
}
