using UnityEngine;
using System.Collections;

namespace Playtomic
{
	public class LogRequest
	{
		
		/* ------------------------------------------------------------
		 * A log request object that handles the gathering and 
		 * finally transmitting of all the log events that are 
		 * recorded. The object was designed to be pooled.
		 * ------------------------------------------------------------*/
		private static int Failed = 0;
		private WWW Sender;
		private string Data = string.Empty;
		private string BaseUrl;
		
		public bool Ready;
		
		private static System.Collections.Stack Pool = new System.Collections.Stack();
		
		
		/* ------------------------------------------------------------
		 * Creates a new log request object reusing any container 
		 * previously made no longer being used.
		 * ------------------------------------------------------------*/
		public static LogRequest Create()
		{
			if(Log.DebugMessages)
				Debug.Log("[Playtomic] Creating new LogRequest");
			
			// Pooled objects keep the BaseUrl set by their constructor, so only Data and Ready
			// need resetting here.
			LogRequest lq = Pool.Count > 0 ? Pool.Pop() as LogRequest : new LogRequest();
			lq.Data = string.Empty;
			lq.Ready = false;
			
			return lq;
		}
		
		
		
		/* ------------------------------------------------------------
		 * Constructor
		 * ------------------------------------------------------------*/
		public LogRequest()
		{
			// Built once per object from the Log values current at construction.
			BaseUrl = "http://g"+Log.GUID+".api.playtomic.com/tracker/q.aspx?swfid="+Log.SWFID;
		}
		
		
		
		/* ------------------------------------------------------------
		 * Mass queues all events at once. This command a queued 
		 * ArrayList of events that are filtered through into the 
		 * current log request queued up for transmission.
		 * ------------------------------------------------------------*/
		public void MassQueue(System.Collections.ArrayList data)
		{
			// Failed is static, so after four failed sends every request drops all further events.
			if(Failed > 3)
				return;
			
			// Walks from the end and removes each item as it is taken, so events join in reverse
			// order and the list keeps only what is not yet taken.
			for(int i=data.Count-1; i > -1; i--)
			{
				Data += (Data == string.Empty ? string.Empty : "~") + data[i];
				data.RemoveRange(i, 1);
				
				// Past 300 characters, the rest of the list goes to a fresh request and this one
				// is sent at once.
				if(Data.Length > 300)
				{
					LogRequest lq = Create();
					lq.MassQueue(data);
					
					Ready = true;
					
					Send();
					return;
				}
			}
			
			// Only the request that finished the list without reaching the limit becomes the
			// current one to keep collecting.
			Log.Request = this;
		}
		
		
		
		/* ------------------------------------------------------------
		 * Queues a single event to be transmitted
		 * ------------------------------------------------------------*/
		public void Queue(string data)
		{
			if(Failed > 3)
				return;
			
			// Events are joined by "~", with no separator before the first.
			Data += (Data == string.Empty ? string.Empty : "~") + data;
			
			// Forces immediate dumping of data if too large
			if(Data.Length > 300)
				Ready = true;
		}
		
		
		
		/* ------------------------------------------------------------
		 * Sends the events via WWW
		 * ------------------------------------------------------------*/
		public void Send()
		{
			// The random number keeps each URL distinct.
			string url = BaseUrl + "&q=" + Data + "&url=" + Log.SourceUrl + "&" + Random.Range(0, int.MaxValue) + "z";
			Sender = new WWW(url);
			
			if(Log.DebugMessages)
				Debug.Log(string.Format("[Playtomic] Actually sending data package: \"{0}\"", url));
			
			LogRequestBackgrounder.Background(WaitForDownload());
		}
		
		
		public IEnumerator WaitForDownload()
		{
			yield return Sender;
			
			if(Sender.error != null)
				ErrorHandler(Sender.error);
			else
				Complete();
		}
		
		
		
		private void Complete()
		{
			if(Log.DebugMessages)
				Debug.Log(string.Format("[Playtomic] Finished trying to send data: \"{0}\"", Data));
			
			// Views and plays are counted only after a successful send; an event matches at the
			// start or right after a separator.
			if(Data.IndexOf("v/") == 0 ||Data.IndexOf("~v/") > -1)
				Log.IncreaseViews();
			
			if(Data.IndexOf("p/") == 0 ||Data.IndexOf("~p/") > -1)
				Log.IncreasePlays();
			
			// Only requests that completed return to the pool; failed ones are not reused.
			Pool.Push(this);
		}
		
		
		private void ErrorHandler(string e)
		{
			if(Log.DebugMessages)
				Debug.Log(string.Format("[Playtomic] Error sending data: {0}", e));
			
			Failed++;
		}
	}
}
