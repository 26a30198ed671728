/*
 * Holds analytics hits that could not be sent, keyed by increasing numbers and capped at
 * maxHitCount, and serializes them through GAUtil after each change. One instance is created
 * lazily behind Singleton. WriteToFile adds and saves a hit; SuccessfulDispatch passes each stored
 * hit to a handler and saves only if any were removed.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class FileLog : Dictionary<long, List<string>>
{
	/// <summary>
	/// Once 200 entries are held, further hits are dropped with only a log line.
	/// </summary>
	private readonly int maxHitCount = 200;
	/// <summary>
	/// Starts at -1 and is pre-incremented, so the first key is 0.
	/// </summary>
	private long uniqueID = -1;

	private static FileLog instance = null;
	public static FileLog Singleton
	{
		get
		{
			if (instance == null)
				instance = new FileLog();

			return instance;
		}
		private set { instance = value; }
	}

    public delegate void SuccessfulHit(List<string> hit);

	public void WriteToFile(string hitType, EasyTracker.HitBuilder builder)
	{
		GA.DebugLog("Writing Failed Hit To File");

		if (Count >= maxHitCount)
		{
			GA.DebugLog("The File Is Full");
			return;
		}

        List<string> failedHit = GAUtil.BuildHit(hitType, GA.VERSION, GA.AppName, GA.AppVersion, builder.GetParameterList());

        try
        {
            // A built hit with fewer than two strings is not stored or saved.
            if (failedHit.Count < 2)
                return;

            Add(++uniqueID, failedHit);
            Save();

            GA.DebugLog("Hit Write Successful");
            GAUtil.WriteFile("PawnageData", failedHit);
        }
        catch (Exception e)
        {

            GA.DebugLog("The FileLog - Could not contruct failed hit. Error: " + e.Message);

            Debug.LogWarning("Data could not be stored. Possibly depleted device memory.");
        }

		GA.DebugLog("Dictionary Size " + this.Count);
	}

    public void SuccessfulDispatch(SuccessfulHit handler)
    {
        int successCount = Singleton.Keys.Count;

        // Iterates a copied list so the handler can remove entries from Singleton without breaking
        // the loop.
        foreach (KeyValuePair<long, List<string>> data in new List<KeyValuePair<long, List<string>>>(Singleton))
        {
            handler(data.Value);
        }

        if (successCount - Singleton.Keys.Count > 0)
        {
            Save();
        }
    }

    public void Save()
    {
        GA.DebugLog("Saving Unsent Data.");
        GAUtil.Serialize(Singleton);
    }

	public void Remove()
	{
		if (File.Exists(GAUtil.GA_DirectoryPath + "PawnageData.txt"))
		{
			GA.DebugLog("Deleting PawnageData.txt");
			File.Delete(GAUtil.GA_DirectoryPath + "PawnageData.txt");
		}
		else
		{
			GA.DebugLog("PawnageData.txt Doesn't Exist");
		}
	}
}
