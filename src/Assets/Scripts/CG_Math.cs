using UnityEngine;

public class CG_Math {

    /// <summary>
    /// Increases or decreases a number, looping back around to max or min if it maxes out or goes below min
    /// </summary>
    /// <param name="numberIn"></param>
    /// <param name="increase"></param>
    /// <param name="minValue"></param>
    /// <param name="maxValue"></param>
    /// <returns></returns>
    public static int ChangeLoopingNumber(int numberIn, bool increase, int minValue, int maxValue) {
        if (minValue == maxValue) {
            return minValue;
        }
        if (minValue > maxValue) {
            Debug.LogError("ChangeLoopingNumber had a minValue greater than the maxValue!  Returning -1");
            return -1;
        }
        
        if (increase) {
            numberIn++;
            if (numberIn > maxValue) {
                return minValue;
            }
        }else {
            numberIn--;
            if (numberIn < minValue) {
                return maxValue;
            }
        }
        return numberIn;
    }
}
