// Stand-in for the Facebook SDK's Facebook.Unity: sign-in of the one stand-in user described in
// Plugins/Facebook/user.json beside the program (id, email, name, friends with id, name and picture
// URL). FB.API answers the Graph paths the game asks: "/me?fields=...", "/{me|friend id}/picture"
// with a blank texture, "/me/invitable_friends?limit=n". Answers come
// on the next frame. A sign-in is kept in persistentDataPath, so Init restores it on the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	/// <summary>
	/// Only GET exists here; the SDK's HttpMethod also has POST and DELETE.
	/// </summary>
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface IAppRequestResult : IResult { }

	class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public bool Cancelled { get; set; }
		public Texture2D Texture { get; set; }

		public static Result Of(Dictionary<string, object> rData) { return new Result { ResultDictionary = rData }; }
	}

	public static class FB
	{
		static Dictionary<string, object> s_rUser;
		static int s_iRequests;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }
		static string TokenFile => Path.Combine(Application.persistentDataPath, "facebook-token");

		static FB() { Engine.OnReset += () => { IsInitialized = IsLoggedIn = false; s_rUser = null; }; }

		public static void Init(InitDelegate onInitComplete)
		{
			string strFile = Path.Combine(AppContext.BaseDirectory, "Plugins", "Facebook", "user.json");
			s_rUser = File.Exists(strFile) ? Json.Deserialize(File.ReadAllText(strFile)) as Dictionary<string, object> : null;
			IsInitialized = s_rUser != null;
			IsLoggedIn = IsInitialized && File.Exists(TokenFile);
			NextFrame.Add(() => onInitComplete());
		}

		/// <summary>
		/// The permissions are ignored and no dialog appears, so any call after a successful Init
		/// signs in at once, while the SDK asks the user, who may cancel.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = IsInitialized;
			if (IsLoggedIn) { File.WriteAllText(TokenFile, (string)s_rUser["id"]); }
			Answer(callback, IsLoggedIn ? new Result() : new Result { Error = "FB.Init() has not succeeded" });
		}

		/// <summary>
		/// The method argument is ignored here; the SDK sends the request with that HTTP method.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Answer(callback, IsLoggedIn ? Graph(query) : new Result { Error = "An active access token must be used" });
		}

		/// <summary>
		/// Only to and maxRecipients are used and no dialog is shown, unlike the SDK, which shows
		/// the user a request dialog.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			List<object> rTo = to.Where(id => Friend(id) != null).Take(maxRecipients.Value).Cast<object>().ToList();
			Result rResult = !IsLoggedIn ? new Result { Error = "An active access token must be used" }
				: rTo.Count == 0 ? new Result { Cancelled = true }
				: Result.Of(new Dictionary<string, object> { { "request", (++s_iRequests).ToString() }, { "to", rTo } });
			Answer(callback, rResult);
		}

		static void Answer<T>(FacebookDelegate<T> rCallback, T rResult) where T : IResult
		{
			NextFrame.Add(() => rCallback(rResult));
		}

		static IEnumerable<Dictionary<string, object>> Friends()
		{
			return ((s_rUser["friends"] as List<object>) ?? new List<object>()).Cast<Dictionary<string, object>>();
		}

		static Dictionary<string, object> Friend(string strId)
		{
			return Friends().FirstOrDefault(f => (string)f["id"] == strId);
		}

		static Result Graph(string strQuery)
		{
			int iQuery = strQuery.IndexOf('?');
			string strPath = (iQuery < 0 ? strQuery : strQuery.Substring(0, iQuery)).Trim('/');
			Dictionary<string, string> rParams = (iQuery < 0 ? "" : strQuery.Substring(iQuery + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2)).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.Last().Length > 1 ? Uri.UnescapeDataString(g.Last()[1]) : "");
			string[] strParts = strPath.Split('/');
			Dictionary<string, object> rOwner = strParts[0] == "me" ? s_rUser : Friend(strParts[0]);

			if (strParts.Length == 2 && strParts[1] == "picture" && rOwner != null)
			{
				return new Result { Texture = new Texture2D() };
			}
			if (strParts.Length == 1 && rOwner != null)
			{
				Dictionary<string, object> rProfile = new Dictionary<string, object>();
				foreach (string strField in rParams["fields"].Split(','))
				{
					if (rOwner.TryGetValue(strField == "first_name" ? "name" : strField, out object rValue)) { rProfile[strField] = rValue; }
				}
				return Result.Of(rProfile);
			}
			if (strPath == "me/invitable_friends")
			{
				List<object> rData = Friends().Take(int.Parse(rParams["limit"])).Select(f => (object)new Dictionary<string, object> {
					{ "id", f["id"] }, { "name", f["name"] },
					{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", f["picture"] } } } } } }).ToList();
				return Result.Of(new Dictionary<string, object> { { "data", rData } });
			}
			return new Result { Error = "Unknown path components: /" + strPath };
		}
	}
}
