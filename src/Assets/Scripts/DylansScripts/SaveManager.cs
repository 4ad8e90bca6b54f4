/*
 * Stores game progress in Unity PlayerPrefs as static helpers. It keeps the move count for each
 * level, a ten-entry high-score table, mode purchases and flags for whether gallery art has been
 * seen. Most keys start with SaveFile so that save slots stay apart, and MakeSureItsStarted turns
 * an unset slot of 0 into 1 before most keys are built. Level keys cover 6 worlds of 5 levels for
 * each of the two modes. Completion percent, check and star counts and world locks are all worked
 * out by scanning those keys, where only a positive value counts as beaten.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SaveManager : MonoBehaviour
{
    #region PROPERTIES

    /// <summary>
    /// Active save slot, used as the prefix of level, high-score and gallery keys. Zero is treated
    /// as unset.
    /// </summary>
    public static int SaveFile { get; set; }

    public enum PuzzleMode { Normal, A };

    public const int MAX_HIGHSCORES = 10;

    #endregion

    #region STATIC

    /// <summary>
    /// Mode used by the two-argument GetLevelKey. SetScore, GetScore, WorldIsLocked and
    /// AllLevelsFinished therefore act on whichever mode is current.
    /// </summary>
    public static PuzzleMode myMode;

    #endregion

    /// <summary>
    /// Purchase keys carry no slot prefix, so a purchase applies to every save slot, and only the
    /// key's presence matters. These mode methods do not call PlayerPrefs.Save.
    /// </summary>
    public static void PurchaseMode(PuzzleMode mode)
    {
        if (!PlayerPrefs.HasKey("HASMODE-" + mode))
        {
            PlayerPrefs.SetInt("HASMODE-" + mode, 1);
        }
    }

    public static bool ModePurchased(PuzzleMode mode)
    {
        return PlayerPrefs.HasKey("HASMODE-" + mode);
    }

    public static void RemovePurchaseMode()
    {
        PlayerPrefs.DeleteKey("HASMODE-" + PuzzleMode.A);
    }

    /// <summary> Clears the save file! </summary>
    public static void DeleteSave()
    {
        // Clears only the current slot: level keys for both modes, the high scores and gallery
        // indices 0 to 24. Mode purchases are kept.
        MakeSureItsStarted();
        string key = String.Empty;
        for (int w = 1; w <= 6; w++)
        {
            for (int l = 1; l <= 5; l++)
            {
                // Same formats as GetLevelKey. For example, slot 1, world 2, level 3 gives "1-2-3"
                // and "1A-2-3".
                key = SaveFile + "-" + w + "-" + l;

                PlayerPrefs.DeleteKey(key);

                key = SaveFile + "A-" + w + "-" + l;

                PlayerPrefs.DeleteKey(key);
            }
        }

        for (int r = 0; r < MAX_HIGHSCORES; r++)
        {
            if (PlayerPrefs.HasKey(SaveFile + "High" + r))
            {
                PlayerPrefs.DeleteKey(SaveFile + "High" + r);
            }
        }

        for (int r = 0; r < 25; r++)
        {
            if (PlayerPrefs.HasKey(GetGalleryKey(r)))
            {
                PlayerPrefs.DeleteKey(GetGalleryKey(r));
            }
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// In a gallery key, a missing key means locked, 0 means unlocked but not yet viewed and 1
    /// means viewed.
    /// </summary>
    public static bool HasUnseenArt()
    {
        for (int r = 0; r < 25; r++)
        {
            if (PlayerPrefs.HasKey(GetGalleryKey(r)) && PlayerPrefs.GetInt(GetGalleryKey(r)) == 0)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasSeenThisArt(int off)
    {
        if (PlayerPrefs.HasKey(GetGalleryKey(off)))
        {
            return PlayerPrefs.GetInt(GetGalleryKey(off)) == 1; 
        }
        // A missing key (locked art) counts as seen, so locked pictures are never flagged as new.
        return true;
    }

    public static void MarkArtAsSeen(int off)
    {
        // Only unlocked entries, which already have a key, can be marked. PlayerPrefs.Save is not
        // called here.
        if (PlayerPrefs.HasKey(GetGalleryKey(off)))
        {
            PlayerPrefs.SetInt(GetGalleryKey(off), 1);
        }
    }

    private static string GetGalleryKey(int off)
    {
        return SaveFile + "-Gallery-" + off;
    }

    /// <summary>
    /// Each image element's position in the gallery XML becomes its gallery index. An unlocked
    /// image that has no key yet gets a 0. Existing keys are never overwritten, so seen flags
    /// survive. Convert.ToInt32 throws on non-numeric locktype or locknumber text.
    /// </summary>
    public static void CheckSeenArt()
    {
        Debug.Log("Checking what art has been seen");
        //Do this in case of updates
        TextAsset galleryData = (TextAsset)Resources.Load("gallery");

        System.Xml.XmlDocument g = new System.Xml.XmlDocument();
        // With no resolver, loading the XML does not fetch external resources.
        g.XmlResolver = null;
        g.LoadXml(galleryData.text);

        System.Xml.XmlNodeList images = g.GetElementsByTagName("image");

        int counter = -1;

        foreach (System.Xml.XmlNode node in images)
        {
            counter++;

            System.Xml.XmlNodeList nodeValues = node.ChildNodes;
            Gallery_Data data = new Gallery_Data();
            foreach(System.Xml.XmlNode node2 in nodeValues)
            {
                if (node2.Name == "name")
                {
                    data.name = node2.InnerText;
                }
                else if (node2.Name == "locktype")
                {
                    data.locktype = (Gallery_Data.LockType)Convert.ToInt32(node2.InnerText);
                }
                else if (node2.Name == "locknumber")
                {
                    data.number = Convert.ToInt32(node2.InnerText);
                }
            }

            if (!PlayerPrefs.HasKey(GetGalleryKey(counter)))
            {
                Debug.Log("PlayerPrefs doesn't have the key " + GetGalleryKey(counter));
                if (!data.IsLocked())
                {
                    Debug.Log("---The Key isn't locked " + GetGalleryKey(counter));
                    PlayerPrefs.SetInt(GetGalleryKey(counter), 0);
                }
            }
            else
            {
                Debug.Log("PlayerPrefs has the key " + GetGalleryKey(counter));
            }
        }
    }

    /// <summary>
    /// Sets the LevelKey with the score given
    /// </summary>
    public static void SetScore(int world, int level, int myMoves)
    {
        MakeSureItsStarted();
        string key = GetLevelKey(world, level);

        int currentScore = 0;
        if (PlayerPrefs.HasKey(key))
        {
            currentScore = PlayerPrefs.GetInt(key);
        }

        // Lower positive move counts are better. A -1 is stored only when nothing or 0 is
        // recorded, and any positive value replaces 0 or -1. A smaller positive value replaces a
        // larger one. For example, with 12 stored: 9 replaces it, while 15 or -1 leave 12 in
        // place.
        if (myMoves == -1 && currentScore == 0)
        {
            PlayerPrefs.SetInt(key, myMoves);
        }
        else if (currentScore <= 0 && myMoves > 0)
        {
            PlayerPrefs.SetInt(key, myMoves);
        }
        else if (myMoves > 0 && myMoves < currentScore)
        {
            PlayerPrefs.SetInt(key, myMoves);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gets the player's score in that level.
    /// </summary>
    /// <returns>
    /// Returns 0 if there is no data telling us the player's score.
    /// </returns>
    public static int GetScore(int w, int l)
    {
        MakeSureItsStarted();
        string key = GetLevelKey(w, l);

        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return 0;
    }

    /// <summary>
    /// Gets the name of the level I want to save the score of!
    /// </summary>
    private static string GetLevelKey(int w,int l)
    {
        return GetLevelKey(w, l, myMode);
    }

    private static string GetLevelKey(int w, int l, PuzzleMode mode)
    {
        MakeSureItsStarted();
        if (mode == PuzzleMode.A)
        {
            return SaveFile + "A-" + w + "-" + l;
        }

        return SaveFile + "-" + w + "-" + l;
    }

    /// <summary>
    /// Checks Player Prefs to see if this world is locked!
    /// </summary>
    public static bool WorldIsLocked(int w)
    {
        // A world unlocks once its previous world's level 5 has a key with a nonzero value in the
        // current mode, so a stored -1 also unlocks it. For example, world 3 in Normal mode on
        // slot 1 checks "1-2-5".
        MakeSureItsStarted();
        if (w == 1)
            return false;

        string key = GetLevelKey(w - 1, 5);

        Debug.Log("Checking key: " + key);
        if (PlayerPrefs.HasKey(key))
        {
            Debug.Log("We have the key and it is " + PlayerPrefs.GetInt(key));
            if (PlayerPrefs.GetInt(key) == 0)
            {
                return true;
            }
        }
        else
        {
            Debug.Log("The world " + w + " is locked because there is no key");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Calculates how much of the game player has completed. We're just going to go
    /// through every possible scene, ignoring the different modes, and just see if there
    /// is a score there or not. That number divided by the total number is what we want!
    /// </summary>
    public static int CalculateLevelPercent()
    {
        MakeSureItsStarted();
        // 60 is 6 worlds × 5 levels × 2 modes. Integer division truncates, so 31 beaten levels
        // give 3100/60 = 51.
        int total = 60;
        int done = 0;
        string key = string.Empty;

        for (int w = 1; w <= 6; w++)
        {
            for (int l = 1; l <= 5; l++)
            {
                key = GetLevelKey(w, l, PuzzleMode.Normal);
                if (PlayerPrefs.HasKey(key))
                {
                    if (PlayerPrefs.GetInt(key) > 0)
                    {
                        done++;
                    }
                }

                key = GetLevelKey(w, l, PuzzleMode.A);
                if (PlayerPrefs.HasKey(key))
                {
                    if (PlayerPrefs.GetInt(key) > 0)
                    {
                        done++;
                    }
                }
            }
        }
        return 100 * done / total;
    }

    public static bool AllLevelsFinished()
    {
        MakeSureItsStarted();

        // Only the key's presence in the current mode is checked, so a stored -1 also counts as
        // finished.
        return PlayerPrefs.HasKey(GetLevelKey(6, 5));
    }

    /// <summary>
    /// Calculates the percentage of perfect levels completed. We use the Bestscore array
    /// to see if they've actually gotten that high an amount! 
    /// </summary>
    public static int CalculatePerfectPercent()
    {
        MakeSureItsStarted();
        int total = 60;
        int done = 0;

        string key = string.Empty;
        string ourkey = string.Empty;

        for (int w = 1; w <= 6; w++)
        {
            for (int l = 1; l <= 5; l++)
            {
                key = GetLevelKey(w, l, PuzzleMode.Normal);
                ourkey = w + "-" + l;
                
                // A level counts as perfect when its stored move count is positive and at most the
                // best score for that world and level, keyed "w-l". Mode A uses its own table.
                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0 && PlayerPrefs.GetInt(key) <= Global.BestScores[ourkey])
                {
                    done++;
                }

                key = GetLevelKey(w, l, PuzzleMode.A);
                ourkey = w + "-" + l;
                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0 && PlayerPrefs.GetInt(key) <= Global.BestScoresA[ourkey])
                {
                    done++;
                }
            }
        }
        return 100 * done / total;
    }

    public static int AddHighSmashScore(int score)
    {
        MakeSureItsStarted();
        // A score of 0, like a score below every entry, returns MAX_HIGHSCORES to signal that it
        // was not placed.
        if (score == 0)
        {
            return MAX_HIGHSCORES;
        }

        List<int> newOrder = GetSmashHighScores();

        int rank = MAX_HIGHSCORES;
        // Scanning from the bottom up leaves rank at the smallest index whose score is at or below
        // the new one, so the new score sits above equal scores. This relies on the table being
        // kept in descending order.
        for (int w = newOrder.Count - 1; w >=0; w--)
        {
            if (newOrder[w] <= score)
            {
                rank = w;
            }
        }

        for (int w = 0; w < MAX_HIGHSCORES; w++)
        {
            string key = SaveFile + "High" + w;
            if (w == rank)
            {
                PlayerPrefs.SetInt(key, score);
            }
            else if (w > rank)
            {
                // Entries below the new rank shift down by one, and the old last entry drops off.
                // For example, [50,40,30,…] with 40 becomes [50,40,40,30,…].
                PlayerPrefs.SetInt(key, newOrder[w - 1]);
            }
            else
            {
                PlayerPrefs.SetInt(key, newOrder[w]);
            }
        }

        PlayerPrefs.Save();

        return rank;
    }

    public static List<int> GetSmashHighScores()
    {
        MakeSureItsStarted();
        List<int> scores = new List<int>();

        for (int w = 0; w < MAX_HIGHSCORES; w++)
        {
            if (PlayerPrefs.HasKey(SaveFile + "High" + w))
            {
                scores.Add(PlayerPrefs.GetInt(SaveFile + "High" + w));
            }
        }

        // Padding with zeros to exactly MAX_HIGHSCORES lets AddHighSmashScore index newOrder[w -
        // 1] without going out of range.
        while (scores.Count < MAX_HIGHSCORES)
        {
            scores.Add(0);
        }

        return scores;
    }

    /// <summary>
    /// Counts levels beaten in either mode, up to 60, where beaten means a positive stored value.
    /// </summary>
    public static int GetCheckCount()
    {
        Debug.Log("Calling Get Check Count");

        MakeSureItsStarted();
        int count = 0;
        string key = string.Empty;
        
        //First we will check normal mode.
        for (int w = 1; w <= 6; w++)
        {
            for (int l = 1; l <= 5; l++)
            {
                key = GetLevelKey(w, l, PuzzleMode.Normal);

                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) >0)
                {
                    Debug.Log(key + " has been beaten");
                    count++;
                }

                key = GetLevelKey(w, l, PuzzleMode.A);

                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0)
                {
                    Debug.Log(key + " has been beaten");
                    count++;
                }
            }
        }

        PlayerPrefs.Save();

        return count;
    }

    /// <summary>
    /// Counts perfect levels using the same test as CalculatePerfectPercent, but returns the raw
    /// count.
    /// </summary>
    public static int GetStarCount()
    {
        Debug.Log("Calling Get Start Count");

        MakeSureItsStarted();
        int count = 0;
        string key = string.Empty;
        string ourKey = string.Empty;

        //First we will start with normal mode.
        for (int w = 1; w <= 6; w++)
        {
            for (int l = 1; l <= 5; l++)
            {
                ourKey = w + "-" + l;
                key = GetLevelKey(w, l, PuzzleMode.Normal);

                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0 && PlayerPrefs.GetInt(key) <= Global.BestScores[ourKey])
                {
                    Debug.Log(key + " is perfect");
                    count++;
                }

                key = GetLevelKey(w, l, PuzzleMode.A);

                if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0 && PlayerPrefs.GetInt(key) <= Global.BestScoresA[ourKey])
                {
                    Debug.Log(key + " is perfect");
                    count++;
                }
            }
        }
        return count;
    }

    public static int GetHighDemonScore()
    {
        MakeSureItsStarted();

        // Index 0 holds the top entry of the descending high-score table.
        if (PlayerPrefs.HasKey(SaveFile + "High0"))
            return PlayerPrefs.GetInt(SaveFile + "High0");
        else
            return 0;
    }

    private static void MakeSureItsStarted()
    {
        // Only 0 is changed, so slot 0 is never used for keys.
        if (SaveFile == 0)
        {
            SaveFile = 1;
        }
    }
}
