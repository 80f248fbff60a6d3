/// <summary>
/// Panel kinds, whose names are both prefab and object names.
/// </summary>
public enum UIPanelType
{
    DAILY_PANEL,
    SKIN_PANEL,
    PASS_PANEL,
    RELIVE_PANEL
}
