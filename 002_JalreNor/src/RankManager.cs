/*
 * Keeps a name-to-rank table for cards, mirrors each rank into CardLibrary, and saves the table to
 * CardRanks.txt in persistentDataPath. Initialization, run by the Singleton base when the instance
 * is first made, creates an empty file or loads the existing one. ApplyRank updates one card and
 * rewrites the whole file. Saved lines are "rank name" under a '#' header, and ranks equal to
 * DefaultRank are left out. SetUpDropDown fills a Dropdown with the .txt and .xray file names in
 * that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RankManager : Singleton<RankManager>
{
    public static readonly double DefaultRank = 50.0;
    public static readonly double MaxRank = 100.0;
    Dictionary<string, double> RankList;
    protected override void Initialization()
    {
        RankFileName = "CardRanks.txt";
        RankFilePath = Application.persistentDataPath + Path.DirectorySeparatorChar + RankFileName;
        if (!File.Exists(RankFilePath))
        {
            // Dispose closes the handle that File.Create returns, so the later File.WriteAllText
            // can open the file.
            File.Create(RankFilePath).Dispose();
            RankList = new Dictionary<string, double>();
        }
        else
        {
            LoadRankFile(RankFileName);
        }
    }
    public void ApplyRank(double newRank, string CardName)
    {
        CardLibrary.Instance.setRank(newRank, CardName);
        if (RankList.ContainsKey(CardName))
        {
            RankList[CardName] = newRank;
        }
        else
        {
            RankList.Add(CardName, newRank);
        }
        // Every change rewrites the full file rather than appending to it.
        SaveRanks();
    }
    public void SetUpDropDown(Dropdown RankDropDown)
    {
        RankDropDown.ClearOptions();
        DirectoryInfo dirInfo = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] Files = dirInfo.GetFiles();

        List<string> fileNames = new List<string>();
        foreach (FileInfo file in Files)
        {
            if (file.Extension.ToLower() == ".txt" || file.Extension.ToLower() == ".xray")
            {
                fileNames.Add(file.Name);
            }

        }

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        foreach(string s in fileNames)
        {
            options.Add(new Dropdown.OptionData(s));
        }
        RankDropDown.AddOptions(options);
        // Selects the first option; with no matching files the list is empty.
        RankDropDown.value = 0;
    }
    string RankFileName;
    string RankFilePath;
    /// <summary>
    /// Reads the ranks file of that name in persistentDataPath; ranks are still saved to CardRanks.txt.
    /// </summary>
    public void LoadRankFile(string fileName)
    {
        print("reading " + fileName);
        string RankText = File.ReadAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + fileName, System.Text.Encoding.UTF8);
        LoadRanks(RankText);
    }
    public void SaveRanks()
    {
        string rankFile = "#MtgXrayRanksFile" + Environment.NewLine;
        foreach (string name in RankList.Keys)
        {
            // Default ranks are skipped, so the file holds only cards whose rank was changed.
            if (RankList[name] != DefaultRank)
            {
                // Each line is the rank, one space, then the name, which is the form ParseRankText
                // splits on its first space, for example "72.5 Name".
                rankFile += RankList[name] + " " + name + Environment.NewLine;
            }
        }
        File.WriteAllText(RankFilePath, rankFile);
    }
    public void LoadRanks(string RankListText)
    {
        // Replaces the whole table, so ranks missing from the loaded text are dropped from
        // RankList and from the next save; CardLibrary entries for them are not reset here.
        RankList = ParseRankText(RankListText);
        foreach (string name in RankList.Keys)
        {
            CardLibrary.Instance.setRank(RankList[name], name);
        }
    }
    private Dictionary<string, double> ParseRankText(string rankText)
    {
        string[] lines = rankText.Split('\n');
        Dictionary<string, double> Ranks = new Dictionary<string, double>();
        foreach (string line in lines)
        {
            string parsedLine = System.Text.RegularExpressions.Regex.Replace(line, @"\t", " ").Trim();
            parsedLine = parsedLine.Replace("\r", string.Empty);
            // Skips lines under three characters and lines starting with '#', such as the header
            // SaveRanks writes; this test reads the raw line, before the tab and '\r' cleanup.
            if (line.Trim().Length < 3 || line[0] == '#')
            {
                continue;
            }
            string[] rankAndName = new string[2];
            // Splitting into at most two parts keeps spaces inside the card name.
            rankAndName = parsedLine.Split(" ".ToCharArray(), 2);
            double cardRank;
            if (!Double.TryParse(rankAndName[0], out cardRank))
            {
                Debug.LogError("Error: Rank value Cannot be Parsed");
            }
            else
            {
                // Dictionary.Add throws if the same name appears on two lines.
                Ranks.Add(rankAndName[1], cardRank);
            }
        }
        return Ranks;
    }
}
