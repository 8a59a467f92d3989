// A small working replacement of the Playtomic analytics client, whose server can't be had. Each call
// formats its event and hands it to LogRequest, which joins, pools and sends it through WWW; views and
// plays are counted by LogRequest only when a send completes.
using System;

namespace Playtomic
{
	public static class Log
	{
		public static bool DebugMessages;
		public static LogRequest Request;
		public static string SourceUrl = string.Empty;
		public static string GUID = string.Empty;
		public static int SWFID;

		private static int Views;
		private static int Plays;

		public static void View(int swfid, string guid, string sourceUrl)
		{
			SWFID = swfid;
			GUID = guid;
			SourceUrl = Escape(sourceUrl);
			Request = null;
			Send("v/" + (Views + 1));
		}

		public static void Play()
		{
			Send("p/" + (Plays + 1));
		}

		public static void CustomMetric(string name, string group)
		{
			CustomMetric(name, group, false);
		}

		public static void CustomMetric(string name, string group, bool unique)
		{
			Send("c/" + Escape(name) + "/" + Escape(group) + "/" + (unique ? "1" : "0"));
		}

		public static void LevelCounterMetric(string name, string level)
		{
			Send("lc/" + Escape(name) + "/" + Escape(level));
		}

		public static void LevelAverageMetric(string name, string level, int value)
		{
			Send("la/" + Escape(name) + "/" + Escape(level) + "/" + value);
		}

		public static void IncreaseViews()
		{
			Views++;
		}

		public static void IncreasePlays()
		{
			Plays++;
		}

		// The event joins the current request, which is sent at once and replaced by a fresh one.
		private static void Send(string data)
		{
			if(Request == null)
				Request = LogRequest.Create();

			LogRequest sending = Request;
			sending.Queue(data);
			Request = LogRequest.Create();
			sending.Send();
		}

		private static string Escape(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}
	}
}
