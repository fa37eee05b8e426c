// Stand-in for the app's Java activity (UnityPlayer.currentActivity), reached through AndroidJavaClass/AndroidJavaObject:
// the billing service is not rebuilt and always answers unpaid (BuyThingFail) in the next frame;
// native dialogs and alerts print their message and wait for the host's AndroidActivity.Answer; analytics calls are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public virtual T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public virtual void Call(string methodName, params object[] args)
		{
			AndroidActivity.Print("[android]", methodName, args);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public override T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)AndroidActivity.Current;
			return default(T);
		}
	}

	public class AndroidActivity : AndroidJavaObject
	{
		public static readonly AndroidActivity Current = new AndroidActivity();

		// The open native dialog's message, null when none is open.
		public static string PendingDialog;
		static string dialogTag;
		static bool dialogIsRedeem;
		// The open alert's object, callback prefix and button, null when it is a dialog.
		static string[] alert;

		static readonly List<string[]> replies = new List<string[]>();
		static AndroidReplyPump pump;
		static readonly string[] analytics = { "RealMoneyBuy", "GetCurrency", "GetItem", "VirtualCurrencyBuy", "DCLevelCount" };

		public override void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
			case "BuyThings":
				string info = (string)args[0];
				Console.WriteLine("[billing] " + info + " unpaid");
				replies.Add(new[] { "BuyThingFail", info });
				if (!pump)
					pump = new GameObject("AndroidActivity").AddComponent<AndroidReplyPump>();
				break;
			case "Tanchukuang":
				Open((string)args[0], (string)args[1], false);
				break;
			case "Duihuakuang":
				Open(args.Length > 1 ? args[0] + ": " + args[1] : "", args.Length > 3 ? (string)args[3] : "duihuantanchu", true);
				break;
			case "ShowAlert":
				// (object, callback prefix, title, message, button): the button answers <prefix>ButtonClicked(button), a cancel <prefix>AlertCancelled
				Open(args[2] + ": " + args[3] + " [" + args[4] + "]", null, false);
				alert = new[] { (string)args[0], (string)args[1], (string)args[4] };
				break;
			default:
				Print(Array.IndexOf(analytics, methodName) >= 0 ? "[analytics]" : "[android]", methodName, args);
				break;
			}
		}

		static void Open(string message, string tag, bool redeem)
		{
			PendingDialog = message;
			dialogTag = tag;
			dialogIsRedeem = redeem;
			alert = null;
			Console.WriteLine("[dialog] " + message);
		}

		// The host answers the open dialog: "ok", "cancel", or for the redeem dialog the typed code.
		public static void Answer(string text)
		{
			if (PendingDialog == null)
				return;
			string tag = dialogTag;
			if (alert != null && (text == "ok" || text == "cancel"))
			{
				PendingDialog = null;
				GameObject target = GameObject.Find(alert[0]);
				if (text == "ok")
					target.SendMessage(alert[1] + "ButtonClicked", alert[2]);
				else
					target.SendMessage(alert[1] + "AlertCancelled");
			}
			else if (text == "cancel")
				Close("AndroidDuihuakuangCallBack", "quxiao," + tag);
			else if (dialogIsRedeem)
				Close("AndroidDuihuakuangCallBack", tag + "," + text);
			else if (text == "ok")
				Close("AndroidTanchukuangCallBack", tag);
			else
				Console.WriteLine("[dialog] answer ok or cancel");
		}

		static void Close(string method, string arg)
		{
			PendingDialog = null;
			SendToGame(method, arg);
		}

		internal static void DeliverReplies()
		{
			string[][] due = replies.ToArray();
			replies.Clear();
			foreach (string[] reply in due)
				SendToGame(reply[0], reply[1]);
		}

		// Forgets the open dialog and queued replies (for a host that starts a new game in the same process).
		public static void HostReset()
		{
			PendingDialog = null;
			replies.Clear();
		}

		// UnitySendMessage: to the object that holds ConnectEclipseCtrl.
		static void SendToGame(string method, string arg)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				if (o.GetType().Name == "ConnectEclipseCtrl")
				{
					((MonoBehaviour)o).gameObject.SendMessage(method, arg);
					return;
				}
			}
			Console.WriteLine("[android] no ConnectEclipseCtrl for " + method + " " + arg);
		}

		internal static void Print(string prefix, string methodName, object[] args)
		{
			Console.WriteLine(prefix + " " + methodName + " " + string.Join(",", args ?? new object[0]));
		}
	}
}

// The billing reply comes after BuyThings returns, as from the real asynchronous service: in the next frame's Update.
// (Outside namespace UnityEngine, whose types the player loop sends no messages to.)
internal class AndroidReplyPump : UnityEngine.MonoBehaviour
{
	void Update()
	{
		UnityEngine.AndroidActivity.DeliverReplies();
	}
}
