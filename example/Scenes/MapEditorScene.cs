// The "MapEditor" scene: SetMapData with its input fields, buttons, counters, the grid and the
// EditCell template. The tables are loaded here, before SetMapData starts (it reads DICT_GARBAGE).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class MapEditorScene
{
    public static void Build()
    {
        GameTables.LoadAll();

        var editor = B.Add<SetMapData>(B.Go("SetMapData"));
        var root = editor.gameObject;
        editor.m_inputFieldRow = B.Make<InputField>(root, "m_inputFieldRow");
        editor.m_inputFieldColumn = B.Make<InputField>(root, "m_inputFieldColumn");
        editor.m_inputFieldNewFileName = B.Make<InputField>(root, "m_inputFieldNewFileName");
        editor.m_inputFieldExistFileName = B.Make<InputField>(root, "m_inputFieldExistFileName");
        editor.m_allCellNumtx = B.Label(root, "m_allCellNumtx", "0");
        editor.m_visibelCellNumtx = B.Label(root, "m_visibelCellNumtx", "0");
        editor.m_life1Numtx = B.Label(root, "m_life1Numtx", "0");
        editor.m_life2Numtx = B.Label(root, "m_life2Numtx", "0");
        editor.m_life3Numtx = B.Label(root, "m_life3Numtx", "0");
        editor.m_estimateNumtx = B.Label(root, "m_estimateNumtx", "0");
        editor.m_map = B.Make<GridLayoutGroup>(root, "m_map");
        editor.m_editCellObj = EditCellTemplate();
        editor.m_newMapData = new MapData();
    }

    /// <summary>EditCell: its button (Editbtn with an Image, taking left and right clicks, pointing back
    /// at its own EditCell) and its life-count text.</summary>
    static EditCell EditCellTemplate()
    {
        var cell = B.Template<EditCell>("EditCell");
        var btn = B.Make<Editbtn>(cell.gameObject, "m_btn");
        B.Add<Image>(btn.gameObject);
        btn.m_ec = cell;
        btn.leftClick = new UnityEvent();
        btn.rightClick = new UnityEvent();
        cell.m_btn = btn;
        cell.m_tx = B.Label(btn.gameObject, "m_tx", "0");
        // The editor never uses its UICell; it points at the cell template rather than a live child.
        cell.m_uiCell = Templates.Cell();
        return cell;
    }
}
