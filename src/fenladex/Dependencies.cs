using System.Collections.Generic;

namespace fenladex{
	// One instance per type: Set registers it, Get finds it.
	public static class Dependencies {
		static Dictionary<System.Type,object> instances=new Dictionary<System.Type,object>();
		
		public static void Set<T>(T instance){
			instances[typeof(T)]=instance;
		}
		
		public static T Get<T>(){
			object o;
			return instances.TryGetValue(typeof(T),out o)?(T)o:default(T);
		}
	}
}
