/*
 * Turns the event-based PlayGameServices calls into requests that each get their own callback. It
 * keeps a queue per kind of request and matches each success or failure event from GPGManager to
 * the request at the head of that queue. Score reports, achievement unlocks and achievement
 * increments go out one at a time: the head is sent, it stays queued until its event arrives, and
 * then its callback runs, it is dequeued and the next one is sent. Score loads take the request
 * off the queue when it is sent and hold it in currentLoadScoresRequest, with isLoadingScores
 * marking that a load is running. Authenticate and sign-out requests are batched instead: only the
 * first waiting caller starts the platform call, and the result is then handed to every queued
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class GPGManagerAdaptor
{
    /// <summary>
    /// The head of this queue is the report in flight, and entries behind it wait for it to finish.
    /// </summary>
    private readonly Queue<ReportScoreParameters> reportScoreRequests;
    /// <summary>
    /// This queue holds only loads that are still waiting; the load in flight has already been
    /// dequeued into currentLoadScoresRequest.
    /// </summary>
    private readonly Queue<LoadScoresForLeaderboardParameters> loadScoresRequests;
    private readonly Queue<UnlockAchievementParameters> unlockAchievementRequests;
    private readonly Queue<IncrementAchievementParameters> incrementAchievementRequests;
    /// <summary>
    /// Holds the callbacks gathered while one authentication is pending; all of them receive the
    /// same result.
    /// </summary>
    private readonly Queue<Action<bool>> authenticateRequests;
    private readonly Queue<Action> signOutRequests;

    /// <summary>
    /// Set by LoadNextScores and cleared only when a result event finds the queue empty, so it
    /// covers the whole chain of queued loads.
    /// </summary>
    private bool isLoadingScores;
    private LoadScoresForLeaderboardParameters currentLoadScoresRequest;

    public GPGManagerAdaptor()
    {
        this.reportScoreRequests = new Queue<ReportScoreParameters>();
        this.unlockAchievementRequests = new Queue<UnlockAchievementParameters>();
        this.incrementAchievementRequests = new Queue<IncrementAchievementParameters>();
        this.authenticateRequests = new Queue<Action<bool>>();
        this.signOutRequests = new Queue<Action>();
        this.loadScoresRequests = new Queue<LoadScoresForLeaderboardParameters>();

        this.isLoadingScores = false;
        this.currentLoadScoresRequest = null;

        // These handlers subscribe to static events and act on the head of the matching queue. The
        // leaderboard or achievement id that comes with an event is never compared with the queued
        // request.
        GPGManager.submitScoreSucceededEvent += HandleSubmitScoreSucceededEvent;
        GPGManager.submitScoreFailedEvent += HandleSubmitScoreFailedEvent;

        GPGManager.loadScoresSucceededEvent += HandleLoadScoresSucceededEvent;
        GPGManager.loadScoresFailedEvent += HandleLoadScoresFailedEvent;

        GPGManager.unlockAchievementSucceededEvent += HandleUnlockAchievementSucceededEvent;
        GPGManager.unlockAchievementFailedEvent += HandleUnlockAchievementFailedEvent;

        GPGManager.incrementAchievementSucceededEvent += HandleIncrementAchievementSucceededEvent;
        GPGManager.incrementAchievementFailedEvent += HandleIncrementAchievementFailedEvent;

        GPGManager.authenticationSucceededEvent += HandleAuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += HandleAuthenticationFailedEvent;
    }

    public void ReportScore(string leaderboardID, long score, Action<bool> callback)
    {
        this.reportScoreRequests.Enqueue(new ReportScoreParameters(leaderboardID, score, callback));

        // A count of 1 means the queue was empty before this enqueue, so nothing is in flight and
        // this report must be sent now. With a higher count, the success or failure handler sends
        // it later; three quick calls send one report at once and the other two follow one per
        // completion event.
        if (this.reportScoreRequests.Count == 1)
        {
            SubmitNextScore();
        }
    }

    private void SubmitNextScore()
    {
        // Peek rather than dequeue: the request stays at the head until its event is handled, which
        // keeps the count above zero and blocks new submissions.
        ReportScoreParameters parameters = this.reportScoreRequests.Peek();
        PlayGameServices.submitScore(parameters.leaderboardID, parameters.score);
    }

    private void HandleSubmitScoreSucceededEvent(string leaderboardID, Dictionary<string, object> scoreReport)
    {
        // The event's leaderboard id is not checked; the head of the queue is assumed to be the
        // request that finished. It stays at the head while its callback runs, so a request made
        // from the callback waits behind it and is sent once, below.
        ReportScoreParameters parameters = this.reportScoreRequests.Peek();
        parameters.callback(true);
        this.reportScoreRequests.Dequeue();

        if (this.reportScoreRequests.Count > 0)
        {
            SubmitNextScore();
        }
    }

    private void HandleSubmitScoreFailedEvent(string leaderboardID, string error)
    {
        // The failure path does the same as the success path apart from passing false, so one
        // failed report still lets the rest of the queue drain.
        ReportScoreParameters parameters = this.reportScoreRequests.Peek();
        parameters.callback(false);
        this.reportScoreRequests.Dequeue();

        if (this.reportScoreRequests.Count > 0)
        {
            SubmitNextScore();
        }
    }

    public void LoadScoresForLeaderboard(string leaderboardID, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow, Action<IList<GPGScore>> callback)
    {
        this.loadScoresRequests.Enqueue(new LoadScoresForLeaderboardParameters(leaderboardID, timeScope, isSocial, personalWindow, callback));

        // The flag is used rather than Count because the running request has already left the
        // queue, so an empty queue can still mean a load is in flight.
        if (!this.isLoadingScores)
        {
            LoadNextScores();
        }
    }

    private void LoadNextScores()
    {
        this.isLoadingScores = true;
        // The request is dequeued here, which is why the result handlers read
        // currentLoadScoresRequest rather than peeking at the queue.
        this.currentLoadScoresRequest = this.loadScoresRequests.Dequeue();
        PlayGameServices.loadScoresForLeaderboard(this.currentLoadScoresRequest.leaderboardID, this.currentLoadScoresRequest.timeScope, this.currentLoadScoresRequest.isSocial, this.currentLoadScoresRequest.personalWindow);
    }

    private void HandleLoadScoresSucceededEvent(List<GPGScore> scores)
    {
        // Note: Make sure the newest scores come first.
        if (scores != null)
        {
            // The comparison is reversed (y against x), so the sort is descending by
            // writeTimestamp; timestamps 10, 30, 20 come out as 30, 20, 10. A null list is passed
            // to the callback as it is.
            scores.Sort((x, y) => y.writeTimestamp.CompareTo(x.writeTimestamp));
        }
        
        // The callback runs while isLoadingScores is still true. A load requested from inside it
        // is only enqueued, and the else branch below then sends it.
        this.currentLoadScoresRequest.callback(scores);
        
        if (this.loadScoresRequests.Count == 0)
        {
            this.isLoadingScores = false;
            this.currentLoadScoresRequest = null;
        }
        else
        {
            LoadNextScores();
        }
    }

    private void HandleLoadScoresFailedEvent(string leaderboardId, string reason)
    {
        // Failure reaches the caller as a null list rather than an empty one, so callers can tell
        // a failed load from an empty leaderboard.
        this.currentLoadScoresRequest.callback(null);

        if (this.loadScoresRequests.Count == 0)
        {
            this.isLoadingScores = false;
            this.currentLoadScoresRequest = null;
        }
        else
        {
            LoadNextScores();
        }
    }

    public void UnlockAchievement(string achievementId, Action<bool> callback)
    {
        this.unlockAchievementRequests.Enqueue(new UnlockAchievementParameters(achievementId, callback));

        // The count test works as it does for score reports: only an unlock made on an empty queue
        // is sent at once.
        if (this.unlockAchievementRequests.Count == 1)
        {
            UnlockNextAchievement();
        }
    }

    private void UnlockNextAchievement()
    {
        UnlockAchievementParameters parameters = this.unlockAchievementRequests.Peek();
        PlayGameServices.unlockAchievement(parameters.achievementId, true);
    }

    private void HandleUnlockAchievementSucceededEvent(string achievementId, bool newUnlock)
    {
        UnlockAchievementParameters parameters = this.unlockAchievementRequests.Peek();
        parameters.callback(true);
        this.unlockAchievementRequests.Dequeue();

        if (this.unlockAchievementRequests.Count > 0)
        {
            UnlockNextAchievement();
        }
    }

    private void HandleUnlockAchievementFailedEvent(string achievementId, string error)
    {
        // The error is only logged here; the caller still receives only false.
        Debug.Log("Unlock of " + achievementId + " failed. Reason: " + error);

        UnlockAchievementParameters parameters = this.unlockAchievementRequests.Peek();
        parameters.callback(false);
        this.unlockAchievementRequests.Dequeue();

        if (this.unlockAchievementRequests.Count > 0)
        {
            UnlockNextAchievement();
        }
    }

    public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
    {
        this.incrementAchievementRequests.Enqueue(new IncrementAchievementParameters(achievementId, steps, callback));

        // Increments are serialized the same way, so each queued step count is sent in its own
        // call, in order.
        if (this.incrementAchievementRequests.Count == 1)
        {
            IncrementNextAchievement();
        }
    }
    
    private void IncrementNextAchievement()
    {
        IncrementAchievementParameters parameters = this.incrementAchievementRequests.Peek();
        PlayGameServices.incrementAchievement(parameters.achievementId, parameters.steps);
    }
    
    private void HandleIncrementAchievementSucceededEvent(string achievementId, bool newUnlock)
    {
        IncrementAchievementParameters parameters = this.incrementAchievementRequests.Peek();
        parameters.callback(true);
        this.incrementAchievementRequests.Dequeue();

        if (this.incrementAchievementRequests.Count > 0)
        {
            IncrementNextAchievement();
        }
    }
    
    private void HandleIncrementAchievementFailedEvent(string achievementId, string error)
    {
        // A failure whose trimmed error text equals exactly this string is reported to the caller
        // as success; any other error is logged and reported as false. In both cases the request
        // is then dequeued and the next one sent.
        if (error.Trim() == "Network or unknown error: 5")
        {
            // Treat it as a success
            this.incrementAchievementRequests.Peek().callback(true);
        }
        else
        {
            Debug.Log("Increment of " + achievementId + " failed. Reason: " + error);

            IncrementAchievementParameters parameters = this.incrementAchievementRequests.Peek();
            parameters.callback(false);
        }
        this.incrementAchievementRequests.Dequeue();
        
        if (this.incrementAchievementRequests.Count > 0)
        {
            IncrementNextAchievement();
        }
    }

    public void Authenticate(Action<bool> callback)
    {
        this.authenticateRequests.Enqueue(callback);

        // Only the caller that finds the queue empty starts authentication; callers arriving while
        // it is pending just wait for the same result.
        if (this.authenticateRequests.Count == 1)
        {
            PlayGameServices.authenticate();
        }
    }

    private void HandleAuthenticationSucceededEvent(string message)
    {
        // Every pending callback is drained with one result. The event also fires for sign-ins
        // that this class did not start; with an empty queue the loop does nothing.
        while (this.authenticateRequests.Count > 0)
        {
            Action<bool> callback = this.authenticateRequests.Dequeue();
            callback(true);
        }
    }

    private void HandleAuthenticationFailedEvent(string error)
    {
        Debug.Log("Authentication failed. Reason: " + error);

        while (this.authenticateRequests.Count > 0)
        {
            Action<bool> callback = this.authenticateRequests.Dequeue();
            callback(false);
        }
    }

    public void SignOut(Action callback)
    {
        this.signOutRequests.Enqueue(callback);

        // HandleUserSignedOutEvent drains the queue before this method returns, so the queue is
        // normally empty on entry and each call reaches signOut.
        if (this.signOutRequests.Count == 1)
        {
            PlayGameServices.signOut();

            // Nothing is received, so fake the call here.
            HandleUserSignedOutEvent();
        }
    }

    private void HandleUserSignedOutEvent()
    {
        while (this.signOutRequests.Count > 0)
        {
            Action callback = this.signOutRequests.Dequeue();
            callback();
        }
    }

    /// <summary>
    /// Holds one queued score report together with the callback that receives its outcome.
    /// </summary>
    private sealed class ReportScoreParameters
    {
        public readonly string leaderboardID;
        public readonly long score;
        public readonly Action<bool> callback;

        public ReportScoreParameters(string leaderboardID, long score, Action<bool> callback)
        {
            this.leaderboardID = leaderboardID;
            this.score = score;
            this.callback = callback;
        }
    }

    /// <summary>
    /// Holds the arguments of one queued score load and the callback that receives the scores, or
    /// null on failure.
    /// </summary>
    private sealed class LoadScoresForLeaderboardParameters
    {
        public readonly string leaderboardID;
        public readonly GPGLeaderboardTimeScope timeScope;
        public readonly bool isSocial;
        public readonly bool personalWindow;
        public readonly Action<IList<GPGScore>> callback;

        public LoadScoresForLeaderboardParameters(string leaderboardID, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow, Action<IList<GPGScore>> callback)
        {
            this.leaderboardID = leaderboardID;
            this.timeScope = timeScope;
            this.isSocial = isSocial;
            this.personalWindow = personalWindow;
            this.callback = callback;
        }
    }

    private sealed class UnlockAchievementParameters
    {
        public readonly string achievementId;
        public readonly Action<bool> callback;

        public UnlockAchievementParameters(string achievementId, Action<bool> callback)
        {
            this.achievementId = achievementId;
            this.callback = callback;
        }
    }

    private sealed class IncrementAchievementParameters
    {
        public readonly string achievementId;
        public readonly int steps;
        public readonly Action<bool> callback;

        public IncrementAchievementParameters(string achievementId, int steps, Action<bool> callback)
        {
            this.achievementId = achievementId;
            this.steps = steps;
            this.callback = callback;
        }
    }

    private sealed class AuthenticateParameters
    {
        public readonly Action<bool> callback;

        public AuthenticateParameters(Action<bool> callback)
        {
            this.callback = callback;
        }
    }
}
