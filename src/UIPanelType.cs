/// <summary>
/// Panel identifiers that UIManager.PushPanel receives to open a panel.
/// </summary>
public enum UIPanelType
{
    Panel_Start = 0,
    Panel_Level_1 = 1,
    Panel_Level_2 = 2,
    Panel_Level_3 = 3,
    Panel_Level_4 = 4,
    Panel_Lost = 5,
    Panel_Lost2 = 6,
    Panel_SheHuiRen = 7,
}
