using UnityEngine;

/// <summary>
/// The player's lives and each level's best stars, kept in PlayerPrefs.
/// </summary>
public class DataManager
{
    #region 变量
    private static DataManager instance;
    const string lifeKey = "lifeKey";
    const string starKey = "starKey";
    #endregion

    #region 方法
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 5 while nothing is stored yet.
    /// </summary>
    public int life
    {
        get { return PlayerPrefs.GetInt(lifeKey, 5); }
        set { PlayerPrefs.SetInt(lifeKey, value); }
    }

    public bool isHasLife
    {
        get { return life > 0; }
    }

    public void useLife()
    {
        life -= 1;
    }

    public void addLife(int value)
    {
        life += value;
    }

    /// <summary>
    /// 0 while the level was never won.
    /// </summary>
    public int getStar(int level)
    {
        return PlayerPrefs.GetInt(starKey + level, 0);
    }

    /// <summary>
    /// Only a better count is kept.
    /// </summary>
    public void setStar(int level, int star)
    {
        if (star > getStar(level))
        {
            PlayerPrefs.SetInt(starKey + level, star);
        }
    }
    #endregion
}
