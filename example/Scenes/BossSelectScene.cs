// The "BossSelect" scene: UIBossLevels with one slot per boss level (lock view with the energy
// needed, open view, pass mark), the back button, the green-energy total, the guide's teacher
// template and parent, and the guide targets.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class BossSelectScene
{
    public const int Slots = 2;

    public static void Build()
    {
        var bosses = B.Add<UIBossLevels>(B.Go("UIBossLevels"));
        var go = bosses.gameObject;
        bosses.m_greenEnergyTx = B.Label(go, "GreenEnergy", "0");
        bosses.m_backBtn = B.DButton(go, "BackButton");
        bosses.m_levelBossList = new List<UIBossLevelItem>();
        for (int i = 0; i < Slots; i++) bosses.m_levelBossList.Add(Slot(go, "Boss" + (i + 1)));
        bosses.m_teacherPrefab = Templates.Teacher();
        bosses.m_teacherParent = B.Go("Guide").transform;

        // Guide targets by index: 0 the first boss level, 1 the energy total, 2 the back button.
        var targets = B.Add<TeacherObjectData>(B.Go("TeacherObjectData"));
        B.Set(targets, "m_teacherObjects", new List<Transform>
        {
            bosses.m_levelBossList[0].transform,
            bosses.m_greenEnergyTx.transform,
            bosses.m_backBtn.m_button.transform,
        });
    }

    static UIBossLevelItem Slot(GameObject parent, string name)
    {
        var slot = B.Make<UIBossLevelItem>(parent, name);
        var go = slot.gameObject;
        var locked = B.DImage(go, "Locked");
        var open = B.DImage(go, "Open");
        B.Set(slot, "m_lock", locked);
        B.Set(slot, "m_unlock", open);
        B.Set(slot, "m_lockLevelName", B.Label(locked.gameObject, "Name", ""));
        B.Set(slot, "m_needEnergy", B.Label(locked.gameObject, "EnergyNeeded", ""));
        B.Set(slot, "m_lessEnergyImage", B.DImage(locked.gameObject, "EnergyShort"));
        B.Set(slot, "m_enoughEnergyImage", B.DImage(locked.gameObject, "EnergyEnough"));
        B.Set(slot, "m_unlockLevelName", B.Label(open.gameObject, "Name", ""));
        B.Set(slot, "m_passImage", B.DImage(open.gameObject, "Passed"));
        B.Set(slot, "m_levelBtn", B.DButton(go, "Button"));
        return slot;
    }
}
