// Stand-in for the phone's Java helpers reached through Unity's AndroidJavaClass. Every call is
// recorded. Billing answers unpaid: a purchase request is recorded and nothing is bought, unless a
// test's own call has set paidItems, when it calls ItemShop.buyItem back as the phone's plug-in
// does. Other helpers answer what a phone with no setting would (empty string, 0), or what a test
// put in answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		const string BILLING = ".InAppBillingHelper";

		/// <summary>
		/// "Class.method(arg, ...)" for every call, oldest first.
		/// </summary>
		public static readonly List<string> calls = new List<string>();

		/// <summary>
		/// Answers by method name; what is not here answers empty or 0.
		/// </summary>
		public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

		/// <summary>
		/// Set only by a test: the store's items by requestMarket index, each then bought at once.
		/// </summary>
		public static string[] paidItems;

		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
			if (className.EndsWith(BILLING) && methodName == "requestMarket" && paidItems != null)
			{
				string package = className.Substring(0, className.Length - BILLING.Length);
				GameObject.Find("ItemShop").SendMessage("buyItem", package + "." + paidItems[(int)args[0]]);
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			object answer;
			if (answers.TryGetValue(methodName, out answer))
			{
				return (T)answer;
			}
			return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}

		void Record(string methodName, object[] args)
		{
			calls.Add(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
