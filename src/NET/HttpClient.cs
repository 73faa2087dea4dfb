/*
 * Sends a route name and a JSON payload to one HTTP endpoint as a POST body, then hands the parsed
 * JSON reply to a callback. Each call blocks until the whole reply is read, and the callback runs
 * on the calling thread before request returns. One cookie container is shared across calls, so
 * cookies set by the server carry over.
 */
using System;
using SimpleJson;
using System.Net;
using System.IO;

namespace SyreVik.NET
{
	public class HttpClient
	{
		/// <summary>
		/// Field initializers run before this body, so the link uses the default m_IP and m_Port;
		/// changing them later does not rebuild m_WebLink.
		/// </summary>
		public HttpClient(){ m_WebLink = "http://" + m_IP + ":" + m_Port + "/invoke"; }
		public HttpClient(string inURL){ m_WebLink = inURL;}
		
		public void request(string inRoute, System.Action<JsonObject > inCallBack) { request(inRoute,new JsonObject(), inCallBack);}

		public void request(string inRoute,JsonObject inMsg,System.Action<JsonObject > inCallBack)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_WebLink);
			if(m_CookieContainer!=null)
				request.CookieContainer = m_CookieContainer;
			else
				m_CookieContainer = request.CookieContainer;

			request.ContentType = "application/json";
			request.Method = "POST";
			
			// Send body
			using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
			{
				JsonObject jsonData = new JsonObject();
				// The body takes the form {"route": inRoute, "data": inMsg}.
				jsonData["route"] = inRoute;
				jsonData["data"] = inMsg;
				streamWriter.Write(jsonData.ToString());
				streamWriter.Flush();
				streamWriter.Close();
			}
			
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
					
			using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
			{
				string result = streamReader.ReadToEnd();
				// The reply must be a JSON object at its top level for this cast to succeed.
				JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (result);
				streamReader.Close();
				inCallBack( jsonObject );
			}
		}
		CookieContainer m_CookieContainer = new CookieContainer();
		public string m_IP = "127.0.0.1";
		public string m_Port = "3011";
		public string m_WebLink = "";
	}
}
