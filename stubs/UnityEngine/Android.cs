// A plain stand-in for the game's Android activity, reached through Unity's Java bridge. "buy" is the billing
// stand-in: it prints the request, answers unpaid and never calls back. "exits" closes the game, as the activity does.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		public ReturnType Call<ReturnType>(string methodName, params object[] args) {
			object answer = null;
			if (methodName == "exits") Application.Quit();
			if (methodName == "buy") {
				Console.WriteLine("billing: buy " + args[0] + " requested; not paid");
				answer = "unpaid";
			}
			return (ReturnType)answer;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)(object)new AndroidJavaObject(); }
	}
}
