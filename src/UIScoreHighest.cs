/*
 * Shows the best score for the selected level. It is loaded from the player's level record at
 * Start and on each NewRoundGame, and raised live when UpdateHighScore receives a higher score.
 */
using UnityEngine;
using UnityEngine.UI;
using Daldanex.UI;
using Daldanex.Framework;

public class UIScoreHighest : MonoBehaviour {
   
    [SerializeField]
    Text m_highestScore;

    /// <summary>
    /// 最佳分数
    /// </summary>
    int m_bestScore;

	void Awake () {
        GameSystem.EventMgr.AddListener(GameEventType.NewRoundGame, OnEventCreateNewGame);
    }

    void Start()
    {
        SetLevelBestScore();
    }

    void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(GameEventType.NewRoundGame, OnEventCreateNewGame);
    }

    bool OnEventCreateNewGame(IEvent evt)
    {
        SetLevelBestScore();
        return false;
    }

    void SetLevelBestScore()
    {
        // Zeroing first means a level with no record shows 0.
        m_bestScore = 0; 
        int level = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
        ObjLevelRecord record = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(level);
        if (record != null)
        {
            m_bestScore = record.BestScore;
        }
        UpdateHighScore(m_bestScore);
    }

    public void UpdateHighScore(int score)
    {
        // Keeps the larger value, e.g. a best of 120 stays for 90 but becomes 150 for 150. Only
        // this field and the text change; the record is not written here.
        if (score > m_bestScore)
        {
            m_bestScore = score;
        }
        m_highestScore.text = m_bestScore.ToString();
    }
}
