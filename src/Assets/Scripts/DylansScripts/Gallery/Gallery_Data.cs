/*
 * Describes one gallery picture and its lock. locktype picks which SaveManager count is compared
 * with number, and IsLocked holds while that count is below number. LockPercent is count over
 * number, unclamped, so 15 of 10 gives 1.5.
 */
using UnityEngine;

public class Gallery_Data
{
    public enum LockType { None = 0, Check = 1, Star = 2, Demon = 3 };

    public string name;
    public LockType locktype;
    public int number;
    public string message;

    /// <summary> The player's count for this lock: levels beaten, perfect levels or the best Smash Demons score. </summary>
    private int GetCount()
    {
        switch (locktype)
        {
            case LockType.Check:
                return SaveManager.GetCheckCount();
            case LockType.Star:
                return SaveManager.GetStarCount();
            case LockType.Demon:
                return SaveManager.GetHighDemonScore();
        }
        // None falls through to number itself, so LockPercent gives exactly 1 for any positive
        // number.
        return number;
    }

    public bool IsLocked()
    {
        return locktype != LockType.None && GetCount() < number;
    }

    public float LockPercent()
    {
        if (number <= 0)
            return 1;

        return (float)GetCount() / number;
    }

    public override string ToString()
    {
        return name + " (" + locktype + " " + number + ")";
    }
}
