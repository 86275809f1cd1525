using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved balance, the round settings read from PlayerPrefs, the result mapping and the roll.
/// </summary>
public class PlayerInfos {
    /// <summary>
    /// The balance, in k.
    /// </summary>
    public static long TOTAL_COIN;
    public static int LIMIT;
    public static int RULE;
    public static int[] Pair = new int[1];
    /// <summary>
    /// The symbol index for each rolled value 0..5; symbols, sprites bc_0..bc_5, dice faces and bet
    /// slots share one order, so each value maps to itself.
    /// </summary>
    public static List<int> ResultList = new List<int>();

    /// <summary>
    /// Saving 1 under LIMIT or RULE turns that rule of the round on; unset settings are 0.
    /// </summary>
    public static void init()
    {
        LIMIT = PlayerPrefs.GetInt("LIMIT", 0);
        RULE = PlayerPrefs.GetInt("RULE", 0);
        Pair[0] = PlayerPrefs.GetInt("Pair", 0);
    }
    public static void loadBalance()
    {
        TOTAL_COIN = long.Parse(PlayerPrefs.GetString("TOTAL_COIN", "1000"));
    }
    public static void saveBalance()
    {
        PlayerPrefs.SetString("TOTAL_COIN", string.Empty + TOTAL_COIN);
        PlayerPrefs.Save();
    }
    public static void calDistemp()
    {
        ResultList.Clear();
        for (int i = 0; i < 6; i++)
        {
            ResultList.Add(i);
        }
    }
    public static int getRandom()
    {
        return Random.Range(0, 6);
    }
}
