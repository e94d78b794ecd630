// Stand-in for the Game Jolt API and its UI (GameJolt.API.Core, GameJolt.API, GameJolt.UI), a
// sign-in and leaderboard service: the user signs in by typing a name on standard input, and
// scores are kept in an in-memory table for this run only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameJolt.API.Core {
	/// <summary>The one T, made on first use and kept across scene loads.</summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>, new() {
		static T instance;

		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

namespace GameJolt.API {
	public class User {
		public string Name;

		public void SignOut() { Core.MonoSingleton<Manager>.Instance.CurrentUser = null; }
	}

	public class Manager : Core.MonoSingleton<Manager> {
		/// <summary>Null for a guest.</summary>
		public User CurrentUser;
	}

	public static class Scores {
		internal static List<(int sort, string name, string text)> table = new List<(int, string, string)>();

		/// <summary>Keeps the score under the signed-in user's name; a guest's is not kept.</summary>
		public static void Add(int sort, string text, int tableId, string extraData, Action<bool> callback)
		{
			User user = Core.MonoSingleton<Manager>.Instance.CurrentUser;
			if(user != null)
			{
				table.Add((sort, user.Name, text));
			}
			callback(user != null);
		}
	}
}

namespace GameJolt.UI {
	public class Manager : API.Core.MonoSingleton<Manager> {
		/// <summary>Reads a user name from standard input; an empty one fails.</summary>
		public void ShowSignIn(Action<bool> callback)
		{
			Console.WriteLine("Game Jolt sign-in: user name?");
			string name = Console.ReadLine();
			bool success = !string.IsNullOrWhiteSpace(name);
			if(success)
			{
				API.Core.MonoSingleton<API.Manager>.Instance.CurrentUser = new API.User { Name = name.Trim() };
			}
			callback(success);
		}

		/// <summary>Prints the table, best sort value first.</summary>
		public void ShowLeaderboards(Action<bool> callback)
		{
			Console.WriteLine("Game Jolt leaderboard:");
			foreach(var row in API.Scores.table.OrderByDescending(r => r.sort))
			{
				Console.WriteLine(row.name + "  " + row.text);
			}
			callback(true);
		}
	}
}
