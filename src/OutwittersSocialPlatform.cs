/*
 * Implements Unity's ISocialPlatform for the game. Every instance shares one static local user,
 * which is created on first read of localUser and dropped again by Logout. Authentication and
 * friend loading are handed to the ILocalUser the caller passes in. The achievements screen is
 * shown through GooglePlayManager, and user lookups always answer with an empty array.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;

public class OutwittersSocialPlatform : ISocialPlatform {
    /// <summary>
    /// Static, so every platform instance hands out the same local user until Logout clears it.
    /// </summary>
    private static OutwittersLocalUser _localUser;

    public OutwittersSocialPlatform() {
    }

    /// <summary>
    /// The ids are ignored and the callback gets an empty array; a null callback is skipped.
    /// </summary>
    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
        if (callback != null) {
            callback(new List<IUserProfile>().ToArray());
        }
    }

    public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
        throw new NotImplementedException();
    }

    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
        throw new NotImplementedException();
    }

    public void LoadAchievements(Action<IAchievement[]> callback) {
        throw new NotImplementedException();
    }

    public IAchievement CreateAchievement() {
        throw new NotImplementedException();
    }

    public void ReportScore(long score, string board, Action<bool> callback) {
        throw new NotImplementedException();
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback) {
        throw new NotImplementedException();
    }

    public ILeaderboard CreateLeaderboard() {
        throw new NotImplementedException();
    }

    public void ShowAchievementsUI() {
        GooglePlayManager.instance.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Works on the user that is passed in, not on localUser, so it authenticates whichever
    /// ILocalUser the caller supplies.
    /// </summary>
    public void Authenticate(ILocalUser user, Action<bool> callback) {
        user.Authenticate(callback);
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback) {
        user.LoadFriends(callback);
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback) {
        throw new NotImplementedException();
    }

    public bool GetLoading(ILeaderboard board) {
        throw new NotImplementedException();
    }

    public ILocalUser localUser {
        get {
            if (_localUser == null) {
                _localUser = new OutwittersLocalUser();
            }
            return _localUser;
        }
    }

    /// <summary>
    /// Reading localUser creates a user first if none exists. That user is logged out and the
    /// static is cleared, so the next read of localUser builds a fresh one.
    /// </summary>
    public void Logout() {
        OutwittersLocalUser user = localUser as OutwittersLocalUser;
        user.Logout();
        _localUser = null;
    }
}
