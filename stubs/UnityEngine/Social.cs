// Stand-in for Unity's Social API and Google Play Games, written for running SuperGrav outside Unity; not their code.
// Nobody is signed in unless the host says so (Host.SignedInUserName); every request answers false or nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public string userName { get { return Host.SignedInUserName ?? ""; } }
			public bool authenticated { get { return Host.SignedInUserName != null; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) { Host.SocialReports.Add("ReportScore " + board + " " + score); callback(false); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Host.SocialReports.Add("ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture)); callback(false); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
		public static void ShowLeaderboardUI() { }
		public static void ShowAchievementsUI() { }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { }
	}
}
