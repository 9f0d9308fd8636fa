/*
 * Holds level guide configurations, each with its steps and NPC name, in a dictionary built from
 * an array.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

public class Steptype
{
    public int at;
    public int[] item;
    public bool savepoint;//是否为存档点，有就是存档点，true为存档点，false非存档点

    public string word;// 显现出现的文字
    public string extraword; //结束提示
    public int[][] hightpos;  //挂起点  
    public int[] handmove_startpos;//开始动作的坐标
    public string handmovedirection;//移动方向
    public string ActionType;//动作类型
    public bool needtarget;//是否需要挂起点
    public bool introduction;//是否介绍玩法
}

[fsObject]
public class LevelGuideConfig
{
    public int level;
    public Steptype[] steps;
    public string whichNpc;
}

public class LevelGuideConfigStore : Store
{
    public readonly Dictionary<int, LevelGuideConfig> data = new Dictionary<int, LevelGuideConfig>();

    public LevelGuideConfigStore(LevelGuideConfig[] arrayStore)
    {
        // Keys are 1-based array positions, not the guide's level field: an array of three guides
        // gets keys 1, 2 and 3, whatever their level values.
        int key = 1;
        foreach (LevelGuideConfig item in arrayStore) {
            data[key++] = item;
        }
    }
}
