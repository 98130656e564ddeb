/*
 * Builds form posts to server PHP scripts and shows an end-of-game summary window fed by them.
 * EvvivanForm gathers fields and files in hashtables. GetForm turns them into a WWWForm with a
 * "type" flag and an MD5 hash of the field values. Submit starts the request, and after it
 * finishes the Get* and OK helpers read the newline-separated reply. EvvivanGameSummary fills its
 * lists in Start, then awaits two such forms in sequence: the score submission and then the
 * leaderboard fetch, which needs the ID the first reply returns. OnGUI draws whatever has arrived
 * so far.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class EvvivanForm
{
  /* Helper class to assemble form data for submission to a PHP script on Evvivan Server.
     Formatted and structured in a similar way to UnityEngine.WWWForm and UnityEngine.WWW */

  public Hashtable variables;
  /// <summary>
  /// Binary attachments keyed by form field name; they are not part of the hashed payload.
  /// </summary>
  public Hashtable binaryData;
  /// <summary>
  /// Set by Submit; every reply reader goes through it, so Submit must be called before any of
  /// them, since this is null until then.
  /// </summary>
  public WWW www;

  public EvvivanForm(int dontUseDirectly)
  {
    variables = new Hashtable();
    binaryData = new Hashtable();
  }

  public void AddBinaryData(string key, byte[] bytes, string filename, string mimeType)
  {
    binaryData[key] = new EvvivanBinaryData( key,  bytes,  filename, mimeType);
  }

  public void AddField(string key, string value)
  {
    variables[key] = value;
  }

  public void AddField(string key, bool value)
  {
    // A bool is stored as a boxed int, 1 or 0, which is the only case GetForm's unencrypted branch
    // sends through the int overload.
    variables[key] = ((value) ? 1 : 0);
  }

  public void AddField(string key, int value)
  {
    // Ints are stored as invariant-culture strings, so GetForm sends them as strings rather than
    // ints.
    variables[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
  }

  public void AddField(string key, float value)
  {
    variables[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
  }

  /// <summary>
  /// Flattens the object's public fields into "key[field]" entries, e.g. key "p" and field hp
  /// become "p[hp]"; a null field becomes the text "NULL", a bool becomes 1 or 0, and an enum
  /// becomes its int value.
  /// </summary>
  public void AddObject(string key, System.Object obj)
  {
    Type objType = obj.GetType();
    System.Reflection.FieldInfo[] fields = objType.GetFields();
    foreach(System.Reflection.FieldInfo field in fields)
    {
      System.Object val;
      if (field.GetValue(obj) != null)
        val = field.GetValue(obj);
      else
        val = "NULL";

      if (val.GetType() == typeof(bool))
        val = ((((bool)(val))) ? 1 : 0);

      if (val.GetType().BaseType == typeof(Enum))
      {
        val = ((int)(val));
      }
      this.AddField(string.Format("{0}[{1}]", key, field.Name), Helpers.GenericToString(val));
    }
  }

  /// <summary>
  /// The hash covers field values only, concatenated in the hashtable's enumeration order, which is
  /// also the order the fields are added to the form.
  /// </summary>
  public WWWForm GetForm()
  {
    WWWForm form = new WWWForm();
    //Generate payload hash
    string payload = string.Empty;
    foreach(string k in variables.Keys)
    {
      payload += variables[k];
      // With encryption on, every value, including the reserved ones below, goes through TextFlip
      // as a string.
      if (Evvivan.encrypt)
      {
        form.AddField(k, Evvivan.TextFlip(Helpers.GenericToString(variables[k])));
      }
      else
      {
        if (variables[k] is int)
          form.AddField(k, (int)variables[k]);
        else
          form.AddField(k, (string)variables[k]);
      }
    }
    // Tells the server which encoding was used: 2 for flipped values, 1 for plain.
    form.AddField("type", (Evvivan.encrypt ? 2 : 1));
    // The value posted as "systime" is the MD5 of the concatenated values plus a fixed suffix, not
    // a time.
    form.AddField("systime", Helpers.Md5Sum(string.Empty + payload + "PAYLOAD_SALT_PLACEHOLDER"));
    foreach(string fieldName in binaryData.Keys)
    {
      EvvivanBinaryData data;
      data = ((EvvivanBinaryData)(binaryData[fieldName]));
      form.AddBinaryData(data.fieldName, data.bytes, data.fileName, data.mimeType);
    }
    // The count field is added only when there is at least one attachment.
    if (binaryData.Count > 0)
      form.AddField("binaryDataCount", binaryData.Count);
    return form;
  }

  public WWW Submit(string script)
  {
    // Yielding the returned WWW in a coroutine waits for the reply, which is how the summary's
    // coroutines use it.
    www = new WWW(Evvivan.GetBackURL(script + ".php"), this.GetForm());
    return www;
  }

  public string GetData()
  {
    // A pending or failed request yields an empty string rather than an exception, so callers see
    // an empty first line.
    if (!www.isDone)
    {
      Debug.LogWarning("Tried to do GetData() on EvvivanForm before submission.");
      return string.Empty;
    }
    if (www.error != null)
    {
      Debug.LogWarning("Tried to do GetData() on errored EvvivanForm");
      return string.Empty;
    }
    return Evvivan.TextRead(www.data);
  }

  public string[] GetLines()
  {
    // Each call rereads and resplits the whole reply; an empty reply gives one empty line.
    return GetData().Split("\n"[0]);
  }

  /// <summary>
  /// Returns -1 both on parse failure and for a missing line, since GetLine then gives an empty
  /// string, so -1 cannot be told apart from a real -1 value.
  /// </summary>
  public int GetLineAsInt(int lineNumber)
  {
    int result = -1;
    string line = GetLine(lineNumber);
    try
    {
      result = int.Parse(line, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
    }
    catch (Exception)
    {
      result = -1;
      Debug.LogWarning("Int parse error on: " + line);
    }
    return result;
  }

  public float GetLineAsFloat(int lineNumber)
  {
    float result = -1f;
    string line = GetLine(lineNumber);
    try
    {
      result = float.Parse(line, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
    }
    catch (Exception)
    {
      result = -1;
      Debug.LogWarning("Float parse error on: " + line);
    }
    return result;
  }

  public string GetLine(int lineNumber)
  {
    string[] lines = GetLines();
    if (lineNumber >= lines.Length)
    {
      Debug.LogWarning("Evvivan.GetLine() on non-existent line: " + lineNumber);
      return string.Empty;
    }
    return lines[lineNumber];
  }

  /// <summary>
  /// Only an exact "1" first line counts as success; an empty or pending reply gives false.
  /// </summary>
  public bool OK()
  {
    if (GetLines()[0] == "1")
      return true;
    return false;
  }

  /// <summary>
  /// Only an exact "-1" counts; any other first line makes both OK and NotOK false.
  /// </summary>
  public bool NotOK()
  {
    if (GetLines()[0] == "-1")
      return true;
    return false;
  }

  /// <summary>
  /// Takes the message from the line after the status line, with a fallback when it is missing or
  /// empty.
  /// </summary>
  public string Error()
  {
    string msg = GetLine(1);
    if (!string.IsNullOrEmpty(msg))
      return msg;
    return "Generic error.";
  }

  /// <summary>
  /// Logs the fields before hashing and, once the request is done, both the raw and the TextFlip'd
  /// reply.
  /// </summary>
  public void DebugInfo()
  {
    string toPrint = string.Empty;
    toPrint += "VARIABLES\n";
    foreach(DictionaryEntry entry in variables)
    {
      toPrint += entry.Key + " : " + entry.Value + "\n";        
    }
    if ((www != null) && www.isDone)
    {
      toPrint += "RESPONSE:\n" + www.data;
      toPrint += "FLIPPED:\n" + Evvivan.TextFlip(www.data);
    }
    Debug.Log(toPrint);
  }
}

[System.Serializable]
[AddComponentMenu("Evvivan/Evvivan Game Summary")]
public class EvvivanGameSummary : MonoBehaviour
{
  public string notesText;
  /// <summary>
  /// The window area used by OnGUI, a 600 by 530 rectangle from Helpers.RectCentered.
  /// </summary>
  public Rect size;
  private ScoreDisplayList scoreList;
  private ScoreDisplayList bonusList;
  private DataRecord[] stats;
  private DataEvvivanLeaderboardEntry[] leaderboardEntries;
  private int rankToday;
  private int rankAllTime;
  private int leaderboardID;
  /// <summary>
  /// 0 while loading, 1 once entries are parsed, -1 after a failed fetch; OnGUI picks what to draw
  /// from it.
  /// </summary>
  private int leaderboardStatus;
  private Vector2 scoreThumb;
  private Vector2 bonusThumb;
  private Vector2 statsThumb;
  private Vector2 notesThumb;

  public EvvivanGameSummary()
  {
    size = Helpers.RectCentered(600, 530);
    rankToday = 0;
    rankAllTime = 0;
    leaderboardID = 0;
    leaderboardStatus = 0;
  }

  /// <summary>
  /// Creates a new GameObject holding the summary; Unity then runs Start and OnGUI on it.
  /// </summary>
  public static EvvivanGameSummary Show(string notes)
  {
    GameObject go = new GameObject("Evvivan Summary");
    EvvivanGameSummary gameSummary;
    gameSummary = ((EvvivanGameSummary)(go.AddComponent(typeof(EvvivanGameSummary))));
    gameSummary.notesText = notes;
    return gameSummary;
  }

  public static void Show()
  {
    Show(string.Empty);
  }

  public IEnumerator Start()
  {
    //Organize the data for display
    scoreList = ScoreKeeper.instance.scoresGame.GetTypesDisplay(0);
    scoreList.SortByValue();
    bonusList = ScoreKeeper.instance.scoresGame.GetVariantsDisplay("bonus", 0);
    bonusList.Shuffle();
    UnityScript.Lang.Array recordList;
    recordList = new UnityScript.Lang.Array(RecordKeeper.instance.records);
    Helpers.ShuffleArray(recordList);
    UnityScript.Lang.Array statResults;
    statResults = new UnityScript.Lang.Array();
    // Records with a positive value are listed first, all of them, in shuffled order.
    foreach(DataRecord record in recordList)
    {
      if (record.GetValue() > 0)
      {
        statResults.Add(record);
      }
    }
    // Zero-valued records then fill up to 8 entries, e.g. 3 positive and 10 zero gives 3 plus 5;
    // with 8 or more positive none are added, and negative values never appear.
    foreach(DataRecord record in recordList)
    {
      if ((record.GetValue() == 0) && (statResults.length < 8))
      {
        statResults.Add(record);
      }
    }
    stats = ((DataRecord[])(statResults.ToBuiltin(typeof(DataRecord))));
    // The submission runs first because GetLeaderboard sends the leaderboardID its reply sets.
    yield return StartCoroutine(SubmitLeaderboard());
    yield return StartCoroutine(GetLeaderboard());
    if (Evvivan.instance.profile.guest)
      EvvivanLogin.Nag();
  }

  public void OnGUI()
  {
    GUI.skin = Evvivan.instance.evvivanSkin;
    GUI.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
    GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "blackoutbutton");
    GUI.color = Color.white;
    GUILayout.BeginArea(size, "Game Summary:", "summary_window");
    GUILayout.BeginHorizontal();
    GUILayout.BeginVertical();
    GUILayout.BeginHorizontal();
    GUILayout.BeginVertical();
    GUIScoreBlock();
    // The bonus section is dropped when there are no bonus entries.
    if (bonusList.displays.Length > 0)
      GUIBonusBlock();
    GUIStatsBlock();
    GUILayout.EndVertical();
    GUILayout.FlexibleSpace();
    GUILayout.BeginVertical();
    GUIRankBlock();
    GUILeaderboardBlock();
    GUILayout.EndVertical();
    GUILayout.EndHorizontal();
    if (notesText != string.Empty)
    {
      GUILayout.BeginVertical("summary_note_text");
      notesThumb = GUILayout.BeginScrollView(notesThumb);
      GUILayout.Label(notesText);
      GUILayout.EndScrollView();
      GUILayout.EndVertical();
    }
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Play Again", "summary_button"))
    {
      Global.instance.FlowGame();
    }
    GUILayout.FlexibleSpace();
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Back to Title", "summary_button"))
    {
      Global.instance.FlowTitle();
    }
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    GUILayout.EndVertical();
    GUILayout.EndHorizontal();
    GUILayout.EndArea();
    // Buttons and labels built from GUIContent carry a tooltip text, shown here as a 300 by 30
    // label centred above the mouse.
    if (GUI.tooltip != string.Empty)
    {
      float xpos = Input.mousePosition.x;
      // Input.mousePosition counts y from the bottom, while GUI counts from the top.
      float ypos = Screen.height - Input.mousePosition.y;
      GUI.Label(new Rect(xpos - 150, ypos - 30, 300, 30), GUI.tooltip, "tooltip");
    }
  }

  public void GUIScoreBlock()
  {
    GUILayout.BeginVertical("summary_section");
    GUISectionHeading("Score:  " + string.Format("{0:#,0}", scoreList.total));
    scoreThumb = GUILayout.BeginScrollView(scoreThumb);
    foreach(ScoreDisplay display in scoreList.displays)
    {
      GUILayout.BeginHorizontal();
      // A button's return value is ignored; the button serves as a hover target for the tooltip.
      GUILayout.Button(new GUIContent(display.score, display.text), "summary_line_value");
      GUILayout.Button(new GUIContent(display.name, display.text), "summary_line_label");
      GUILayout.EndHorizontal();
    }
    GUILayout.EndScrollView();
    GUILayout.EndVertical();
  }

  public void GUIBonusBlock()
  {
    GUILayout.BeginVertical("summary_section");
    GUISectionHeading("Bonuses:  " + string.Format("{0:#,0}", bonusList.total));
    bonusThumb = GUILayout.BeginScrollView(bonusThumb);
    foreach(ScoreDisplay display in bonusList.displays)
    {
      GUILayout.BeginHorizontal();
      GUILayout.Button(new GUIContent(display.score, display.text), "summary_line_value");
      GUILayout.Button(new GUIContent(display.name, display.text), "summary_line_label");
      GUILayout.EndHorizontal();
    }
    GUILayout.EndScrollView();
    GUILayout.EndVertical();
  }

  public void GUIStatsBlock()
  {
    GUILayout.BeginVertical("summary_section_expand");
    GUISectionHeading("Stats:");
    statsThumb = GUILayout.BeginScrollView(statsThumb);
    foreach(DataRecord stat in stats)
    {
      GUILayout.BeginHorizontal();
      GUILayout.Label(stat.GetString(EnumRecordScope.Game), "summary_line_value");
      GUILayout.Label(stat.name, "summary_line_label");
      GUILayout.EndHorizontal();
    }
    GUILayout.EndScrollView();
    GUILayout.EndVertical();
  }

  public void GUIRankBlock()
  {
    GUILayout.BeginVertical("summary_section");
    GUISectionHeading("Ranking:");
    GUILayout.BeginHorizontal();
    GUILayout.Label(rankToday + Helpers.OrdinalSuffix(rankToday), "summary_line_value");
    GUILayout.Label("Today", "summary_line_label");
    GUILayout.EndHorizontal();
    GUILayout.BeginHorizontal();
    GUILayout.Label(rankAllTime + Helpers.OrdinalSuffix(rankAllTime), "summary_line_value");
    GUILayout.Label("All-Time", "summary_line_label");
    GUILayout.EndHorizontal();
    GUILayout.EndVertical();
  }

  public void GUILeaderboardBlock()
  {
    GUILayout.BeginVertical("summary_section_expand");
    GUISectionHeading("Leaderboard:");
    if (leaderboardStatus == 1)
    {
      foreach(DataEvvivanLeaderboardEntry entry in leaderboardEntries)
      {
        bool you;
        string style;
        // The player's own row gets "_me" style variants and the profile name instead of the
        // server's name.
        you = leaderboardID == entry.id;
        style = ((!you) ? string.Empty : "_me");
        GUILayout.BeginHorizontal();
        GUILayout.Label(entry.rank, "summary_line_value" + style);
        GUILayout.Label(entry.score, "summary_line_score" + style);
        GUILayout.Label(((!you) ? entry.name : Evvivan.instance.profile.name), "summary_line_label" + style);
        GUILayout.EndHorizontal();
      }
    }
    else if (leaderboardStatus == 0)
      GUILayout.Label("Loading...");
    else
      GUILayout.Label("Connection error. Sorry!");
    GUILayout.EndVertical();
  }

  public void GUISectionHeading(string text)
  {
    GUILayout.BeginHorizontal();
    GUILayout.Label(string.Empty, "labelbullet");
    GUILayout.Label(text, "summary_section_header");
    GUILayout.EndHorizontal();
  }

  public IEnumerator SubmitLeaderboard()
  {
    EvvivanForm form;
    form = Evvivan.GetForm();
    form.AddField("score", ScoreKeeper.instance.scoresGame.GetTotalSafe());
    form.AddField("records", RecordKeeper.instance.SerializeRecords());
    yield return form.Submit("any_new_leaderboard");
    // Reply lines: 1 today's rank, 2 all-time rank, 3 the leaderboard ID; on failure all three
    // become -1 and that -1 ID is still sent by GetLeaderboard.
    if (form.OK())
    {
      rankToday = form.GetLineAsInt(1);
      rankAllTime = form.GetLineAsInt(2);
      leaderboardID = form.GetLineAsInt(3);
    }
    else
    {
      rankToday = -1;
      rankAllTime = -1;
      leaderboardID = -1;
    }
  }

  public IEnumerator GetLeaderboard()
  {
    EvvivanForm form;
    string[] lines;
    UnityScript.Lang.Array list;
    string line;
    string[] fields;
    DataEvvivanLeaderboardEntry entry;
    form = Evvivan.GetForm();
    form.AddField("leaderboardid", leaderboardID);
    yield return form.Submit("any_get_leaderboard");
    //Wrap it up
    if (ScoreKeeper.instance)
      ScoreKeeper.instance.SendLevelLog();
    if (form.OK())
    {
      leaderboardStatus = 1;
      lines = form.GetLines();
      list = new UnityScript.Lang.Array();
      for (int i = 0, i_max = lines.Length; i < i_max; i += 1)
      {
        line = lines[i];
        fields = line.Split("\t"[0]);
        // Only lines with exactly four tab-separated fields (id, rank, name, score) become
        // entries, so the one-field status line is skipped.
        if (fields.Length == 4)
        {
          entry = new DataEvvivanLeaderboardEntry();
          entry.id  = Helpers.ParseInt(fields[0]);
          entry.rank  = fields[1];
          entry.name  = fields[2];
          entry.score  = fields[3];
          list.Add(entry);
        }
      }
      leaderboardEntries = ((DataEvvivanLeaderboardEntry[])(list.ToBuiltin(typeof(DataEvvivanLeaderboardEntry))));
    }
    else
    {
      leaderboardStatus = -1;
    }
  }
}
