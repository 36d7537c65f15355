// Stand-in for the analytics service (GameDataManager): plain replacement so the project's code runs
// here. Nothing is sent: each call prints "[analytics] ...".
using UnityEngine;

public class GameDataManager : UnitySingleton<GameDataManager>
{
    public void MissionBegin(string missionId) => Debug.Log("[analytics] mission begin " + missionId);
    public void MissionCompleted(string missionId) => Debug.Log("[analytics] mission completed " + missionId);
    public void MissionFailed(string missionId, string cause) => Debug.Log("[analytics] mission failed " + missionId + " " + cause);
    public void LuckyDraw(string item, int count) => Debug.Log("[analytics] lucky draw " + item + " x" + count);
}
