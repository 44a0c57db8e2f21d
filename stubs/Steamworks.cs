// Stand-in for Steamworks and SteamManager (a game platform's service, outside code that can't be had): only the members the game calls.
// Stats, achievements and leaderboards are kept in memory for the process; an asked-for result is
// handed to its CallResult as soon as the CallResult is set on the call, so the leaderboard handles
// are ready right after GameplayUI.OnEnable asked for them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct UserStatsStored_t
	{
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodNone,
		k_ELeaderboardSortMethodAscending,
		k_ELeaderboardSortMethodDescending
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNone,
		k_ELeaderboardDisplayTypeNumeric,
		k_ELeaderboardDisplayTypeTimeSeconds,
		k_ELeaderboardDisplayTypeTimeMilliSeconds
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone,
		k_ELeaderboardUploadScoreMethodKeepBest,
		k_ELeaderboardUploadScoreMethodForceUpdate
	}

	public static class SteamUserStats
	{
		class Leaderboard
		{
			public string name;
			public ELeaderboardSortMethod sort;
			public bool hasScore;
			public int score;
		}

		static readonly Dictionary<string, int> s_Stats = new Dictionary<string, int>();
		static readonly HashSet<string> s_Achievements = new HashSet<string>();
		static readonly List<Leaderboard> s_Leaderboards = new List<Leaderboard>();	// handle = index + 1
		static readonly Dictionary<ulong, object> s_Results = new Dictionary<ulong, object>();
		static ulong s_LastCall;

		/// <summary>A stat never set reads 0.</summary>
		public static bool GetStat(string pchName, out int pData)
		{
			s_Stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			s_Stats[pchName] = nData;
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			s_Achievements.Add(pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = s_Achievements.Contains(pchName);
			return true;
		}

		/// <summary>Stats and achievements are already kept when set; storing them always succeeds.</summary>
		public static bool StoreStats()
		{
			return true;
		}

		/// <summary>Clears the stats (and the achievements too if asked), as a fresh account has them.</summary>
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			s_Stats.Clear();
			if (bAchievementsToo)
				s_Achievements.Clear();
			return true;
		}

		/// <summary>Finds the leaderboard by name, creating it if missing; the result goes to the CallResult set on the returned call.</summary>
		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			int index = s_Leaderboards.FindIndex(l => l.name == pchLeaderboardName);
			if (index < 0)
			{
				s_Leaderboards.Add(new Leaderboard { name = pchLeaderboardName, sort = eLeaderboardSortMethod });
				index = s_Leaderboards.Count - 1;
			}
			LeaderboardFindResult_t result = new LeaderboardFindResult_t();
			result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1);
			result.m_bLeaderboardFound = 1;
			return NewCall(result);
		}

		/// <summary>
		/// Puts the player's score on the leaderboard: ForceUpdate replaces it, KeepBest keeps the
		/// better one by the board's sort order. An unknown handle (a board never found) uploads
		/// nothing and gives an invalid call.
		/// </summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Leaderboard board = Find(hSteamLeaderboard);
			if (board == null)
				return new SteamAPICall_t(0);
			bool better = board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < board.score : nScore > board.score;
			if (!board.hasScore || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || better)
			{
				board.score = nScore;
				board.hasScore = true;
			}
			return new SteamAPICall_t(++s_LastCall);
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			Leaderboard board = Find(hSteamLeaderboard);
			return board == null ? "" : board.name;
		}

		/// <summary>For the host (the stand-in's own): the player's score on the named leaderboard, if one was uploaded.</summary>
		public static bool GetLeaderboardScore(string pchLeaderboardName, out int score)
		{
			Leaderboard board = s_Leaderboards.Find(l => l.name == pchLeaderboardName);
			score = board != null ? board.score : 0;
			return board != null && board.hasScore;
		}

		static Leaderboard Find(SteamLeaderboard_t handle)
		{
			ulong index = handle.m_SteamLeaderboard;
			return index >= 1 && index <= (ulong)s_Leaderboards.Count ? s_Leaderboards[(int)index - 1] : null;
		}

		static SteamAPICall_t NewCall(object result)
		{
			s_Results[++s_LastCall] = result;
			return new SteamAPICall_t(s_LastCall);
		}

		/// <summary>Takes the result of a call, once.</summary>
		internal static bool TakeResult(SteamAPICall_t call, out object result)
		{
			if (!s_Results.TryGetValue(call.m_SteamAPICall, out result))
				return false;
			s_Results.Remove(call.m_SteamAPICall);
			return true;
		}
	}

	/// <summary>Hands the result of one asked-for call to its handler.</summary>
	public sealed class CallResult<T> where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				m_Func = func;
			object result;
			if (SteamUserStats.TakeResult(hAPICall, out result) && result is T && m_Func != null)
				m_Func((T)result, false);
		}
	}

	/// <summary>
	/// A handler for one kind of event the platform sends (the overlay opening or closing). A
	/// handler of a destroyed object is dropped, as a destroyed object no longer listens.
	/// </summary>
	public sealed class Callback<T> where T : struct
	{
		public delegate void DispatchDelegate(T param);

		static readonly List<Callback<T>> s_Registered = new List<Callback<T>>();
		DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>();
			callback.m_Func = func;
			s_Registered.Add(callback);
			return callback;
		}

		public void Unregister()
		{
			s_Registered.Remove(this);
		}

		/// <summary>For the host: the platform sends the event to every registered handler, e.g. new GameOverlayActivated_t { m_bActive = 1 }.</summary>
		public static void Dispatch(T param)
		{
			s_Registered.RemoveAll(c => c.m_Func.Target is UnityEngine.Object o && o == null);
			foreach (Callback<T> callback in s_Registered.ToArray())
				callback.m_Func(param);
		}
	}
}

/// <summary>The game's link to the platform: Initialized is true while it runs (the host may set it false to play without it).</summary>
public class SteamManager : MonoBehaviour
{
	static bool s_Initialized = true;

	public static bool Initialized
	{
		get { return s_Initialized; }
		set { s_Initialized = value; }
	}
}
