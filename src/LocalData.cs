/*
 * Serializable snapshot of the persisted GameData fields, written and read with BinaryFormatter by
 * GameDataManagerScript; names and defaults mirror GameData, so SetGameData and GetGameData copy
 * them one to one.
 */
using UnityEngine;

[System.Serializable]
public class LocalData
{
    public float totalTimeWasted=0f;
    public bool[] eggStatus=new bool[10];
    /// <summary>
    /// Same chapter shape as GameData; GetGameData replaces this default array.
    /// </summary>
    public int[][] chapterStars = new int[][] { new int[5], new int[17], new int[13], new int[15], new int[16], new int[20], new int[15], new int[11] };
    public bool[] chapterCompletionStatus=new bool[8];
    public bool allChaptersCompleteWithoutSkip = false;
    public bool allChaptersCompleteWithSkip = false;
    public bool firstRunOver=false;
    public int currentChapterNumber = -1;
    public int hintsAvailable = 0;
    public bool gotFreeStuffFromRose=false;
    public bool gotFreeStuffFromMrDeveloper=false;
    public bool gotFreeStuffFromDevils=false;
    public int currentThemeNumber = 0;
    public bool isMusicOn = true;
    public bool isSoundOn = true;
    public string fbID;
    public string soulReferenceNo;
    public int iterator42=0;
    public int iteratorNotSoFunnyOneLiners=0;
}
